/*
 * Sets up the menu book scene: loads saved data, creates the player, listens for the end of the
 * Page2 page turn and starts the background sound. When that page turn ends, it plays a sound and
 * picks the next scene from the current game mode, counting plays of the Infinite and Challange
 * modes.
 */
using UnityEngine;

public class BookAction_Menu : MonoBehaviour
{
	private PageTurn pageturn_;
	
	private AudioSource Sound_PageEnd;
	private AudioSource Sound_Background;
	
	void Start ()
	{
		DataManager.LoadData();
		commonutil.GeneratePlayer(0);
		
		pageturn_ = GameObject.Find("Page2").GetComponent<PageTurn>();
		pageturn_.PageEndFun+= new PageTurn.PageEndHandler( OnePageEnd);	
		
		GameObject playerobj = GameObject.Find("Player");
		// Mouse steering through PlayerMouseAction is switched on only when running in the Unity
		// editor on macOS or Windows, and is off everywhere else.
		if( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor )
		{
			playerobj.GetComponent<PlayerMouseAction>().enabled = true;
		}
		else
		{
			playerobj.GetComponent<PlayerMouseAction>().enabled = false;
		}
		
		GameObject soundmanager = GameObject.Find("SoundManager");
		Sound_PageEnd = soundmanager.transform.FindChild("page_end").gameObject.GetComponent<AudioSource>();
		Sound_Background = soundmanager.transform.FindChild("Background").gameObject.GetComponent<AudioSource>();
		
		commonutil.PlaySound( Sound_Background );
		if(Application.platform == RuntimePlatform.Android)
		{
			StatHttp.SendStat();
		}
	}
	
	void Update ()
	{
	
	}
	/// <summary>
	/// For None and the two Level_ modes, no scene is loaded.
	/// </summary>
	void OnePageEnd()
	{
		commonutil.PlaySound( Sound_PageEnd );
		
		GAMEMODE gamemode = DataManager.LevelDataManager_.GameMode;
		
		if( gamemode == GAMEMODE.Infinite )
		{
			DataManager.PlayerData_.InfiniteCount++;			
			Application.LoadLevel("scene_main");
		}
		else if( gamemode == GAMEMODE.Challange )
		{
			DataManager.PlayerData_.ChallangeCount++;
			Application.LoadLevel("scene_main");
		}
		else if( gamemode == GAMEMODE.Levels )
		{
			Application.LoadLevel("scene_selectbook");
		}
	}
}
