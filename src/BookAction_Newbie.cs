/*
 * Tutorial variant of the book game that plays the levels from StartLevel to EndLevel of one
 * extended level entry and grades the run. A missed hole ends the run at once. A hole that does
 * not fit the GUI's mark for that page fails the run, but play continues. EndScene turns the
 * outcome into a score, a pass flag and best values on the extended level data, then saves and
 * loads the level result scene.
 */
using UnityEngine;
using System.Collections;

public class BookAction_Newbie : BookAction
{
    protected LevelDataExt Extdata_;
    private NewbieBookMainSceneGui ui_;
    /// <summary>
    /// Starts true; a miss or a wrong mark clears it, and only Reset restores it.
    /// </summary>
    private bool bPassed_ = true;

    #region Sound
    protected AudioSource SoundPassLevel = null;
    protected AudioSource SoundFailLevel = null;
    #endregion

    /// <summary>
    /// Unlike the base, lives are not refilled here, and the start level comes from the extended
    /// level data. It runs in Start before the base sound lookup, so it finds its own two sounds.
    /// </summary>
    protected override void InitData()
    {
        DataManager.PlayerData_.Gold = 0;
        DataManager.PlayerData_.PageCount = 0;
        Extdata_ = DataManager.LevelDataManager_.LevelManager.GetLevelExtData(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt);
        nIndexLevel_ = Extdata_.StartLevel;
        Extdata_.PassedThisTime = false;

        ui_ = GameObject.Find("GUIManager").GetComponent<NewbieBookMainSceneGui>();

        DataManager.PlayerData_.HoleTypes = string.Empty;
        nPassHoleNumOnce = 0;

        Transform sndmanager = GameObject.Find("SoundManager").transform;
        SoundPassLevel = sndmanager.FindChild("PassLevel").gameObject.GetComponent<AudioSource>();
        SoundFailLevel = sndmanager.FindChild("FailLevel").gameObject.GetComponent<AudioSource>();
    }
    #region INVOKE FUNC
    public override void OnePageEnd()
    {
        DataManager.PlayerData_.PageCount++;

        commonutil.PlaySound(SoundPageEnd);

        BornSeconds_ = 0;
        int lastpage = (nIndex_ + 3 - 1) % 3;
        pagegens_[lastpage].Reset();
        pageturns_[lastpage].ResetTurn();
        pages_[lastpage].renderer.enabled = false;

        RemoveCurrentGolds();

        CheckCollisition();
        // Any miss is final: lives drop to 0, no next turn is scheduled and the run ends as
        // failed.
        if (!player_.IsCollisition)
        {
            DataManager.PlayerData_.Life = 0;
            DataManager.GlobalData_.TheGameState = GameState.GameState_Dead;
            DataManager.PlayerData_.AddHoleType("&");

            bPassed_ = false;
            commonutil.PlaySound(SoundDieOnce);
            bStopNext_ = true;
            specialeffect_.Reset();

            player_.Die();

            StartCoroutine(EndScene());

            return;
        }

        DataManager.PlayerData_.AddHoleType(player_.ColliderName.Substring(7));
        AddCurCollisition();
        commonutil.PlaySound(SoundGoldAppear);

        specialeffect_.CheckEffect(strColliderNames_);
        GenGolds();

        // PageCount was just incremented, so PageCount - 1 is the zero-based index of the page
        // that ended.
        if (!ui_.CheckMarks(DataManager.PlayerData_.PageCount - 1, player_.ColliderName))
        {
            bPassed_ = false;
        }

        // GenNextPage has already advanced the level, so passing EndLevel means the ended page was
        // the last one in range.
        if (nIndexLevel_ > Extdata_.EndLevel)
        {
            StartCoroutine(EndScene());
            return;
        }

        player_.IsCollisition = false;

        nIndex_ = (nIndex_ + 1) % 3;
        player_.MOVE_SPEED = LevelManager_.GetLevelData(nIndexLevel_).PlayerSpeed;
        if (!bStopNext_)
        {
            StartCoroutine(StartOne());
        }
    }

    /// <summary>
    /// Also re-arms bPassed_; the challenge time is not touched.
    /// </summary>
    public override void Reset()
    {
        commonutil.PlaySound(SoundReset);

        //reset data
        nIndexLevel_ = Extdata_.StartLevel;
        nPageCount_ = 0;
        nIndex_ = 0;
        DataManager.PlayerData_.Gold = 0;
        DataManager.PlayerData_.PageCount = 0;
        nPassHoleNumOnce = 0;
        bPassed_ = true;

        for (int i = 0; i < 3; i++)
        {
            pageturns_[i].ResetTurn();
            pagegens_[i].Reset();
        }

        DataManager.PlayerData_.HoleTypes = string.Empty;

        RemoveCurrentGolds();

        ResetCollisition();
        DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;

        StartCoroutine(InitOne());

        if (DataManager.GlobalData_.CanPlaySound)
        {
            SoundBackground.Stop();
            SoundBackground.Play();
        }
    }

    /// <summary>
    /// The fail sound plays before the 3-second wait. On a pass, the pass animation gets another
    /// 3.267 seconds before saving.
    /// </summary>
    protected override IEnumerator EndScene()
    {
        if (!bPassed_)
        {
            commonutil.PlaySound(SoundFailLevel);
        }
        yield return new WaitForSeconds(3);
        GenResult();

        if (bPassed_)
        {
            commonutil.PlaySound(SoundPassLevel);
            player_.PassLevel();
            yield return new WaitForSeconds(3.267f);
        }
        LevelManager_.SaveData();

        DataManager.SaveData();

        Application.LoadLevel("scene_end_level");
    }
    #endregion

    #region score
    /// <summary>
    /// Example: on a level never passed before, a pass scoring 80 sets Passed to true and zeroes
    /// BestScore, which is then raised to 80. A failed run takes its gold back out of TotalGold and
    /// scores 0, though BestGold can still rise.
    /// </summary>
    protected void GenResult()
    {
        int score = LevelManager_.GetBigLevelScore(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt,
            DataManager.PlayerData_.Gold);

        Extdata_.Score = score;
        if (!Extdata_.Passed)
        {
            Extdata_.Passed = bPassed_;
            Extdata_.BestScore = 0;
        }

        Extdata_.PassedThisTime = bPassed_;

        if (!bPassed_)
        {
            DataManager.PlayerData_.TotalGold -= DataManager.PlayerData_.Gold;
            Extdata_.Score = 0;
        }

        if (DataManager.PlayerData_.Gold > Extdata_.BestGold)
        {
            Extdata_.BestGold = DataManager.PlayerData_.Gold;
        }

        // Best score only updates on levels that have been passed, from this run's score, which a
        // failed run has zeroed.
        if (Extdata_.Score > Extdata_.BestScore && Extdata_.Passed)
        {
            Extdata_.BestScore = Extdata_.Score;
        }
    }
    #endregion
}
