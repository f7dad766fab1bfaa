/*
 * Draws the HUD for the newbie book mode: the gold counter, a pause button with its pause window,
 * and a row of five answer marks. Each slot of btMarks holds an integer code: -1 is an unused
 * slot, 0 to 9 is the expected mark index not yet answered, 10 to 99 is a passed slot, and 100 and
 * up is a failed one. SetTypes loads the expected marks from the current level's extra data,
 * CheckMarks updates a slot as answers arrive, and GenMarks draws each slot from its code on every
 * GUI call.
 */
using UnityEngine;

public class NewbieBookMainSceneGui : MonoBehaviour
{
    public Texture[] TRMap_;
    public Texture[] TRMapMark_;
    public Texture TRError_;
    public Texture Gold_;
    public Texture[] GoldNum_;
    public Texture PauseButton_;
    public Texture ResumeButton_;
    public Texture RestartButton_;
    public Texture QuitButton_;

    public BookAction_Newbie book_;

    public GUISkin guiskin_;
    public Texture PausePanel_;
    public Texture BestGoldLabel_;

    private Rect rcGold_;
    private Rect rcPauseBtn_;
    private Rect rcResumeBtn_;
    private Rect rcRestartBtn_;
    private Rect rcPausePanel_;
    private Rect rcQuitBtn_;
    private Rect rcGoldBestLabel_;
    private Rect rcGoldNum_;


    private int[] btMarks;
    private Rect[] rcMarks;

    void Start()
    {
        // Both arrays must exist before SetTypes runs at the end of Start.
        btMarks = new int[5];
        rcMarks = new Rect[5];
        float gold = Screen.width * 0.134f;
        float goldnum = Screen.width * 0.078125f;
        rcGold_ = new Rect(0, 0, gold, gold);
        rcGoldNum_ = new Rect(gold, Screen.height * 0.02f, goldnum, goldnum);

        float pauseW = Screen.width * 0.125f;
        rcPauseBtn_ = new Rect(2, Screen.height - pauseW, pauseW, pauseW);

        rcGoldBestLabel_ = new Rect(Screen.width * 0.58f, Screen.height * 0.86f, Screen.width * 0.25f, Screen.width * 0.25f);

        float panelH = Screen.height * 0.7083333f;
        float btn2X = Screen.width * 0.21f;
        float btn3X = Screen.width * 0.5f;
        float btn23Y = Screen.height * 0.385f;
        float btn23W = Screen.width * 0.28f;
        float btn23H = Screen.height * 0.1869f;
        rcPausePanel_ = new Rect(0, 0, Screen.width, panelH);

        rcResumeBtn_ = new Rect(btn2X, btn23Y, btn23W, btn23H);
        rcRestartBtn_ = new Rect(btn3X, btn23Y, btn23W, btn23H);
        rcQuitBtn_ = new Rect(Screen.width - btn23W, Screen.height - btn23H, btn23W, btn23H);

        rcMarks[0].x = Screen.width * 0.2f;
        rcMarks[0].y = Screen.height * 0.9f;
        rcMarks[0].width = Screen.width * 0.2f;
        rcMarks[0].height = Screen.height * 0.13333333f;

        // Marks are spaced 0.16 of the width apart but are 0.2 wide, so neighbours overlap. On a
        // 1000-wide screen, x runs 200, 360, 520, 680 and 840.
        float step = Screen.width * 0.16f;
        for (int i = 1; i < 5; i++)
        {
            rcMarks[i].x = rcMarks[0].x + step*i;
            rcMarks[i].y = rcMarks[0].y;
            rcMarks[i].width = rcMarks[0].width;
            rcMarks[i].height = rcMarks[0].height;
        }

        // The expected marks come from the extension data of the level currently selected in the
        // shared level manager.
        LevelDataExt ext = DataManager.LevelDataManager_.LevelManager.GetLevelExtData(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt);
        Debug.Log("------"+ext.GetStrValue());

        SetTypes(ext.ExtData);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = guiskin_;

        GUI.Label(rcGold_, Gold_);
        GenNumArr();

        if (DataManager.GlobalData_.TheGameState == GameState.GameState_Playing && GUI.Button(rcPauseBtn_, PauseButton_))
        {
            book_.Pause();
            DataManager.GlobalData_.TheGameState = GameState.GameState_Paused;
            System.GC.Collect();
        }
        GUI.Label(rcGoldBestLabel_, BestGoldLabel_);

        if (DataManager.GlobalData_.TheGameState == GameState.GameState_Paused)
        {
            GUI.Window(0, new Rect(-5, -5, Screen.width + 10, Screen.height + 10), DoPauseWindow, string.Empty);
            GUI.BringWindowToFront(0);
        }

        GenMarks();
    }

    void DoPauseWindow(int windowID)
    {
        GUI.DrawTexture(rcPausePanel_, PausePanel_);
        if (GUI.Button(rcResumeBtn_, ResumeButton_))//resume
        {
            DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
            book_.Resume();
        }

        if (GUI.Button(rcRestartBtn_, RestartButton_))//restart
        {
            DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
            // Restart reloads the expected marks from the level data, which clears every pass and
            // error code before book_ is reset. Life is not changed in this mode.
            LevelDataExt ext = DataManager.LevelDataManager_.LevelManager.GetLevelExtData(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt);
            SetTypes(ext.ExtData);
            book_.Reset();
        }
        if (GUI.Button(rcQuitBtn_, QuitButton_))//quit
        {
            Application.LoadLevel("scene_selectlevel");
        }
    }

    void GenNumArr()
    {
        string snum = DataManager.PlayerData_.Gold.ToString();
        int nnum = 0;

        float goldnumleft = Screen.width * 0.12f;
        float step = Screen.width * 0.048f;
        for (int i = 0; i < snum.Length; i++)
        {
            nnum = snum[i] - '0';
            rcGoldNum_.x = goldnumleft + i * step;

            GUI.Label(rcGoldNum_, GoldNum_[nnum]);
        }
    }

    /// <summary>
    /// For expected mark 3, an unanswered 3 and a passed 13 both become 103.
    /// </summary>
    public void SetError(int nIndex)
    {
        // The flag goes on the expected mark, so a second answer on the same slot stays in the
        // ranges GenMarks handles.
        btMarks[nIndex] = btMarks[nIndex] % 10 + 100;
        
    }

    public void SetPass(int nIndex)
    {
        // Adds the pass offset, turning expected mark 3 into 13.
        btMarks[nIndex] += 10;
    }

    public void SetTypes(string svalue)
    {
        Debug.Log("---" + svalue);
        // Tokens fill the slots in order, and anything past the fifth token is ignored. Slots left
        // unfilled get -1 so GenMarks skips them, so "2,0,4" gives 2, 0, 4, -1, -1. int.Parse
        // throws on a token that is not an integer.
        string[] tokens = svalue.Split(',');
        int i = 0;
        for (i = 0; i < tokens.Length && i < 5; i++)
        {
            btMarks[i] = int.Parse(tokens[i]);
        }

        for (; i < 5; i++)
        {
            btMarks[i] = -1;
        }
    }

    public bool CheckMarks(int nIndex,string svalue)
    {
        bool bRet = false;
        // The match is against the raw stored code. Once a slot holds a pass or error code, it is
        // compared against that encoded number rather than against the expected index.
        int nMark = commonutil.GetIndexFromHoleName(svalue);
        if (btMarks[nIndex] == nMark)
        {
            SetPass(nIndex);
            bRet = true;
        }
        else
        {
            SetError(nIndex);
        }
        return bRet;
    }

    void GenMarks()
    {
        
        for (int i = 0; i < 5; i++)
        {
            // An error slot shows the expected mark with the error texture drawn over it, and a
            // passed slot shows its TRMap_ texture. An unanswered slot shows its TRMapMark_
            // texture, and -1 draws nothing.
            int nIndex = btMarks[i];
            if (nIndex >= 100)
            {
                nIndex -= 100;
                GUI.DrawTexture(rcMarks[i], TRMapMark_[nIndex]);
                GUI.DrawTexture(rcMarks[i], TRError_);
            }
            else if (nIndex >= 10 && nIndex < 100)
            {
                nIndex -= 10;
                GUI.DrawTexture(rcMarks[i], TRMap_[nIndex]);
            }
            else if(nIndex >= 0 && nIndex < 10)
            {
                GUI.DrawTexture(rcMarks[i], TRMapMark_[nIndex]);
            }
        }
    }

    public void Reset()
    {
        // Strips the pass or error offset back to the expected index, so 103 and 13 both become 3.
        // Unanswered and -1 slots stay as they are.
        for (int i = 0; i < 5; i++)
        {
            if (btMarks[i] >= 100)
            {
                btMarks[i] -= 100;
            }
            else if (btMarks[i] >= 10 && btMarks[i] < 100)
            {
                btMarks[i] -= 10;
            }
        }
    }
}
