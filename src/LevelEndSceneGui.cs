/*
 * Draws the results screen after a level run with Unity's immediate-mode GUI. Start lays out
 * rectangles from the screen size and fetches the current level's extension data. It then checks
 * for a new achievement, recording and saving it when found. It picks a sound from the achievement
 * or the pass/fail result and prepares the one-based level number as text. OnGUI redraws each
 * frame: the rating and photo chosen from the result and star score, this run's gold only after a
 * pass, the achievement panel when one was earned, and star rows for this run and the level's
 * best. It then draws the navigation buttons and the level number. Buttons share one click flag so
 * only the first accepted press starts a scene load. Every load action except the return button
 * cancels the star timer first.
 */
using UnityEngine;

public class LevelEndSceneGui : MonoBehaviour 
{
    // 按钮全局信息
    public Texture QuitBtn_;                //SelectBook
    public Texture RestartBtn_;             //Restart
    public Texture NextLevelBtn_;           //Next Level
    public Texture SelectBookBtn_;          //SelectBook
    public Texture SelectLevelBtn_;         //SelectLevel
    public Texture BackGround_;             //背景图
    /// <summary>
    /// Index 0 after a pass and 1 after a failure, chosen in ShowAppraise.
    /// </summary>
    public Texture[] Appraise_;             //评价图
    public Texture ThisTimeGold_;           //'幸福感'
    public Texture TotalGold_;              //'累计幸福感'
    public Texture PicFrame_;               //照片墙上的相框
    /// <summary>
    /// Indices 0–2 follow the pass score; index 3 is shown after a failure.
    /// </summary>
    public Texture[] Pics_;                 //照片墙上的照片
    /// <summary>
    /// Digit images 0–9, shared by every number on this screen including the level number.
    /// </summary>
    public Texture[] Golds_;                //数字

    public Texture LevelBest_;              //过关：最好成绩
    /// <summary>
    /// GenScore draws index 0 for earned stars and index 1 for the rest.
    /// </summary>
    public Texture[] Starts_;               //星星

    //成就活动部分 
    public Texture NewAchievementLabel_;            //New Achievement
    public Texture CurrentLevel_;           //当前等级

    public GUISkin guiSkin_;

    public Texture[] AchieveStar_; 

    //全局信息
    private GUITexture guiTexture_;

    //按钮全局信息
    private Rect rcQuitBtn_;                //SelectBook
    private Rect rcRestartBtn_;             //Restart
    private Rect rcNextLevelBtn_;           //Next Level
    private Rect rcSelectBookBtn_;           //SelectBook
    private Rect rcSelectLevelBtn_;         //SelectLevel

    private Rect rcBackGround_;             //背景图
    private Rect rcAppraise_;               //评价图
    private Rect rcThisTimeGold_;           //'幸福感'
    private Rect rcTotalGold_;              //'累计幸福感'

    private Rect rcThisTimeGoldNum_;        //幸福感数目
    private Rect rcTotalGoldNum_;           //累计幸福感数目
    private Rect rcThisTimePagesNum_;       //页数数目

    private Rect rcPicFrame_;               //照片墙上的相框

    /// <summary>
    /// Three slots each, left to right, filled by GenScore.
    /// </summary>
    private Rect[] rcStar_;                 //星星
    private Rect[] rcStarBest_;             //过关：最好成绩中的黄星
    private Rect rcGoldBest_;               //过关：最好成绩
    private Rect rcLevelBest_;

    /// <summary>
    /// Fetched once in Start; OnGUI reads PassedThisTime, Passed, Score, BestScore and BestGold
    /// from it every frame.
    /// </summary>
    private LevelDataExt ExtData_;

    //成就活动使用部分
    private Rect rcAchivementIcon_;     //成就活动Icon 左侧哪个
    private Rect rcAchivementLabel_;    //成就活动信息  右侧的图
    private AchievementList achivementlist_;
    private Rect rcNewAchievementLabel_;            //New Achievement
    
    //当前等级相关信息
    private int nAchivement_ = -1;          //是否完成某个成就
    private int nIndexPic = 0;
    private int nIndexAppraise = 0;
    private Rect rcPics;                    //照片墙
    private Rect rcCurrentLevel;
    private Rect rcCurrentNum;
    /// <summary>
    /// Computed once in Start from the zero-based CurrentLevelExt.
    /// </summary>
    private string strCurrentLevel;

    //点击按钮之后,是否可以响应按钮
    private bool bClickButton = false;
    //成就框转动图
    private Rect rcAchiveStar = new Rect();
    int nIndexStar = 0;

	void Start () 
    {
        nIndexStar = 0;

        bClickButton = false;
        // Allocated before the star rectangles below are assigned into them.
        rcStar_ = new Rect[3];
        rcStarBest_ = new Rect[3];

        //全局信息
        float fPanelWidth = Screen.width * 0.8f;
        float fPanelHeight = Screen.height * 0.533333f;

        float fHalfPanelWidth = Screen.width * 0.4f;
        float fHalfPanelHeight = Screen.height * 0.2666667f;

        float fLabelX = Screen.width * 0.128125f;
        float fNumX = Screen.width * 0.5234375f;
        float fPicFrameY = Screen.height * 0.634375f;

        //按钮全局信息
        rcQuitBtn_ = new Rect(Screen.width * 0.06f, -Screen.height * 0.02f,
            Screen.width * 0.273f, Screen.height * 0.182f);
        rcRestartBtn_ = new Rect(Screen.width * 0.66f, -Screen.height * 0.02f,
            Screen.width * 0.273f, Screen.height * 0.182f);
        // Next level sits between the quit and restart buttons and is slightly larger than both.
        rcNextLevelBtn_ = new Rect(Screen.width * 0.32f, -Screen.height * 0.02f,
            Screen.width * 0.340f, Screen.height * 0.227f);

        rcBackGround_ = new Rect(0,0,Screen.width,Screen.height);
        // Bottom corner buttons; the select-book one starts 1% of the width left of the screen
        // edge.
        rcSelectBookBtn_ = new Rect(-Screen.width * 0.01f, Screen.height * 0.83f,
            fHalfPanelWidth, fHalfPanelHeight);
        rcSelectLevelBtn_ = new Rect(Screen.width * 0.76f , Screen.height * 0.83f,
            fHalfPanelWidth, fHalfPanelHeight);

        rcAppraise_ = new Rect(Screen.width * 0.23f, Screen.height * 0.1f, Screen.width * 0.6f, Screen.height * 0.3f);
        rcThisTimeGold_ = new Rect(fLabelX, Screen.height * 0.32f,fHalfPanelWidth, fHalfPanelHeight);
        rcTotalGold_ = new Rect(fLabelX, Screen.height * 0.39f, fHalfPanelWidth,fHalfPanelHeight);

        rcThisTimeGoldNum_ = new Rect(fNumX, Screen.height * 0.43f,Screen.width * 0.08f, Screen.height * 0.06f);
        rcTotalGoldNum_ = new Rect(fNumX, Screen.height * 0.50f,Screen.width * 0.08f, Screen.height * 0.06f);
        rcLevelBest_ = new Rect(Screen.width * 0.16f,Screen.height * 0.56f,Screen.width * 0.68f, 
            Screen.height * 0.062f);
           
        rcPicFrame_ = new Rect(fLabelX - Screen.width * 0.035f,fPicFrameY - Screen.height * 0.12f,
            fPanelWidth, fPanelHeight);

        rcPics = new Rect(Screen.width * 0.142f, Screen.height * 0.638f,Screen.width * 0.7125f, 
            Screen.height * 0.265625f);

        //过关
        rcStar_[0] = new Rect(Screen.width  * 0.30f,Screen.height  * 0.32f,
            Screen.width  * 0.15f, Screen.height  * 0.1f);
        rcStar_[1] = new Rect(Screen.width  * 0.44f,Screen.height  * 0.32f,
            Screen.width  * 0.15f, Screen.height  * 0.1f);
        rcStar_[2] = new Rect(Screen.width  * 0.58f,Screen.height  * 0.32f,
            Screen.width  * 0.15f, Screen.height  * 0.1f);

        //过关：显示最好成绩
        rcStarBest_[0] = new Rect(Screen.width  * 0.65f,Screen.height  * 0.57f,
            Screen.width  * 0.08f, Screen.height  * 0.053f);
        rcStarBest_[1] = new Rect(Screen.width  * 0.71f ,Screen.height  * 0.57f,
            Screen.width  * 0.08f, Screen.height  * 0.053f);
        rcStarBest_[2] = new Rect(Screen.width  * 0.77f,Screen.height  * 0.57f,
            Screen.width  * 0.08f, Screen.height  * 0.053f);

        // Must be fetched before the sound choice below, which reads PassedThisTime from it.
        ExtData_ = DataManager.LevelDataManager_.LevelManager.GetLevelExtData(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt);

        // GenBest replaces x for each digit, so only y and size are used.
        rcGoldBest_ = new Rect(Screen.width * 0.55f,Screen.height * 0.57f,Screen.width * 0.08f, 
            Screen.height * 0.05f);

        //成就活动所用到的Rect
        rcAchivementIcon_ = new Rect(Screen.width * 0.18f, Screen.height * 0.72f,Screen.width * 0.2f, 
            Screen.height * 0.133333f);
        rcAchivementLabel_ = new Rect(Screen.width * 0.38f, Screen.height * 0.75f,Screen.width * 0.47f, 
            Screen.height * 0.083333f);

        // Must run before the branch below, which uses the result to choose the sound and whether
        // to start the stars.
        nAchivement_ = DataManager.AchieveData_.GetAchievement(DataManager.PlayerData_.HoleTypes,DataManager.PlayerData_.Gold,DataManager.PlayerData_.TotalGold);

        rcNewAchievementLabel_ = new Rect(Screen.width * 0.22f, Screen.height * 0.66f, 
            Screen.width * 0.54375f, Screen.height * 0.0479f);

        rcAchiveStar = new Rect(Screen.width * 0.08f, Screen.height * 0.65f,Screen.width * 0.4f, Screen.height * 0.266667f);

        //播放成就
        if(nAchivement_ != -1)
        {
            StartAchieveStars();

            // Recorded and saved here in Start, before any frame of this screen is drawn.
            DataManager.AchieveData_.AddAchievement(nAchivement_);
            DataManager.SaveData();

            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Achievement").GetComponent<AudioSource>());
        }
        else
        {
            // Without an achievement the sound follows the result: PassLevel after a pass,
            // FailLevel otherwise.
            if(ExtData_.PassedThisTime)
            {
                commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("PassLevel").GetComponent<AudioSource>());
            }
            else
            {
                commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("FailLevel").GetComponent<AudioSource>());
            }
        }

        achivementlist_ = GameObject.Find("AchievementList").GetComponent<AchievementList>();
        rcCurrentLevel = new Rect(Screen.width * 0.3f, Screen.height * 0.956f, 
            Screen.width * 0.203f, Screen.height * 0.0343750f);

        // x is filled per digit by ShowCurrentLevel.
        rcCurrentNum = new Rect(0,Screen.height * 0.956f, 
            Screen.width * 0.06f, Screen.height * 0.04f);
        // One-based for display: CurrentLevelExt 0 shows "1". The text is not refreshed when the
        // next-level button increments the index.
        strCurrentLevel = (DataManager.LevelDataManager_.LevelManager.CurrentLevelExt + 1).ToString();
	}
    void Update()
    {
    }
    void OnGUI() 
    {        
        //Bg
        GUI.skin = guiSkin_;
        GUI.DrawTexture(rcBackGround_,BackGround_);

        //显示过关相关信息：分数评价 图
        ShowAppraise();

        // This run's gold and total appear only after a pass; a failed run shows the rating, photo
        // or achievement, and star rows.
        if(ExtData_.PassedThisTime == true)
        {
            //金币数显示
            GUI.Label(rcThisTimeGold_,ThisTimeGold_);
            GUI.Label(rcTotalGold_,TotalGold_);

            //数字
            ShowNum();
        }      

        //图片
        if(nAchivement_ == -1)
        {
            // Index 0–2 after a pass and 3 after a failure, set by ShowAppraise earlier in this
            // frame.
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
            // nAchivement_ is not -1 here, so it indexes both achievement arrays directly.
            GUI.DrawTexture(rcAchivementLabel_, achivementlist_.AchievementListLabels_[nAchivement_]);
        }
        GUI.DrawTexture(rcPicFrame_, PicFrame_);
        

        //过关：显示星数
        GenScore(rcStar_,ExtData_.Score);

        //过关显示最好成绩
        GenBest();

        //重来
        if(GUI.Button(rcRestartBtn_, RestartBtn_) && !bClickButton)
        {
            bClickButton = true;
            // Reloads the same level because CurrentLevelExt is left unchanged.
            LoadMain();
        }

        //回到选择界面
        if(GUI.Button(rcQuitBtn_, QuitBtn_) && !bClickButton)
        {
            bClickButton = true;

            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("Return").GetComponent<AudioSource>());
            StartCoroutine( commonutil.LoadLevelDelay( "scene_select", 0.5f) );
        }

        //进入下一关,如果当前关已经成功
        if(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt < DataManager.LevelDataManager_.LevelManager.LevelExtCount - 1)
        {
            // PassedThisTime is tested first, so after a failure GUI.Button is never called and
            // the button is not drawn at all.
            if(ExtData_.PassedThisTime == true && GUI.Button(rcNextLevelBtn_, NextLevelBtn_) && !bClickButton)
            {
                bClickButton = true;
                // The index is advanced before LoadMain starts the load.
                DataManager.LevelDataManager_.LevelManager.CurrentLevelExt++;
                LoadMain();
            }
        }
        
        //选择关卡界面
        if(GUI.Button(rcSelectLevelBtn_, SelectLevelBtn_) && !bClickButton)
        {
            // Stops the IncStars timer before leaving.
            CancelInvoke();
            bClickButton = true;
            PlayButtonSound();
            StartCoroutine( commonutil.LoadLevelDelay( "scene_selectlevel", 0.5f) );
        }

        //选择书籍界面
        if(GUI.Button(rcSelectBookBtn_, SelectBookBtn_) && !bClickButton)
        {
            CancelInvoke();
            bClickButton = true;
            PlayButtonSound();
            StartCoroutine( commonutil.LoadLevelDelay( "scene_selectbook", 0.5f) );
        }

        // Drawn last, along the bottom of the screen.
        ShowCurrentLevel();
    }

    /// <summary>
    /// Plays the mode's next-level sound for Newbie or Zhanguo mode; other modes play nothing.
    /// </summary>
    void PlayButtonSound()
    {
        if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Newbie)
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("NextLevel_Newbie").GetComponent<AudioSource>());
        }
        else if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Zhanguo)
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("NextLevel_Zhanguo").GetComponent<AudioSource>());
        }
    }
    

    //开始更新星星
    void StartAchieveStars()
    {
        InvokeRepeating("IncStars", 0.3f, 0.1f);
    }
    //更新星星索引
    void IncStars()
    {
        nIndexStar = (nIndexStar + 1) % AchieveStar_.Length;
    }

    void LoadMain()
    {
        // Stops the IncStars timer. Newbie mode then loads its main scene with a 0.5 delay
        // argument and Zhanguo with 0.8. In any other mode no scene loads, though callers have
        // already set bClickButton.
        CancelInvoke();
        
        if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Newbie)
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("NextLevel_Newbie").GetComponent<AudioSource>());
            StartCoroutine( commonutil.LoadLevelDelay( "scene_Newbie_main", 0.5f) );
        }
        else if(DataManager.LevelDataManager_.GameMode == GAMEMODE.Level_Zhanguo)
        {
            commonutil.PlaySound(GameObject.Find("SoundManager").transform.FindChild("NextLevel_Zhanguo").GetComponent<AudioSource>());
            StartCoroutine( commonutil.LoadLevelDelay( "scene_zhanguo_main", 0.8f) );
        }
    }
    //显示评价
    void ShowAppraise()
    {
        // A passed run picks the photo from the star score (0 or 1 gives 0, 2 gives 1, 3 or more
        // gives 2) and always uses rating 0.
        if(ExtData_.PassedThisTime)
        {
            nIndexPic = 0;

             //选择评价信息
             if(ExtData_.Score <= 1)
             {
                 nIndexPic = 0;
             }
             else if(ExtData_.Score == 2)
             {
                 nIndexPic = 1;
             }
             else
             {
                 nIndexPic = 2;
             }

            nIndexAppraise = 0;
        }
        else
        {
            // A failed run always shows photo 3 and rating 1.
            nIndexPic = 3;

            nIndexAppraise = 1;
        }

        GUI.Label(rcAppraise_, Appraise_[nIndexAppraise]);
    }
    //显示当前层数
    void ShowCurrentLevel()
    {        
        GUI.DrawTexture(rcCurrentLevel, CurrentLevel_);  

        // For CurrentLevelExt 11 the text is "12", drawing Golds_[1] at x = 0.5 and Golds_[2] at
        // 0.54 of the width.
        float fStartXCurrentLevel = Screen.width * 0.5f;
        float fWidthCurrentLevel = Screen.width * 0.04f;
        int nVal = 0;

        for(int i = 0; i < strCurrentLevel.Length; i++)
        {
            nVal = strCurrentLevel[i] - '0';
            rcCurrentNum.x = fStartXCurrentLevel + (i * fWidthCurrentLevel);
            
            GUI.Label(rcCurrentNum, Golds_[nVal]);
        }        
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
    }

    //显示分数评价
    void GenScore(Rect[] rc,int score)
    {
        // Score equals the count of Starts_[0] images, filled from the right. For score 2, rc[0]
        // gets Starts_[1] and rc[1] and rc[2] get Starts_[0]. rc needs three entries.
        if(score == 0)
        {
            GUI.DrawTexture(rc[0], Starts_[1]);
            GUI.DrawTexture(rc[1], Starts_[1]);
            GUI.DrawTexture(rc[2], Starts_[1]);
        }
        else if(score == 1)
        {
            GUI.DrawTexture(rc[0], Starts_[1]);
            GUI.DrawTexture(rc[1], Starts_[1]);
            GUI.DrawTexture(rc[2], Starts_[0]);
        }
        else if(score == 2)
        {
            GUI.DrawTexture(rc[0], Starts_[1]);
            GUI.DrawTexture(rc[1], Starts_[0]);
            GUI.DrawTexture(rc[2], Starts_[0]);
        }
        else if(score == 3)
        {
            GUI.DrawTexture(rc[0], Starts_[0]);
            GUI.DrawTexture(rc[1], Starts_[0]);
            GUI.DrawTexture(rc[2], Starts_[0]);
        }
    }
    //显示过关最好成绩
    void GenBest()
    {
        // The heading is drawn even for a level never passed; the best stars and gold follow only
        // after some pass.
        GUI.DrawTexture(rcLevelBest_, LevelBest_);  

        if(ExtData_.Passed == false)
        {
            return;
        }

        // Same star rule as this run, drawn in the smaller rcStarBest_ slots.
        GenScore(rcStarBest_, ExtData_.BestScore);

        int nVal = 0;
        //上次结束的时候，幸福感数目
        string strThisTimeGold = ExtData_.BestGold.ToString(); 

        // Best gold digits start at 0.47 of the width and step 0.05; for BestGold 120 they sit at
        // 0.47, 0.52 and 0.57, ending before the first best star at 0.65.
        float fStartXThisTimeGold = Screen.width * 0.47f;
        float fWidthThisTimeGold = Screen.width * 0.05f;

        //本次幸福感显示
        for(int i = 0; i < strThisTimeGold.Length; i++)
        {
            nVal = strThisTimeGold[i] - '0';
            rcGoldBest_.x = fStartXThisTimeGold + (i * fWidthThisTimeGold);

            GUI.Label(rcGoldBest_, Golds_[nVal]);
        }       
    }
}
