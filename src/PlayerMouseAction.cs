/*
 * Mouse-driven steering for the player, which BookAction_Menu switches on only in the editor.
 * While the game state is Playing, releasing Fire1 casts a ray onto layer 8 and places a marker at
 * the hit point. The character then turns toward that point, walks to it, stands, and removes the
 * marker. targetpos_, movefrompos_ and bInMove_ follow the same rules as in PlayerAction.
 */
using UnityEngine;

public class PlayerMouseAction : MonoBehaviour
{
	public GameObject MousePoint;
	
	float ROTATE_SPEED = 80.0f;
	public float MOVE_SPEED = 0.6f;
	
	private bool bInMove_ = false;
	private Vector3 targetpos_ = Vector3.zero;
	private Vector3 movefrompos_ = Vector3.zero;
	Transform mytrans_;
	Transform cameratrans_;
	
	private GameObject mousepoint_;
	private Vector3 mousepoint_angle = new Vector3(0.0f, 90.0f, 0.0f);
	
	void Start ()
	{
		bInMove_ = false;
		mytrans_ = this.transform;
		cameratrans_ = Camera.mainCamera.transform;
	}
	
	void Update ()
	{
		if( DataManager.GlobalData_.TheGameState != GameState.GameState_Playing )
		{
			return;
		}
		// True only on the frame the button is released, matching the touch-end trigger in
		// PlayerAction.
		if( Input.GetButtonUp ("Fire1"))
		{
			Vector3 farpt = Camera.mainCamera.ScreenToWorldPoint(new Vector3( Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.farClipPlane) );
			
			Vector3 castdir = farpt - Camera.mainCamera.transform.position;
			RaycastHit[] hits = Physics.RaycastAll(cameratrans_.position, castdir.normalized, castdir.magnitude, 1 << 8);
	
			if (hits == null || hits.Length == 0) 
			{
				bInMove_ = false;
				targetpos_= Vector3.zero;
				this.animation.CrossFade("stand");
				return;
			}
		
			targetpos_ = hits[0].point;
		
			movefrompos_ = mytrans_.position;
			bInMove_ = true;
			
			if( mousepoint_ != null )
			{
				mousepoint_.transform.position = targetpos_;
			}
			else
			{
				mousepoint_ = (GameObject)Instantiate(MousePoint, targetpos_, Quaternion.identity );
				mousepoint_.transform.eulerAngles = mousepoint_angle;
			}
		
		}

		// A targetpos_ equal to Vector3.zero means no target; it is reset on arrival or after a
		// missed click.
		if( targetpos_ != Vector3.zero )
		{
			UpdateToward();
		}
		
		if( bInMove_ )
		{
			UpdateMoveTo();
		}
	}
	
	void UpdateToward()
	{
		Vector3 vDir = targetpos_ - movefrompos_;
		vDir.y = 0;
		Quaternion origin = Quaternion.LookRotation(vDir.normalized);
		Quaternion slerp = Quaternion.Slerp(mytrans_.rotation, origin, Time.deltaTime*ROTATE_SPEED);
		mytrans_.rotation = slerp;	
	}
	
	void UpdateMoveTo()
	{
		Vector3 curpos = (mytrans_.position - movefrompos_);
		Vector3 destpos = (targetpos_ - movefrompos_);
		curpos.y = 0;
		destpos.y = 0;
		
		// Stops once the horizontal travel from the start point reaches the start-to-target
		// distance. At 0.6 units per second, a 3-unit walk takes about 5 seconds.
		if( curpos.sqrMagnitude < destpos.sqrMagnitude)
		{		
			Vector3 destdir = targetpos_ - mytrans_.position;
			destdir.y = 0;
			
			mytrans_.Translate( MOVE_SPEED*destdir.normalized*Time.deltaTime, Space.World );
			
			this.animation.CrossFade("run");
		}
		else
		{
			bInMove_ = false;
			targetpos_ = Vector3.zero;
			this.animation.CrossFade("stand");
			
			if( mousepoint_ != null )
			{
				mousepoint_.SetActiveRecursively(false);
				DestroyImmediate(mousepoint_);
				mousepoint_ = null;
			}
		}
		
	}
}
