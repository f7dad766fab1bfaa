/*
 * Draws the in-game HUD with Unity's immediate-mode GUI: hearts for remaining life, or a countdown
 * in challenge mode, plus the gold count and best score as rows of digit textures and a pause
 * button. Start computes every rectangle once from the screen size, while OnGUI reads DataManager
 * on each call, so the display follows the shared player and global state. Pausing switches the
 * global game state to paused, which makes OnGUI open a full-screen window whose buttons resume,
 * restart or quit through book_ and DataManager.
 */
using UnityEngine;

public class MainSceneGui : MonoBehaviour
{
    public Texture Heart_;
    public Texture HeartMark_;
    public Texture Gold_;
    public Texture[] GoldNum_;
    public Texture[] TimeNum_;
    public Texture RemainderTime_;
    public Texture PauseButton_;
    public Texture ResumeButton_;
    public Texture RestartButton_;
    public Texture QuitButton_;

    public BookAction book_;

    public GUISkin guiskin_;
    public Texture PausePanel_;
    public Texture BestGoldLabel_;
    private Rect[] rcHeart_;
    private Rect rcGold_;
    private Rect rcPauseBtn_;
    private Rect rcResumeBtn_;
    private Rect rcRestartBtn_;
    private Rect rcPausePanel_;
    private Rect rcQuitBtn_;
    private Rect rcGoldBest_;
    private Rect rcGoldBestLabel_;
    private Rect rcGoldNum_;
    private Rect rcChallengeTime_;
    private Rect rcRemainderTime_;
    void Start()
    {
        // The three hearts grow from left to right and sit edge to edge against the right screen
        // border. Each larger heart is raised by its extra size so that all their bottoms line up.
        // On a 1000x600 screen the sizes are 73.4, 89.1 and 100, the x positions 737.5, 810.9 and
        // 900, and the y positions 12, -3.7 and -14.6, so every bottom lands at 85.4.
        rcHeart_ = new Rect[3];
        float heart = Screen.width * 0.0734f;
        float heart2 = Screen.width * 0.0891f;
        float heart3 = Screen.width * 0.1f;
        float bottommargin =  Screen.height * 0.02f;
        float heartBottomY = bottommargin - (heart2 - heart);
        float heart3BottomY = heartBottomY - (heart3-heart2);

        rcHeart_[0] = new Rect(Screen.width - heart - heart2 -heart3, bottommargin, heart, heart);
        rcHeart_[1] = new Rect(Screen.width - heart2 - heart3, heartBottomY, heart2, heart2);
        rcHeart_[2] = new Rect(Screen.width - heart3, heart3BottomY, heart3, heart3);

        float gold = Screen.width * 0.134f;
        float goldnum = Screen.width * 0.078125f;
        rcGold_     = new Rect(0,0,gold, gold);
        // Only the y and size of this rect matter, because GenNumArr overwrites x for every digit.
        rcGoldNum_  = new Rect(gold, bottommargin, goldnum, goldnum);

        float pauseW = Screen.width * 0.125f;
        rcPauseBtn_ = new Rect(2,Screen.height - pauseW, pauseW, pauseW);

        // The x values of this rect and of rcChallengeTime_ are replaced for each digit in
        // GenBestNumArr and GenTimeNumArr.
        rcGoldBest_  = new Rect(Screen.width * 0.8f, Screen.height * 0.92f, goldnum, goldnum);
        rcGoldBestLabel_ = new Rect(Screen.width * 0.58f, Screen.height * 0.86f, Screen.width * 0.25f, Screen.width * 0.25f);

        float panelH = Screen.height * 0.7083333f;
        float btn2X = Screen.width * 0.21f;
        float btn3X = Screen.width * 0.5f;
        float btn23Y = Screen.height * 0.385f;
        float btn23W = Screen.width * 0.28f;
        float btn23H = Screen.height * 0.1869f;
        rcPausePanel_ = new Rect(0,0, Screen.width, panelH);

        rcResumeBtn_ = new Rect(btn2X, btn23Y, btn23W, btn23H);
        rcRestartBtn_ = new Rect(btn3X, btn23Y, btn23W, btn23H);
        rcQuitBtn_    = new Rect(Screen.width - btn23W, Screen.height - btn23H, btn23W, btn23H);

        rcChallengeTime_ = new Rect(0,bottommargin,goldnum, goldnum);
        rcRemainderTime_ = new Rect(Screen.width - Screen.width * 0.4f, -Screen.height * 0.025f, Screen.width * 0.2f,Screen.width * 0.2f);
     }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = guiskin_;

        // Challenge mode shows the remaining-time label and the timer digits in place of hearts.
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange)
        {
            GUI.Label(rcRemainderTime_, RemainderTime_);
            GenTimeNumArr();
        }
        else
        {
            // Hearts are emptied from the left, so Life 1 fills only the largest, rightmost heart.
            // Life values outside 0 to 3 draw no hearts.
            if (DataManager.PlayerData_.Life == 0)
            {
                GUI.Label(rcHeart_[0], HeartMark_);
                GUI.Label(rcHeart_[1], HeartMark_);
                GUI.Label(rcHeart_[2], HeartMark_);
            }
            else if (DataManager.PlayerData_.Life == 1)
            {
                GUI.Label(rcHeart_[0], HeartMark_);
                GUI.Label(rcHeart_[1], HeartMark_);
                GUI.Label(rcHeart_[2], Heart_);
            }
            else if (DataManager.PlayerData_.Life == 2)
            {
                GUI.Label(rcHeart_[0], HeartMark_);
                GUI.Label(rcHeart_[1], Heart_);
                GUI.Label(rcHeart_[2], Heart_);
            }
            else if (DataManager.PlayerData_.Life == 3)
            {
                GUI.Label(rcHeart_[0], Heart_);
                GUI.Label(rcHeart_[1], Heart_);
                GUI.Label(rcHeart_[2], Heart_);
            }
        }

        GUI.Label(rcGold_, Gold_);
        GenNumArr();

        // The && keeps the pause button from being drawn or clicked unless play is running.
        if (DataManager.GlobalData_.TheGameState == GameState.GameState_Playing && GUI.Button(rcPauseBtn_, PauseButton_))
        {
            book_.Pause();
            DataManager.GlobalData_.TheGameState = GameState.GameState_Paused;
            System.GC.Collect();
        }
        GUI.Label(rcGoldBestLabel_, BestGoldLabel_);
        GenBestNumArr();

        // The rectangle starts at -5 and is 10 larger than the screen, which pushes the window
        // border off-screen. Bringing window 0 to the front keeps it drawn above the HUD.
        if (DataManager.GlobalData_.TheGameState == GameState.GameState_Paused)
        {
            GUI.Window(0, new Rect(-5, -5, Screen.width + 10, Screen.height + 10), DoPauseWindow, string.Empty);
            GUI.BringWindowToFront(0);
        }
    }

    void DoPauseWindow(int windowID)
    {
        GUI.DrawTexture(rcPausePanel_, PausePanel_);
        if (GUI.Button(rcResumeBtn_, ResumeButton_))//resume
        {
            // This does the reverse of the pause order in OnGUI: the state goes back to Playing
            // first, then book_.Resume is called.
            DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
            book_.Resume();
        }

        if (GUI.Button(rcRestartBtn_, RestartButton_))//restart
        {
            DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
            // Restart refills life to the global maximum before book_.Reset, and gold is not
            // touched here.
            DataManager.PlayerData_.Life = DataManager.GlobalData_.PlayerMaxLife;
            book_.Reset();
        }
        if (GUI.Button(rcQuitBtn_, QuitButton_))//quit
        {   
            DataManager.SaveData();
            Application.LoadLevel("scene_select"); 
        }
    }

    void GenNumArr()
    {
        // Each decimal character of Gold minus '0' gives a digit from 0 to 9 that indexes
        // GoldNum_, so GoldNum_ needs ten textures in digit order. For Gold 305 on a 1000-wide
        // screen, the digits draw at x 120, 168 and 216.
        string snum = DataManager.PlayerData_.Gold.ToString();
        int nnum = 0;
        float goldnumleft = Screen.width * 0.12f;
        float step = Screen.width * 0.048f;
        for (int i = 0;i < snum.Length; i++)
        {
            nnum = snum[i] - '0';
            rcGoldNum_.x = goldnumleft + i * step;

            GUI.Label(rcGoldNum_, GoldNum_[nnum]);
        }
    }


    void GenBestNumArr()
    {
        // The string stays empty in modes other than challenge and infinite, so the loop then
        // draws nothing. Best values reuse the GoldNum_ digit textures.
        string snum = string.Empty;
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange)
        {
            snum = DataManager.PlayerData_.ChallengeBest.ToString();
        }
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Infinite)
        {
            snum = DataManager.PlayerData_.BestGold.ToString();
        }
        
        int nnum = 0;
        float goldnumleft = Screen.width - Screen.width * 0.18f;
        float step = Screen.width * 0.048f;
        for (int i = 0; i < snum.Length; i++)
        {
            nnum = snum[i] - '0';
            rcGoldBest_.x = goldnumleft + i * step;

            GUI.Label(rcGoldBest_, GoldNum_[nnum]);
        }
    }

    void GenTimeNumArr()
    {
        string snum = DataManager.PlayerData_.ChallengeTime.ToString();
        int nnum = 0;
        // Timer digits start at 80% of the width, step 4.8% of the width per digit and use their
        // own TimeNum_ textures.
        float timenumleft = Screen.width - Screen.width * 0.2f;
        float step = Screen.width * 0.048f;
        for (int i = 0; i < snum.Length; i++)
        {
            nnum = snum[i] - '0';
            rcChallengeTime_.x = timenumleft + i * step;

            GUI.Label(rcChallengeTime_, TimeNum_[nnum]);
        }
    }
}
