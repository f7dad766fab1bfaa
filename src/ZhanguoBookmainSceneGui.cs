/*
 * Draws the in-play HUD: a gold icon, the player's gold as digit textures, a slash, and the
 * level's target digits. It adds a pause button while playing and a full-screen pause window with
 * resume, restart and quit while paused. All rectangles are set in Start from fractions of the
 * screen size, except the x positions of the digits and slash, which are recomputed on every OnGUI
 * pass. Pause, resume and restart each change the shared game state and call book_.
 */
using UnityEngine;

public class ZhanguoBookmainSceneGui : MonoBehaviour
{
	public Texture Gold_;
	public 	Texture[] GoldNum_;
	public	Texture Slash_;
	
	public Texture PauseButton_;
	
	public Texture ResumeButton_;
	public Texture RestartButton_;
	public Texture QuitButton_;
	
	public BookAction_Zhanguo book_;
	
	public GUISkin guiskin_;

	public Texture PausePanel_;

	Rect rcGold_;
	Rect rcPauseBtn_;
	Rect rcResumeBtn_;
	Rect rcRestartBtn_;
	Rect rcPausePanel_;
	Rect rcQuitBtn_;
	Rect rcGoldNum_;
	Rect rcSlash_;
	Rect rcGoldNumLevel_;
	
	void Start ()
	{
		// Sizes scale with screen width: on a 1024-pixel-wide screen, the gold icon is about 137
		// px, the digits 80 px and the pause button 128 px.
		float goldsize = Screen.width*0.134f;
		float goldnumsize = Screen.width*0.078125f;
		rcGold_= new Rect( 0, 0, goldsize, goldsize );
		rcSlash_ = new Rect( Screen.width*0.2f,Screen.height*0.02f, Screen.width*0.08f,Screen.height*0.05f);
		rcGoldNum_ = new Rect(goldsize, Screen.height*0.02f, goldnumsize, goldnumsize );
		rcGoldNumLevel_ = new Rect(Screen.width*0.16f,Screen.height*0.02f, goldnumsize, goldnumsize );
		
		//button
		float btnsize = Screen.width*0.125f;
		rcPauseBtn_ = new Rect( 2, Screen.height - btnsize, btnsize, btnsize );
		
		//resume pause
		float panelh = (Screen.height*0.7083333f);
		float leftbtnx = (Screen.width*0.21f);
		float rightbtnx = (Screen.width*0.5f);
		float btny = (Screen.height*0.385f);
		float btnw = (Screen.width*0.28f);
		float btnh = (Screen.height*0.1869f);
		rcPausePanel_ = new Rect( 0, 0, Screen.width, panelh  );
		rcResumeBtn_ = new Rect( leftbtnx,  btny, btnw, btnh ); 
		rcRestartBtn_ = new Rect( rightbtnx,  btny, btnw, btnh );
		rcQuitBtn_ = new Rect( Screen.width - btnw,  Screen.height - btnh, btnw, btnh );
	}
	
	void Update ()
	{
	
	}
	
	void OnGUI()
	{
		GUI.skin = guiskin_;
		GUI.Label( rcGold_, Gold_ );
		// GenNumArr must run first because it moves rcSlash_ to just after the last gold digit,
		// and GenNumLevelArr starts from that slash position.
		GenNumArr();
		GUI.DrawTexture( rcSlash_, Slash_ );
		
		GenNumLevelArr();
	
		
		if( DataManager.GlobalData_.TheGameState == GameState.GameState_Playing )
		{
			if( GUI.Button( rcPauseBtn_, PauseButton_ ) )
			{
				book_.Pause();
				DataManager.GlobalData_.TheGameState = GameState.GameState_Paused;
				
				System.GC.Collect();
			}
		}
		
		if( DataManager.GlobalData_.TheGameState == GameState.GameState_Paused )
		{
			// The window extends 5 px past every screen edge and is raised to the front, so it
			// covers the whole screen.
			GUI.Window( 0, new Rect(-5, -5, Screen.width + 10, Screen.height + 10), DoPauseWindow, string.Empty );
			GUI.BringWindowToFront (0);
		}
	}
	
	void DoPauseWindow( int windowID )
	{
		GUI.DrawTexture( rcPausePanel_, PausePanel_ );
		
		if( GUI.Button( rcResumeBtn_, ResumeButton_ ) )
		{
			DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
			book_.Resume();
		}
		if( GUI.Button( rcRestartBtn_, RestartButton_ ) )
		{
			DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
			book_.Reset();
		}
		if( GUI.Button( rcQuitBtn_, QuitButton_ ) )
		{
			Application.LoadLevel("scene_selectlevel");
		}		
	}
	
	void GenNumArr()
	{
		string goldstr = DataManager.PlayerData_.Gold.ToString();
		int index = 0;
		
		float startx = Screen.width*0.12f;
		float numsize = Screen.width*0.048f;
		for( int i = 0; i < goldstr.Length; i++ )
		{
			// Each character's code minus '0' gives the digit 0–9 that picks the texture, so
			// GoldNum_ needs ten entries. On a 1024-wide screen, 254 gold draws at x ≈ 122.9,
			// 172.0 and 221.2, which places the slash at about 270.3.
			index = goldstr[i] - '0';
			rcGoldNum_.x = startx + i*numsize;
			GUI.Label( rcGoldNum_, GoldNum_[index] );
		}
		rcSlash_.x = rcGoldNum_.x + numsize ;
	}
	
	void GenNumLevelArr()
	{
		LevelDataExt levelext = DataManager.LevelDataManager_.LevelManager.GetLevelExtData( DataManager.LevelDataManager_.LevelManager.CurrentLevelExt);
		// ExtData is read as a string of decimal digits and drawn with the same digit textures.
		string golddata = levelext.ExtData;
		int index = 0;
		
		float startx = rcSlash_.x + Screen.width*0.05f;
		float numsize = Screen.width*0.048f;
		for( int i = 0; i < golddata.Length; i++ )
		{
			index = golddata[i] - '0';
			rcGoldNumLevel_.x = startx + i*numsize;
			GUI.Label( rcGoldNumLevel_, GoldNum_[index] );
		}
	}
}
