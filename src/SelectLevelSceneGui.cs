/*
 * Shows the level grid for the current book: four level icons per row in a vertical scroll view.
 * Unlocked levels show their number and star rating, and locked ones show a lock icon. Start reads
 * the level count and game mode, finds the first unpassed level, lays out every rectangle from the
 * screen size and plays the book's sound. Update turns a one-finger drag into vertical scrolling,
 * recomputes the row nIndex_ when the touch ends, and rotates the bottom ad every 200 frames.
 * OnGUI redraws everything each frame through GenScrollview and DrawNum, and a picked level goes
 * to ClickLevel, which stores the choice and loads the book's game scene.
 */
using UnityEngine;
using System.Collections;

public class SelectLevelSceneGui : MonoBehaviour {
	
    public Texture Background;
    public Texture IconLock;
    public Texture IconBackground;
    public Texture BtnBack;
    public Texture BtnNoUse;
    public Texture PanelBottom;
    public Texture[] PanelTitle;
    public Texture[] IconBook;
    public Texture UpArrow;
    public Texture DownArrow;
    public Texture Star;
    public Texture Star_Mark;
    public Texture[] Nums;
    public GUISkin guiskin;
    
    //all rects
    private Rect rcBackground;
    private Rect rcIconLock;
    private Rect rcIconBackground;
    private Rect rcBtnBack;
    private Rect rcBtnNouse;
    private Rect rcPanelBottom;
    private Rect rcPanelTitle;
    private Rect rcUp;
    private Rect rcDown;
    private Rect rcNum;
    private Rect rcList;
    private Rect rcItem;
    private Rect rcView;    //visual area
    private Rect rcIcon;
    private Rect[] rcStar;
    /// <summary>
    /// Row the drawn window is built around. GetIndexFromPos sets it from the scroll offset, and
    /// GenScrollview uses it to limit which rows are drawn.
    /// </summary>
    private int nIndex_;
    private Vector2 scrollPosition_;
    /// <summary>
    /// Level count. Start overwrites it from LevelExtCount, so the 60 only holds until then.
    /// </summary>
    private int nMax = 60;
    /// <summary>
    /// Number of grid rows at four levels per row, rounded up.
    /// </summary>
    private int nLineMax = 0;
    /// <summary>
    /// 0 for the Newbie book and 1 for the Zhanguo book. It indexes PanelTitle and IconBook and
    /// picks the scene in ClickLevel, and it stays 0 for any other game mode.
    /// </summary>
    private int nIndexBook = 0;
    /// <summary>
    /// Index of the first level not yet passed. It is drawn unlocked even though its Passed flag is
    /// false, and it stays 0 if every level is passed.
    /// </summary>
    private int nIndexLevel = 0;
    private AudioSource AudioNewbie;
    private AudioSource AudioZhanguo;
    private AudioSource AudioNewbieSelect;
    private AudioSource AudioZhanguoSelect;
    /// <summary>
    /// Set on the first level pick so that later presses during the 0.3 s delay start no second
    /// load. Only Start clears it.
    /// </summary>
    private bool bClicked;

    //add top ad.
    private Rect rcAd;
    private string adFile = string.Empty;
    private string adUrl = string.Empty;
    private Texture adTexture;		

	
	// Use this for initialization
	void Start () {
        bClicked = false;
        nMax = DataManager.LevelDataManager_.LevelManager.LevelExtCount;
        // Rounds up to whole rows: 60 levels give 63 * 0.25 = 15.75, truncated to 15 rows, while
        // 61 levels give 16.
        nLineMax = (int)((nMax + 3) * 0.25f);

        // Stops at the first level whose Passed flag is false, so only one level beyond the passed
        // ones becomes playable.
        for ( int i = 0; i < nMax ; ++i )
        {
            if ( !DataManager.LevelDataManager_.LevelManager.GetLevelExtData(i).Passed )
            {
                nIndexLevel = i;
                break;
            }
        }

        //init all rects
        rcBackground= new Rect(0,0,Screen.width,Screen.height);
        rcStar = new Rect[3];

        float fBtnWidth = Screen.width * 0.4f;
        float fBtnHeight = Screen.height * 8.0f / 30.0f;
        float fBtnBackLeft = Screen.width * 0.023f / 0.32f;
        float fBtnOffset = Screen.width * 35.0f / (16.0f * 20.0f);
        rcBtnBack = new Rect(fBtnBackLeft - fBtnOffset, 
                             -Screen.height * 0.2f / 10, fBtnWidth, fBtnHeight);
        rcBtnNouse = new Rect(Screen.width - fBtnWidth + fBtnOffset - fBtnBackLeft,
                              -Screen.height * 0.2f / 10, fBtnWidth, fBtnHeight);

        //positons are as follows
        float fTitleHeight = Screen.height * 81.0f/480.0f;
        float fBottomY = Screen.height * 401.0f / 480.0f;
        float fPanelTitleWidth = Screen.width * 0.8f;
        float fPanelTitleHeight = Screen.height * 16.0f / 30.0f;
        rcPanelTitle = new Rect(Screen.width * 0.26f,  - 0.08f * Screen.height, fPanelTitleWidth, fPanelTitleHeight);
        rcPanelBottom= new Rect(0, Screen.height * 0.8333f, Screen.width,  Screen.height * 80.0f / 480.0f);

        // Each cell is a quarter of the screen width and a quarter of the band between the title
        // and bottom panels, so four rows of four fit in view.
        rcItem = new Rect(0, 0, Screen.width * 0.25f, (fBottomY - fTitleHeight) * 0.25f );
        rcView = new Rect(0, fTitleHeight, Screen.width, fBottomY - fTitleHeight - Screen.height * 0.002f);
        // The content height covers every row so the scroll view can reach the last one.
        rcList = new Rect(0, 0, Screen.width , rcItem.height * nLineMax);
        rcIcon = new Rect(0, 0, Screen.width * 0.2f, Screen.height * 0.1f * 4.0f / 3.0f);

        rcUp = new Rect(Screen.width * 0.47f, Screen.height * 0.137f, Screen.width * 0.06f, Screen.height * 0.04f);
        rcDown = new Rect(Screen.width * 0.47f, Screen.height * 0.828f, Screen.width * 0.06f, Screen.height * 0.04f);

        Transform sound_obj = GameObject.Find("SoundManager").transform;
        AudioNewbie = sound_obj.FindChild("Newbie").GetComponent<AudioSource>();
        AudioZhanguo = sound_obj.FindChild("Zhanguo").GetComponent<AudioSource>();
        AudioNewbieSelect = sound_obj.FindChild("Newbie_Select").GetComponent<AudioSource>();
        AudioZhanguoSelect = sound_obj.FindChild("Zhanguo_Select").GetComponent<AudioSource>();

        nIndex_ = 0;
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Newbie)
        {
            nIndexBook = 0;
            commonutil.PlaySound(AudioNewbie);
        }
        else if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Zhanguo)
        {
            nIndexBook = 1;
            commonutil.PlaySound(AudioZhanguo);
        }

        rcNum = new Rect(0,0,Screen.width * 0.04f*1.5f, Screen.height * 0.04f);
        rcStar[0] = new Rect(Screen.width * 0.02f, Screen.height * 0.01f, Screen.width * 0.05f, Screen.height * 0.03333f);
        rcStar[1] = new Rect(Screen.width * 0.04f, Screen.height * 0.01f, Screen.width * 0.05f, Screen.height * 0.03333f);
        rcStar[2] = new Rect(Screen.width * 0.05f, Screen.height * 0.01f, Screen.width * 0.05f, Screen.height * 0.03333f);

        //ad.
        rcAd = new Rect(0, Screen.height * 0.88f, Screen.width, Screen.height * 0.10417f);
        // Picks the first ad here, but only the rotations in Update increase the show counter.
        adTexture = AdHelper.GetRandomAdTexture(ref adFile, ref adUrl);
	}
	
	// Update is called once per frame
	void Update () {
	    if ( Input.touchCount > 0 )
        {
            Touch t = Input.touches[0];
            if ( t.phase == TouchPhase.Moved )
            {
                // Drag movement is added only while the offset is below the full list height.
                if ( scrollPosition_.y < rcList.height)
                {
                    scrollPosition_.y += t.deltaPosition.y;
                }
            }
            else if ( t.phase == TouchPhase.Ended )
            {
                // On release the row index is recomputed, so the next OnGUI draws the rows around
                // the new position.
                GetIndexFromPos();
            }
        }

        // Every 200th frame a new random ad replaces the current one, and a show is counted only
        // when a texture came back.
        if (Time.frameCount % 200 == 0)
        {
            adTexture = AdHelper.GetRandomAdTexture(ref adFile, ref adUrl);
            if (adTexture != null)
            {
                AdHelper.IncShowNumber(adFile);
            }
        }
	}

    void OnGUI()
    {
        GUI.skin = guiskin;

        // Later draws cover earlier ones, so the background and panels come first and the buttons,
        // arrows and ad come last.
        GUI.DrawTexture(rcBackground,Background);
        GUI.DrawTexture(rcPanelTitle, PanelTitle[nIndexBook]);
        GUI.DrawTexture(rcPanelBottom, PanelBottom);
        
        GenScrollview();

        if ( GUI.Button(rcBtnBack,BtnBack))
        {
            Application.LoadLevel("scene_selectbook");
        }
        // Pressing this button has no effect.
        if ( GUI.Button(rcBtnNouse,BtnNoUse))
        {
        }

        GUI.DrawTexture(rcUp, UpArrow);
        GUI.DrawTexture(rcDown, DownArrow);

        //ad.
        if ( adTexture )
        {
            if (GUI.Button(rcAd, adTexture))
            {
                // An ad with an empty URL is still shown, but clicking it opens nothing and adds
                // no click count.
                if (adUrl != string.Empty)
                {
                    Application.OpenURL(adUrl);
                    AdHelper.IncClickNumber(adFile);
                }
            }
        }
    }

    void GenScrollview()
    {
        scrollPosition_ = GUI.BeginScrollView(rcView, scrollPosition_, rcList, false, false);
        int nLineStart = nIndex_ - 2 > 0 ? nIndex_ - 2: 0;
        int nLineEnd = nIndex_ + 8 < nLineMax ? nIndex_ +8 : nLineMax;
        Rect rc = new Rect(0,0,rcItem.width, rcItem.height);
        Rect rcIconItem = new Rect(0,0,rcIcon.width, rcIcon.height);

        float fOffsetX = rc.width * 0.1f;
        float fOffsetY = rc.height * 0.10f;
        for (int line = nLineStart; line < nLineEnd; ++line)
        {
            for ( int k = 0 ; k < 4 ; ++k )
            {
                int nLevelIndex = line * 4 + k;
                // The last row may be partly filled: 61 levels leave level index 60 alone in row
                // 15.
                if (nLevelIndex >= nMax)
                {
                    break;
                }
                // Positions are in scroll-content coordinates, so row 3, column 2 sits at x = 2
                // cell widths and y = 3 cell heights whatever the current scroll.
                rc.x = k * rcItem.width;
                rc.y = line * rcItem.height;

                rcIconItem.x = rc.x + fOffsetX;
                rcIconItem.y = rc.y + fOffsetY;
                GUI.DrawTexture(rc, IconBackground);

                LevelDataExt data = DataManager.LevelDataManager_.LevelManager.GetLevelExtData(nLevelIndex);

                if (data.Passed || nLevelIndex == nIndexLevel)
                {
                    // The button is always drawn, and the bClicked check only keeps a second press
                    // from reaching ClickLevel.
                    if (GUI.Button(rcIconItem , IconBook[nIndexBook]) && !bClicked )
                    {
                        bClicked = true;
                        ClickLevel(nLevelIndex);
                    }
                    DrawNum(nLevelIndex, rcIconItem, data);
                }
                else if ( GUI.Button(rcIconItem, IconLock))
                {
                }
            }   
        }


        GUI.EndScrollView();
    }

    /// <summary>
    /// Finds the row whose band, from line+1 to line+2 cell heights, strictly contains the scroll
    /// offset. With a cell height of 100 and an offset of 250, the row is 1. An offset outside
    /// every band, such as 50 or exactly 200, leaves nIndex_ at 0.
    /// </summary>
    void GetIndexFromPos()
    {
        // This local count is truncated rather than rounded up, and it hides the field with the
        // same name.
        int nLineMax = (int)(nMax * 0.25f);
        for ( int line = 0; line < nLineMax; ++line )
        {
            if ( scrollPosition_.y > rcItem.height * (line + 1) && scrollPosition_.y < rcItem.height * (line+2) )
            {
                nIndex_ = line;
                break;
            }
            else
            {
                nIndex_ = 0;
            }
        }
    }

    void ClickLevel( int nIndex )
    {
        // The chosen index is stored before the scene load so the game scene can read which level
        // to start.
        DataManager.LevelDataManager_.LevelManager.CurrentLevelExt = nIndex;

        if (nIndexBook == 0)
        {
            commonutil.PlaySound(AudioNewbieSelect);
            StartCoroutine(LoadLevel("scene_Newbie_main"));
        }
        else if (nIndexBook == 1)
        {
            commonutil.PlaySound(AudioZhanguoSelect);
            StartCoroutine(LoadLevel("scene_zhanguo_main"));
        }
    }

    IEnumerator LoadLevel(string sLevel)
    {
        // The 0.3 s wait lets the selection sound start before the asynchronous scene load begins.
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevelAsync(sLevel);
    }

    void DrawNum(int nIndex, Rect rcFrame, LevelDataExt data)
    {
        //Display current index
        string s = (nIndex+1).ToString();
        int nValue = 0;
        int k = 0;
        // One-digit numbers start 0.07 screen widths into the icon and two-digit ones 0.04, with
        // each further digit 0.05 widths to the right. Three-digit numbers use the one-digit
        // start.
        float fStart = rcFrame.x + Screen.width * 0.035f*2.0f;
        if ( s.Length == 2)
        {
            fStart = rcFrame.x + Screen.width * 0.02f*2.0f;
        }
        rcNum.y = rcFrame.y + Screen.width * 0.035f;
        float offsetX = Screen.width*0.05f;
        for (k = 0; k < s.Length; ++k)
        {
            // Subtracting '0' turns each digit character into 0..9, so Nums needs ten textures in
            // digit order.
            nValue = s[k] - '0';
            rcNum.x = fStart + k *offsetX;
            GUI.DrawTexture(rcNum, Nums[nValue]);
        }

        // BestScore sets how many Star textures appear, filled from the right, and the rest use
        // Star_Mark. A score of 2 gives Star_Mark, Star, Star, and a value outside 0 to 3 draws no
        // stars.
        int nStar = data.BestScore;
        rcStar[0].x = rcFrame.x + Screen.width * 0.01f*2.0f;
        rcStar[1].x = rcFrame.x + Screen.width * 0.04f*2.0f;
        rcStar[2].x = rcFrame.x + Screen.width * 0.07f*2.0f;
        rcStar[0].y = rcFrame.y + Screen.height * 0.08f;
        rcStar[1].y = rcFrame.y + Screen.height * 0.08f;
        rcStar[2].y = rcFrame.y + Screen.height * 0.08f;
        if (nStar == 0)
        {
            GUI.DrawTexture(rcStar[0],Star_Mark);
            GUI.DrawTexture(rcStar[1],Star_Mark);
            GUI.DrawTexture(rcStar[2],Star_Mark);
        }
        else if (nStar == 1)
        {
            GUI.DrawTexture(rcStar[0],Star_Mark);
            GUI.DrawTexture(rcStar[1],Star_Mark);
            GUI.DrawTexture(rcStar[2],Star);

        }
        else if (nStar == 2)
        {
            GUI.DrawTexture(rcStar[0],Star_Mark);
            GUI.DrawTexture(rcStar[1],Star);
            GUI.DrawTexture(rcStar[2],Star);
        }
		else if (nStar == 3)
        {
            GUI.DrawTexture(rcStar[0],Star);
            GUI.DrawTexture(rcStar[1],Star);
            GUI.DrawTexture(rcStar[2],Star);
        }
    }
    
}
