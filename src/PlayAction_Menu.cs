/*
 * Drives the menu character. A touch that begins on screen is cast as a ray from the main camera
 * onto layer 8, and the hit point becomes a target the character turns toward and walks to on the
 * horizontal plane. Walking into a trigger named Heart, Watch or Star freezes the character,
 * pauses the game state, and plays that choice's sound, its selection animation and a five-second
 * fade to white.
 */
using UnityEngine;

public class PlayAction_Menu : MonoBehaviour
{
	private float ROTATE_SPEED = 80.0f;
	private float MOVE_SPEED = 0.6f;
	
	private bool bInMove_ = false;
	private Vector3 targetpos_ = Vector3.zero;
	private Vector3 movefrompos_ = Vector3.zero;
	Transform mytrans_;
	Transform cameratrans_;
	
	/// <summary>
	/// Set on the first trigger contact and never cleared in this class, so touch input is ignored
	/// from then on.
	/// </summary>
	private bool bStop;

	private AudioSource Sound_Infinite;
	private AudioSource Sound_Challenge;
	private AudioSource Sound_Levels;
	
	void Start ()
	{
		bInMove_ = false;
		mytrans_ = this.transform;
		cameratrans_ = Camera.mainCamera.transform;
		
		GameObject soundmanager = GameObject.Find("SoundManager");
		Sound_Levels = soundmanager.transform.FindChild("mode_levels").gameObject.GetComponent<AudioSource>();
		Sound_Infinite = soundmanager.transform.FindChild("mode_infinite").gameObject.GetComponent<AudioSource>();
		Sound_Challenge = soundmanager.transform.FindChild("mode_challenge").gameObject.GetComponent<AudioSource>();
	}
	
	void Update ()
	{
		if( bStop )
		{
			return;
		}
		
		if( Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began )
		{
			// The ray runs from the camera to the point under the pointer at the far clip plane,
			// so it spans the full view depth.
			Vector3 farpt = Camera.mainCamera.ScreenToWorldPoint(new Vector3( Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.farClipPlane) );
			
			Vector3 castdir = farpt - Camera.mainCamera.transform.position;
			RaycastHit[] hits = Physics.RaycastAll(cameratrans_.position, castdir.normalized, castdir.magnitude, 1 << 8);
	
			// A touch that hits nothing on layer 8 cancels any walk in progress.
			if (hits == null || hits.Length == 0) 
			{
				bInMove_ = false;
				targetpos_= Vector3.zero;
				Stand();
				return;
			}
		
			targetpos_ = hits[0].point;
		
			movefrompos_ = mytrans_.position;
			bInMove_ = true;
		}

		// Vector3.zero means "no target", so turning stops once UpdateMoveTo clears targetpos_.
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
		// Slerp clamps its factor to 1, so at 60 fps (0.0167 × 80 ≈ 1.33) the turn finishes in a
		// single frame.
		Quaternion slerp = Quaternion.Slerp(mytrans_.rotation, origin, Time.deltaTime*ROTATE_SPEED);
		mytrans_.rotation = slerp;	
	}
	
	void UpdateMoveTo()
	{
		Vector3 curpos = (mytrans_.position - movefrompos_);
		Vector3 destpos = (targetpos_ - movefrompos_);
		curpos.y = 0;
		destpos.y = 0;
		
		// Arrival is judged by horizontal distance travelled from the start point. Starting at the
		// origin with a target at (3,0,4), the walk ends once the squared travel reaches 25.
		if( curpos.sqrMagnitude < destpos.sqrMagnitude)
		{		
			Vector3 destdir = targetpos_ - mytrans_.position;
			destdir.y = 0;
			
			mytrans_.Translate( MOVE_SPEED*destdir.normalized*Time.deltaTime, Space.World );
			
			Run();
		}
		else
		{
			bInMove_ = false;
			targetpos_ = Vector3.zero;
			Stand();
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		bStop = true;
		Stand();
		DataManager.GlobalData_.TheGameState = GameState.GameState_Paused;
		if( other.name.Contains("Heart") )//无限
		{
			commonutil.PlaySound( Sound_Infinite );
			other.animation.CrossFade("Selected_Heart");    
			GameObject.Find("AppUtil").GetComponent<CameraFade>().StartFade(Color.white,5.0f);
		}
		else if( other.name.Contains("Watch") )//挑战
		{
			commonutil.PlaySound( Sound_Challenge );
			other.animation.CrossFade("Selected_Watch");
			GameObject.Find("AppUtil").GetComponent<CameraFade>().StartFade(Color.white,5.0f);
		}
		else if( other.name.Contains("Star") )//关卡
		{
			commonutil.PlaySound( Sound_Levels );
			other.animation.CrossFade("Selected_Star");
			GameObject.Find("AppUtil").GetComponent<CameraFade>().StartFade(Color.white,5.0f);
		}
	}
		
	
	public void Stand()
	{
		this.animation.CrossFade("stand");   
	}
	
	public void Run()
	{
		this.animation.CrossFade("run");   
	}
}
