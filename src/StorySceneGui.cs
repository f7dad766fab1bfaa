/*
 * Story viewer: a horizontal scroll view of screen-wide pages from Story, with the matching
 * StoryLabel image below them. Update moves the scroll offset with a one-finger drag. On release,
 * GetIndexFromPos steps the page nIndex_ by at most one, and the offset snaps to that page. OnGUI
 * draws the panels, the back button, the current page with its neighbours and the page label.
 * Story must hold at least one texture, since the current page is always drawn.
 */
using UnityEngine;

public class StorySceneGui : MonoBehaviour {

    public Texture Background;
    public Texture BtnBack;
    public Texture BtnNoUse;

    public Texture Right;
    public Texture Left;

    public Texture[] Story;
    public Texture[] StoryLabel;
    public Texture PanelTitle;
    public Texture PanelBottom;
    public GUISkin guiskin;
    
    //all rects
    private Rect rcBackground;
    private Rect rcBtnBack;
    private Rect rcBtnNouse;
    private Rect rcPanelTitle;
    private Rect rcPanelBottom;
    private Rect rcList;
    private Rect rcItem;
    private Rect rcView;
    private Rect rcLabel;
    /// <summary>
    /// Current page. GetIndexFromPos keeps it between 0 and Story.Length - 1.
    /// </summary>
    private int nIndex_;
    private Vector2 scrollPosition_;
    /// <summary>
    /// Width of the scroll content in pages, set separately from Story.Length.
    /// </summary>
    private int nMaxNum = 6;
    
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
        float fTitleHeight = Screen.height * 81.0f / 480.0f;
        float fPanelTitleWidth = Screen.width * 0.8f;
        float fPanelTitleHeight = Screen.height * 16.0f / 30.0f;
        rcPanelTitle = new Rect(Screen.width * 0.26f, -0.08f * Screen.height, fPanelTitleWidth, fPanelTitleHeight);
        rcPanelBottom = new Rect(0, Screen.height * 0.8333f, Screen.width, Screen.height * 80.0f / 480.0f);
        
        rcItem = new Rect(0, 0, Screen.width, Screen.height*0.67f);
        rcView = new Rect(0, fTitleHeight , rcItem.width, rcItem.height);
        // The content puts nMaxNum screen-wide pages side by side, so each page has its own x
        // range.
        rcList = new Rect(0, 0, rcItem.width * nMaxNum , rcItem.height);

        rcLabel = new Rect(Screen.width * 0.1f, Screen.height * 0.86f, Screen.width * 0.8f, Screen.height * 0.13f);

        commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Background").GetComponent<AudioSource>());
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            Touch t = Input.touches[0];
            if (t.phase == TouchPhase.Moved)
            {
                // Subtracting the finger movement makes the pages follow the finger: dragging left
                // raises x and brings in the next page.
                scrollPosition_.x -= t.deltaPosition.x;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                GetIndexFromPos();
                // Snaps the offset to the page's left edge, so a finished drag never leaves the
                // view between two pages.
                scrollPosition_.x = Screen.width * nIndex_;
            }
        }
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
            StartCoroutine(commonutil.LoadLevelDelay("scene_select", 0.5f));
        }
        if ( GUI.Button(rcBtnNouse, BtnNoUse))
        {
        }

        DrawStory();

        DrawStoryLabel();
    }

    void DrawStory()
    {
        scrollPosition_ = GUI.BeginScrollView(rcView, scrollPosition_, rcList, false, false);

        //only draw the current item and its neighbours
        if (nIndex_ - 1 >= 0)
        {
            GUI.DrawTexture(new Rect((nIndex_ - 1) * Screen.width, 0, Screen.width, rcItem.height), Story[nIndex_ - 1], ScaleMode.StretchToFill);
        }
        GUI.DrawTexture(new Rect(nIndex_ * Screen.width, 0, Screen.width, rcItem.height), Story[nIndex_], ScaleMode.StretchToFill);
        if (nIndex_ + 1 < Story.Length)
        {
            GUI.DrawTexture(new Rect((nIndex_ + 1) * Screen.width, 0, Screen.width, rcItem.height),Story[nIndex_ + 1], ScaleMode.StretchToFill);
        }
        GUI.EndScrollView();
    }
    void GetIndexFromPos()
    {
        // A drag counts once it passes a tenth of a screen width. With a width of 800, page 2 and
        // an offset of 1700, the offset passes 1680, so the page becomes 3 and Update snaps the
        // offset to 2400. Longer drags still move only one page.
        if ( scrollPosition_.x > Screen.width * (nIndex_ + 0.1f) && nIndex_ < Story.Length - 1)
        {
            nIndex_++;
        }
        else if(scrollPosition_.x < Screen.width * (nIndex_ - 0.1f) && nIndex_ > 0 )
        {
            nIndex_--;
        }
    }

    void DrawStoryLabel()
    {
        // Labels exist for at most six pages, so any later page shows none.
        if ( nIndex_ >= 0 && nIndex_ < 6 )
        {
            GUI.DrawTexture(rcLabel, StoryLabel[nIndex_]);
        }
    }
}
