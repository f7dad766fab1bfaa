/*
 * Main menu: draws a background and four bottom buttons. Each button plays the shared click sound
 * and, half a second later, loads the cloth, story, achievement or setting scene. The player's
 * total gold appears as a row of digit images. Start fixes the layout from the screen size and
 * sets the global game state to playing.
 */
using UnityEngine;

public class SelectSceneGui : MonoBehaviour {
	
    public Texture BackgroundUI;
    public Texture[] GoldNums;
    public Texture ClothButton;
    public Texture StoryButton;
    public Texture AwardButton;
    public Texture SettingButton;
    public GUISkin guiskin;
    
    //all rects
    private Rect rcClothButton;
    private Rect rcStoryButton;
    private Rect rcAwardButton;
    private Rect rcSettingButton;
    private Rect rcNum;
    private Rect rcBackground;
	
	// Use this for initialization
	void Start () {
        float fWidth = 0.267f*Screen.width;
        float fHeight = 0.178f*Screen.height;
        float fBtnY = Screen.height*0.81f;

        //initial rects
        rcBackground = new Rect(0,0,Screen.width,Screen.height);
        // The four buttons start at quarter-width steps but are 0.267 widths wide, so neighbouring
        // buttons overlap slightly.
        rcClothButton = new Rect(0,fBtnY,fWidth, fHeight);
        rcStoryButton = new Rect(Screen.width*0.25f,fBtnY,fWidth,fHeight);
        rcAwardButton= new Rect(Screen.width*0.50f,fBtnY,fWidth,fHeight);
        rcSettingButton = new Rect(Screen.width*0.75f,fBtnY,fWidth,fHeight);

        float fNumY = 67.5f*Screen.height/480.0f;
        rcNum = new Rect(0,fNumY, Screen.width * 0.075f*0.5f,Screen.height*0.05f*0.5f);

        DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI()
    {
        //ui
        GUI.skin = guiskin;
        GUI.DrawTexture(rcBackground,BackgroundUI);

        //clothes button
        if ( GUI.Button(rcClothButton,ClothButton))
        {
            ButtonClickLoadLevelWithSound(GameObject.Find("SoundManager").transform.FindChild("BtnClick").GetComponent<AudioSource>(),"scene_cloth",0.5f);
        }
        //story button
        if ( GUI.Button(rcStoryButton, StoryButton))
        {
            ButtonClickLoadLevelWithSound(GameObject.Find("SoundManager").transform.FindChild("BtnClick").GetComponent<AudioSource>(),"scene_story",0.5f);
        }
        //achievement button
        if ( GUI.Button(rcAwardButton,AwardButton))
        {
            ButtonClickLoadLevelWithSound(GameObject.Find("SoundManager").transform.FindChild("BtnClick").GetComponent<AudioSource>(),"scene_achievement",0.5f);
        }
        //setting button
        if ( GUI.Button(rcSettingButton,SettingButton))
        {
            ButtonClickLoadLevelWithSound(GameObject.Find("SoundManager").transform.FindChild("BtnClick").GetComponent<AudioSource>(),"scene_setting",0.5f);
        }

        GenNumArr();
    }

    void ButtonClickLoadLevelWithSound(AudioSource audio, string levelname, float fseconds)
    {
        commonutil.PlaySound(audio);
        // The load runs as a coroutine so the click sound can play during the delay.
        StartCoroutine(commonutil.LoadLevelDelay(levelname,fseconds));
    }

    /// <summary>
    /// Draws the gold total in seven digit slots, padding on the left with GoldNums[0]. A total of
    /// 1234 gives zero images in slots 0 to 2 and the digits in slots 3 to 6.
    /// </summary>
    void GenNumArr()
    {
        string str = DataManager.PlayerData_.TotalGold.ToString();
        int nValue = 0;

        float fStart = Screen.width * 0.4421875f;
        float offsetX = Screen.width*0.04f;
        int k = 0;
        // A total with seven or more digits gets no padding and extends further to the right.
        for (k = 0 ; k < 7 - str.Length ; ++k)
        {
            rcNum.x = fStart + k * offsetX;
            GUI.Label(rcNum,GoldNums[0]);
        }
        for ( int j = 0; j < str.Length; ++j )
        {
            // Subtracting '0' maps each digit character to 0..9 as an index into GoldNums, which
            // needs ten textures.
            nValue = str[j] - '0';
            // After the first loop k equals the padding count, so the digits continue right after
            // the zeros.
            rcNum.x = fStart + (k + j) * offsetX;
            GUI.Label(rcNum, GoldNums[nValue]);
        }
    }
}
