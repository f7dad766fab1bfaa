/*
 * Settings screen with two toggles kept in the global data, one for vibration and one for sound.
 * Each toggle is a button drawn with Check when its flag is on and UnCheck when it is off.
 * Pressing it flips the flag, and the new picture appears on the next GUI pass. Turning sound off
 * also stops the background music started in Start, and turning it on plays that music again. The
 * back button plays the return sound and loads the select scene after 0.5 seconds.
 */
using UnityEngine;

public class SettingSceneGui : MonoBehaviour {

    public Texture Background;
    public Texture BtnBack;
    public Texture BtnNoUse;
    public Texture Check;
    public Texture UnCheck;
    public Texture Content;
    public Texture PanelTitle;
    public Texture PanelBottom;
    public GUISkin guiskin;
    
    //all rects
    private Rect rcBackground;
    private Rect rcBtnBack;
    private Rect rcBtnNouse;
    private Rect rcPanelTitle;
    private Rect rcPanelBottom;
    private Rect rcContent;
    private Rect rcCheck1;
    private Rect rcCheck2;
    /// <summary>
    /// Background music source looked up once in Start and reused by the sound toggle.
    /// </summary>
    private AudioSource BackAudio_;
    
	// Use this for initialization
	void Start () {
        //init all rects
        rcBackground = new Rect(0, 0, Screen.width, Screen.height);
        
        float fBtnWidth = Screen.width * 0.4f;
        float fBtnHeight = Screen.height * 8.0f / 30.0f;
        float fBtnBackLeft = Screen.width * 0.023f / 0.32f;
        float fBtnOffset = Screen.width * 35.0f / (16.0f * 20.0f);
        rcBtnBack = new Rect(fBtnBackLeft - fBtnOffset,
                             -Screen.height * 0.2f / 10, fBtnWidth, fBtnHeight);
        rcBtnNouse = new Rect(Screen.width - fBtnWidth + fBtnOffset - fBtnBackLeft,
                              -Screen.height * 0.2f / 10, fBtnWidth, fBtnHeight);

        //positons are as follows
        float fPanelTitleWidth = Screen.width * 0.8f;
        float fPanelTitleHeight = Screen.height * 16.0f / 30.0f;
        rcPanelTitle = new Rect(Screen.width * 0.26f, -0.08f * Screen.height, fPanelTitleWidth, fPanelTitleHeight);
        rcPanelBottom = new Rect(0, Screen.height * 0.8333f, Screen.width, Screen.height * 80.0f / 480.0f);
        
        rcContent = new Rect(Screen.width * 0.1f, Screen.height * 0.3f, Screen.width * 0.8f, Screen.height * 0.55f);
        
        rcCheck1 = new Rect(Screen.width * 0.18f, Screen.height * 0.34f, Screen.width * 0.2f, Screen.height * 0.2f);
        rcCheck2 = new Rect(Screen.width * 0.18f, Screen.height * 0.49f, Screen.width * 0.2f, Screen.height * 0.2f);

        BackAudio_ = GameObject.Find("SoundManager").transform.FindChild("Background").GetComponent<AudioSource>();
        commonutil.PlaySound(BackAudio_);
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

    void OnGUI()
    {
        //ui
        
        GUI.skin = guiskin;

        GUI.DrawTexture(rcBackground, Background);
        GUI.DrawTexture(rcPanelTitle, PanelTitle);
        GUI.DrawTexture(rcPanelBottom, PanelBottom);

        if ( GUI.Button(rcBtnBack, BtnBack))
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Return").GetComponent<AudioSource>());
            // The half-second delay lets the return sound play before the scene changes.
            StartCoroutine(commonutil.LoadLevelDelay("scene_select", 0.5f));
        }
        if ( GUI.Button(rcBtnNouse, BtnNoUse))
        {
        }

        // Drawn before SetCheck so the toggle buttons appear on top of the content panel.
        GUI.DrawTexture(rcContent, Content);

        SetCheck();
    }

    void SetCheck()
    {
        // Only one of the two buttons is drawn per toggle, so a press flips the flag once per GUI
        // pass.
        if ( DataManager.GlobalData_.CanVibrate )
        {
            if ( GUI.Button(rcCheck1, Check))
            {
                DataManager.GlobalData_.CanVibrate = false;
            }
        }
        else
        {
            if (GUI.Button(rcCheck1, UnCheck))
            {
                DataManager.GlobalData_.CanVibrate = true;
            }
        }

        if ( DataManager.GlobalData_.CanPlaySound )
        {
            if ( GUI.Button(rcCheck2, Check))
            {
                DataManager.GlobalData_.CanPlaySound = false;
                // Stopping the music here makes the change heard at once instead of only on a
                // later play.
                BackAudio_.Stop();
            }
        }
        else
        {
            if (GUI.Button(rcCheck2, UnCheck))
            {
                DataManager.GlobalData_.CanPlaySound = true;
                commonutil.PlaySound(BackAudio_);
            }
        }

    }
}
