/*
 * Controls the player character during play. While the game state is Playing, a touch release
 * picks a point on layer 8; the character turns toward it and walks there, and a marker sits on
 * that point until arrival. Touching a coin or jade trigger adds gold, updates the best score for
 * the current mode, and in Infinite mode may grant a life. The other public methods play the
 * stand, run, death, rebirth, birth and pass animations and show or hide the body, shadow and
 * rebirth effects.
 */
using UnityEngine;
using System.Collections;

public class PlayerAction : MonoBehaviour
{
	public GameObject Go321Ani;
	public GameObject Life_Add1;
	private AudioSource SoundEatGold;
	
	public GameObject MousePoint;
	
	public float MOVE_SPEED = 0.6f;
	float ROTATE_SPEED = 80.0f;
	
	private bool bInMove_ = false;
	private Vector3 targetpos_ = Vector3.zero;
	private Vector3 movefrompos_ = Vector3.zero;
	Transform mytrans_;
	Transform cameratrans_;
	
	private bool bCollisition_;
	private string collidername_;	
	private GameObject mousepoint_;
	private Vector3 mousepoint_angle = new Vector3(0.0f, 90.0f, 0.0f);
	
	void Start ()
	{
		bInMove_ = false;
		mytrans_ = this.transform;
		cameratrans_ = Camera.mainCamera.transform;
		
		Transform soundtrans = GameObject.Find("SoundManager").transform;
		SoundEatGold = soundtrans.FindChild("EatGold").gameObject.GetComponent<AudioSource>();
	}
	
	void Update ()
	{
		if( DataManager.GlobalData_.TheGameState != GameState.GameState_Playing )
		{
			return;
		}
		// Acts when the touch ends, not when it begins. Mouse clicks are handled by
		// PlayerMouseAction instead.
		if( Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended )
		{
			Vector3 farpt = Camera.mainCamera.ScreenToWorldPoint(new Vector3( Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.farClipPlane) );
			
			Vector3 castdir = farpt - Camera.mainCamera.transform.position;
			RaycastHit[] hits = Physics.RaycastAll(cameratrans_.position, castdir.normalized, castdir.magnitude, 1 << 8);
	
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
			
			// One marker object is reused across taps and moved to each new target.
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
			
			// On arrival the marker is deactivated and destroyed at once, so the next tap creates
			// a new one.
			if( mousepoint_ != null )
			{
				mousepoint_.SetActiveRecursively(false);
				DestroyImmediate(mousepoint_);
				mousepoint_ = null;
			}
		}
	}
	
	/// <summary>
	/// Plain accessors; nothing in this class reads or writes these values.
	/// </summary>
	public bool IsCollisition
    {
        get{ return bCollisition_; }
        set{ bCollisition_ = value; }
    }
	
	public string ColliderName
	{
		get{ return collidername_; }
		set{ collidername_ = value; }	
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if( other.name.Contains("Coin") || other.name.Contains("Jade") )
		{
			commonutil.PlaySound(SoundEatGold);
			CoinAction ca = other.GetComponent<CoinAction>();
			
			int goldadded = ca.GetGoldAdded();
			// The gold before the pickup is kept so the life check can tell which 100-gold step
			// was just crossed.
			int preGold = DataManager.PlayerData_.Gold;
			DataManager.PlayerData_.Gold += goldadded;
			DataManager.PlayerData_.TotalGold += goldadded;
			if( DataManager.LevelDataManager_.GameMode == GAMEMODE.Infinite )
			{
				if( DataManager.PlayerData_.BestGold < DataManager.PlayerData_.Gold )
				{
					DataManager.PlayerData_.BestGold = DataManager.PlayerData_.Gold;
				}
				
				//check if can add life recently
				if( DataManager.PlayerData_.Life < DataManager.GlobalData_.PlayerMaxLife)
				{
					// Checks the thresholds 100, 200, 300 and 400. A threshold counts as crossed
					// when it is above the old gold and at or below the new gold; from 95 gold
					// plus 10, 100 lies in (95, 105], so one life is granted. The break allows at
					// most one life per pickup, and gold beyond 400 grants no more lives.
					for( int i = 1; i < 5; i++ )
					{
						int amount = i*100;
						if( amount > preGold && amount <= DataManager.PlayerData_.Gold )
						{
							AddOneLife();
							// AddOneLife only spawns the Life_Add1 object; the life count itself
							// is raised here.
							DataManager.PlayerData_.Life++;
							break;
						}
					}
				}
			}
			else if( DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange )
			{
				if( DataManager.PlayerData_.ChallengeBest < DataManager.PlayerData_.Gold )
				{
					DataManager.PlayerData_.ChallengeBest = DataManager.PlayerData_.Gold;
				}
				
			}
			// The coin is told about the contact last, after its value has been read.
			ca.OnPlayerCollisition();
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
	
	public void Die()
	{
		this.animation.CrossFade("dead");   
	}
	
	public void DieLoop()
	{
		if( DataManager.PlayerData_.Life > 0 )
		{
			StartCoroutine( StartBornHeart() );
		}
		else
		{
			this.animation.CrossFade("deadloop");   
		}
	}
	
	public void Reset()
	{
		this.animation.Stop();   
	}
	
	/// <summary>
	/// After one second it stops the death animation, then shows and plays the three rebirth
	/// effects. It then puts the player back at a fixed spawn point with zero rotation.
	/// StopBornHeart hides those same three effects again.
	/// </summary>
	public IEnumerator StartBornHeart()
	{
		yield return new WaitForSeconds(1.0f);
		this.animation.Stop("dead");
		
		Transform fireobj = mytrans_.FindChild("BornEffect/fire");
		fireobj.gameObject.GetComponent<MeshRenderer>().enabled = true;
		
		Transform fireobj2 = mytrans_.FindChild("BornEffect/fire2");
		fireobj2.gameObject.GetComponent<MeshRenderer>().enabled = true;
		
		
		Transform reliveobj = mytrans_.FindChild("BornEffect/relive");
		reliveobj.gameObject.GetComponent<MeshRenderer>().enabled = true;
		
		fireobj.gameObject.animation.CrossFade("Take 001");
		fireobj2.gameObject.animation.CrossFade("Take 001");
		reliveobj.gameObject.animation.CrossFade("Take 001");
		
		mytrans_.position = new Vector3( 0.2837424f, 0.008f, 0.0008934624f );
		mytrans_.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f );
		
		Stand();
		
	}
	
	public void StopBornHeart()
	{
		Transform fireobj = mytrans_.FindChild("BornEffect/fire");		
		fireobj.gameObject.GetComponent<MeshRenderer>().enabled = false;
		
		Transform fireobj2 = mytrans_.FindChild("BornEffect/fire2");
		fireobj2.gameObject.GetComponent<MeshRenderer>().enabled = false;
		
		Transform reliveobj = mytrans_.FindChild("BornEffect/relive");
		reliveobj.gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	public void Disappear()
	{
		// Caches the transform here if it is missing, so this method works even before Start has
		// run.
		if( mytrans_ == null )
		{
			mytrans_ = this.transform;
		}
		mytrans_.FindChild("Body").GetComponent<SkinnedMeshRenderer>().enabled = false;		
		mytrans_.FindChild("Shadow").GetComponent<MeshRenderer>().enabled = false;		
	}
	
	public void Appear()
	{
		mytrans_.FindChild("Body").GetComponent<SkinnedMeshRenderer>().enabled = true;		
		mytrans_.FindChild("Shadow").GetComponent<MeshRenderer>().enabled = true;		
	}
	
	public void Born()
	{
		Appear();
		this.animation.CrossFade("born");   
	}
	
	public void BornEnd()
	{
		this.animation.Stop();
		Stand();
		
		// The countdown object is placed at a fixed world position and tilted to (300, 90, 0).
		GameObject instance = (GameObject)Instantiate(Go321Ani, new Vector3(0.029f, 0.214f, 0.0046f ), Quaternion.identity );
		instance.transform.eulerAngles = new Vector3(300.0f, 90.0f, 0.0f );
	}
	
    private void AddOneLife()
    {
        Object.Instantiate(Life_Add1);
    }
	
	public void PassLevel()
	{
		// Setting GameState_Dead also makes Update here and in PlayerMouseAction stop reacting to
		// input.
		DataManager.GlobalData_.TheGameState = GameState.GameState_Dead;
		mytrans_.eulerAngles = new Vector3( 0.0f, 90.0f, 0.0f );
		this.animation.Stop();
		this.animation.CrossFade("pass");   
	}
}
