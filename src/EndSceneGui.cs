/*
 * Draws the end-of-run results screen with Unity's immediate-mode GUI. Start runs once. It lays
 * out each rectangle as a fraction of the current screen size and asks the achievement data
 * whether this run earned an achievement. If it did, Start records and saves it; in either case it
 * plays a matching sound. OnGUI then redraws each frame from those rectangles and DataManager's
 * player data: the rating image, three numeric rows, and either a photo chosen from the gold or an
 * animated achievement panel. The achievement index set in Start picks that branch and starts the
 * star timer, and a shared click flag lets only the first accepted button press start a scene
 * load.
 */
using UnityEngine;

public class EndSceneGui : MonoBehaviour 
{
    //按钮全局信息
    public Texture QuitBtn_;                //SelectBook
    public Texture RestartBtn_;             //Restart
    public Texture BackGround_;             //背景图
    /// <summary>
    /// Indexed 0–3 by ShowAppraise; index 3 is used when the run's gold equals the stored best for
    /// the mode.
    /// </summary>
    public Texture[] Appraise_;             //评价图
    public Texture ThisTimeGold_;           //'幸福感'
    public Texture TotalGold_;              //'累计幸福感'
    public Texture ThisTimePages_;          //'页数'
    public Texture PicFrame_;               //照片墙上的相框
    /// <summary>
    /// Indexed 0–2 through nIndexPic.
    /// </summary>
    public Texture[] Pics_;                 //照片墙上的照片
    /// <summary>
    /// Digit images looked up by digit value, so entries 0 through 9 are needed.
    /// </summary>
    public Texture[] Golds_;                //数字

    //成就活动部分 
    public Texture NewAchievementLabel_;            //New Achievement
    /// <summary>
    /// Frames of the rotating star behind the achievement panel, cycled by IncStars.
    /// </summary>
    public Texture[] AchieveStar_;     
    public GUISkin guiSkin_;

    //全局信息
    private GUITexture guiTexture_;

    //按钮全局信息
    private Rect rcQuitBtn_;                //SelectBook
    private Rect rcRestartBtn_;             //Restart
    private Rect rcBackGround_;             //背景图
    private Rect rcAppraise_;               //评价图
    private Rect rcThisTimeGold_;           //'幸福感'
    private Rect rcTotalGold_;              //'累计幸福感'
    private Rect rcThisTimePages_;          //'页数'

    private Rect rcThisTimeGoldNum_;        //幸福感数目
    private Rect rcTotalGoldNum_;           //累计幸福感数目
    private Rect rcThisTimePagesNum_;       //页数数目

    private Rect rcPicFrame_;               //照片墙上的相框

    //成就活动使用部分
    private Rect rcAchivementIcon_;     //成就活动Icon 左侧哪个
    private Rect rcAchivementLabel_;    //成就活动信息  右侧的图
    private AchievementList achivementlist_;
    private Rect rcNewAchievementLabel_;            //New Achievement
  
    
    //当前等级相关信息
    private int nIndexPic = 0;
    private Rect rcPics;                    //照片墙
    /// <summary>
    /// -1 means no achievement this run; any other value indexes both AchievementList arrays.
    /// </summary>
    private int nAchivement_ = -1;          //是否完成某个成就

    //点击按钮之后,是否可以响应按钮
    private bool bClickButton = false;
    //成就框转动图
    private Rect rcAchiveStar = new Rect();
    /// <summary>
    /// Current frame of AchieveStar_, advanced by IncStars on a timer.
    /// </summary>
    int nIndexStar = 0;

	// Use this for initialization
	void Start () 
    {
        nAchivement_ = -1;

        //设置按钮点击
        bClickButton = false;

        //全局信息
        float fPanelWidth = Screen.width * 0.8f;
        float fPanelHeight = Screen.height * 0.533333f;

        float fHalfPanelWidth = Screen.width * 0.4f;
        float fHalfPanelHeight = Screen.height * 0.2666667f;

        float fLabelX = Screen.width * 0.128125f;
        float fNumX = Screen.width * 0.5234375f;
        float fGoldNumY = Screen.height * 0.378125f;
        float fTotalGoldNumY = Screen.height * 0.45416668f;
        float fPagesNumY  = Screen.height * 0.54375f;
        float fLabelLift = Screen.height * 0.109375f;
        float fPicFrameY = Screen.height * 0.634375f;
        float fAppraiseLift = Screen.height * 0.19791667f;
        float fAppraiseX = Screen.width * 0.25f;
        float fAppraiseY = Screen.height * 0.2375f;

        //按钮全局信息
        rcQuitBtn_ = new Rect(Screen.width * 0.06f, -Screen.height * 0.02f,
               Screen.width * 0.273f, Screen.height * 0.182f);
        rcRestartBtn_ = new Rect(Screen.width * 0.66f, -Screen.height * 0.02f,
           Screen.width * 0.273f, Screen.height * 0.182f);
        rcBackGround_ = new Rect(0,0,Screen.width,Screen.height);
        // The rating sits at x = 0.25 − 0.128125 = 0.121875 of the width and y = 0.2375 −
        // 0.19791667 ≈ 0.0396 of the height.
        rcAppraise_ = new Rect(fAppraiseX - fLabelX, fAppraiseY - fAppraiseLift, fPanelWidth, fPanelHeight);
        // Each text label sits fLabelLift above its number row; for the gold row that is 0.378125
        // − 0.109375 = 0.26875 of the height.
        rcThisTimeGold_ = new Rect(fLabelX, fGoldNumY - fLabelLift,fHalfPanelWidth, fHalfPanelHeight);
        rcTotalGold_ = new Rect(fLabelX, fTotalGoldNumY - fLabelLift, fHalfPanelWidth,fHalfPanelHeight);
        rcThisTimePages_ = new Rect(fLabelX, fPagesNumY - fLabelLift, fHalfPanelWidth,fHalfPanelHeight);

        // Only y and size of the number rectangles matter, because ShowNum overwrites x for each
        // digit.
        rcThisTimeGoldNum_ = new Rect(fNumX,fGoldNumY,Screen.width * 0.08f, Screen.height * 0.06f);
        rcTotalGoldNum_ = new Rect(fNumX,fTotalGoldNumY,Screen.width * 0.08f, Screen.height * 0.06f);
        rcThisTimePagesNum_ = new Rect(fNumX,fPagesNumY,Screen.width * 0.08f, Screen.height * 0.06f);
        rcPicFrame_ = new Rect(fLabelX - Screen.width * 0.035f,fPicFrameY - Screen.height * 0.12f, fPanelWidth, fPanelHeight);
        rcPics = new Rect(Screen.width * 0.142f, Screen.height * 0.638f,Screen.width * 0.7125f, Screen.height * 0.2656250f);

        //成就活动所用到的Rect
        rcAchivementIcon_ = new Rect(Screen.width * 0.18f, Screen.height * 0.72f,Screen.width * 0.2f, Screen.height * 0.133333f);
        rcAchivementLabel_ = new Rect(Screen.width * 0.38f, Screen.height * 0.75f,Screen.width * 0.47f, Screen.height * 0.083333f);

        // Must run before the branch below, which uses the result to choose the sound and whether
        // to start the stars.
        nAchivement_ = DataManager.AchieveData_.GetAchievement(DataManager.PlayerData_.HoleTypes, DataManager.PlayerData_.Gold, DataManager.PlayerData_.TotalGold);

        rcNewAchievementLabel_ = new Rect(Screen.width * 0.22f, Screen.height * 0.66f, Screen.width * 0.54375f, Screen.height * 0.0479f);

        rcAchiveStar = new Rect(Screen.width * 0.08f, Screen.height * 0.65f,Screen.width * 0.4f, Screen.height * 0.266667f);

        //播放成就
        if(nAchivement_ != -1)
        {
            // The timer starts only when an achievement is shown; otherwise nIndexStar stays 0 and
            // the star is never drawn.
            StartAchieveStars();
            DataManager.AchieveData_.AddAchievement(nAchivement_);
            // The new achievement is stored and saved here in Start, before any frame of this
            // screen is drawn.
            DataManager.SaveData();

            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Achievement").GetComponent<AudioSource>());
        }
        else
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Normal").GetComponent<AudioSource>());
        }

        // OnGUI reads this list only in the achievement branch, indexed by nAchivement_.
        achivementlist_ = GameObject.Find("AchievementList").GetComponent<AchievementList>();
    }
    void Update()
    {
    }
    void OnGUI() 
    {        
        //Bg
        GUI.skin = guiSkin_;

        GUI.DrawTexture(rcBackGround_,BackGround_);
        //重来
        if(GUI.Button(rcRestartBtn_, RestartBtn_) && !bClickButton)
        {
            bClickButton = true;

            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Restart").GetComponent<AudioSource>());
            // The coroutine runs on this component with the scene name and a 0.5 delay argument.
            StartCoroutine( commonutil.LoadLevelDelay( "scene_main", 0.5f) );
        }
        //返回到主界面
        if(GUI.Button(rcQuitBtn_, QuitBtn_) && !bClickButton)
        {
            bClickButton = true;

            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Return").GetComponent<AudioSource>());
            StartCoroutine( commonutil.LoadLevelDelay( "scene_select", 0.5f) );
        }
        
        //显示过关相关信息：分数评价 图
        ShowAppraise();

        //金币数显示
        GUI.Label(rcThisTimeGold_,ThisTimeGold_);
        GUI.Label(rcTotalGold_,TotalGold_);
        GUI.Label(rcThisTimePages_,ThisTimePages_);  

        //数字
        ShowNum();
        
        //图片
        if(nAchivement_ == -1)
        {
            // nIndexPic is 0–2 here, chosen by ShowAppraise from the gold.
            GUI.DrawTexture(rcPics, Pics_[nIndexPic]);
        }
        else
        {
            //星星转动
            GUI.DrawTexture(rcAchiveStar, AchieveStar_[nIndexStar]);
            //new achievement
            GUI.DrawTexture(rcNewAchievementLabel_, NewAchievementLabel_);
            //显示成就
            GUI.DrawTexture(rcAchivementIcon_, achivementlist_.AchievementList_[nAchivement_]);
            GUI.DrawTexture(rcAchivementLabel_, achivementlist_.AchievementListLabels_[nAchivement_]);
        }
        // Drawn last so the frame lies over the photo or the achievement panel.
        GUI.DrawTexture(rcPicFrame_, PicFrame_);
    }

    //开始更新星星
    void StartAchieveStars()
    {
        // The first step comes after 0.3 seconds, then one every 0.1 seconds until CancelInvoke is
        // called or the object is destroyed.
        InvokeRepeating("IncStars", 0.3f, 0.1f);
    }
    //更新星星索引
    void IncStars()
    {
        // Wraps to 0 past the last frame; with four frames the index goes 2, 3, 0, 1.
        nIndexStar = (nIndexStar + 1) % AchieveStar_.Length;
    }
    //显示评价
    void ShowAppraise()
    {
        // Score bands: 1–29 selects index 0, 30–64 selects 1, and 65 or more selects 2. A value in
        // none of these bands keeps the nIndexPic from the previous frame and rating 0.
        int nNumGold = DataManager.PlayerData_.Gold;
        int nIndexAppraise = 0;

        //选择评价信息
        if(nNumGold > 0 && nNumGold < 30)
        {
            nIndexPic = 0;
            nIndexAppraise = 0;
        }
        else if(nNumGold >= 30 && nNumGold < 65)
        {
            nIndexPic = 1;
            nIndexAppraise = 1;
        }
        else if(nNumGold >= 65)
        {
            nIndexPic = 2;
            nIndexAppraise = 2;
        }

        // A gold equal to the stored best overrides the bands. In Infinite mode with Gold 70 and
        // BestGold 70, the rating becomes 3 and the photo 2. Only the Infinite and Challange modes
        // check a best value.
        if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Infinite && nNumGold == DataManager.PlayerData_.BestGold)
        {
            nIndexAppraise = 3;
            nIndexPic = 2;
        }
        else if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange && nNumGold == DataManager.PlayerData_.ChallengeBest)
        {
            nIndexAppraise = 3;
            nIndexPic = 2;
        }

        GUI.Label(rcAppraise_, Appraise_[nIndexAppraise]);
    }

    //显示数字
    void ShowNum()
    {         
        //上次结束的时候，幸福感数目
        string strThisTimeGold = DataManager.PlayerData_.Gold.ToString(); 

        int nValThisTimeGold = 0;

        float fStartXThisTimeGold = Screen.width * 0.5234375f;
        float fWidthThisTimeGold = Screen.width * 0.05f;

        //本次幸福感显示
        for(int i = 0; i < strThisTimeGold.Length; i++)
        {
            // For Gold 47 the digits give Golds_[4] at x = 0.5234375 and Golds_[7] at 0.5734375 of
            // the screen width.
            nValThisTimeGold = strThisTimeGold[i] - '0';
            rcThisTimeGoldNum_.x = fStartXThisTimeGold + (i * fWidthThisTimeGold);

            GUI.Label(rcThisTimeGoldNum_, Golds_[nValThisTimeGold]);
        }
        
        //累计幸福感
        strThisTimeGold = DataManager.PlayerData_.TotalGold.ToString();  
        for(int i = 0; i < strThisTimeGold.Length; i++)
        {
            nValThisTimeGold = strThisTimeGold[i] - '0';
            rcTotalGoldNum_.x = fStartXThisTimeGold + (i * fWidthThisTimeGold);

            GUI.Label(rcTotalGoldNum_, Golds_[nValThisTimeGold]);
        }
        
        
        //本次页数
        strThisTimeGold = DataManager.PlayerData_.PageCount.ToString();  
        for(int i = 0; i < strThisTimeGold.Length; i++)
        {
            nValThisTimeGold = strThisTimeGold[i] - '0';
            rcThisTimePagesNum_.x = fStartXThisTimeGold + (i * fWidthThisTimeGold);
            
            GUI.Label(rcThisTimePagesNum_, Golds_[nValThisTimeGold]);
        }            
    }
}
