/*
 * Lets a mode object in the menu set the game mode from its own name, then starts the book's Page2
 * page turn and removes itself.
 */
using UnityEngine;
using System.Collections;

public class ModeSelection_Menu : MonoBehaviour
{
	private AudioSource Sound_PageBegin;
	void Start ()
	{
		GameObject soundmanager = GameObject.Find("SoundManager");
		Sound_PageBegin = soundmanager.transform.FindChild("page_begin").gameObject.GetComponent<AudioSource>();
	}
	
	void Update ()
	{
	
	}
	
	/// <summary>
	/// The name checks are substring matches tried in the order Star, Watch, Heart. A name with
	/// none of them leaves the mode unchanged but still starts the turn.
	/// </summary>
	public void StopAni()
	{
		GameObject curobj = this.transform.gameObject;
		if( curobj.name.Contains("Star") )
		{
			DataManager.LevelDataManager_.GameMode = GAMEMODE.Levels;
		}
		else if( curobj.name.Contains("Watch") )
		{
			DataManager.LevelDataManager_.GameMode = GAMEMODE.Challange;
		}
		else if( curobj.name.Contains("Heart") )
		{
			DataManager.LevelDataManager_.GameMode = GAMEMODE.Infinite;
		}
		StartCoroutine(BeginTurnPage());
	}
	
	IEnumerator BeginTurnPage()
	{
		// Yielding a plain integer only waits one frame.
		yield return 10;
		commonutil.PlaySound(Sound_PageBegin);
		GameObject.Find("Page2").GetComponent<PageTurn>().StartTurn();
		Destroy( this.transform.gameObject );
	}
}
