/*
 * Runs one play session on a book of pages. Three page objects are cloned from the Page prefab and
 * reused in rotation: one turns while the next is generated from level data. Start builds the
 * pages, sounds and award rules, InitOne lays out the first page, and StartOne begins each turn
 * after a delay. Each PageTurn fires OnePageEnd when its page finishes, which raycasts under the
 * player for a hole, updates lives, gold and combo chains, spawns gold and starts the next turn.
 * GenNextPage advances the level and page counters, so by the time a page ends they already
 * describe the page after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BookAction : MonoBehaviour
{
    #region define field
    /// <summary>
    /// Layer given to every cloned page; CheckCollisition's raycast masks with 1 &lt;&lt; 9 so it
    /// hits only objects on this layer.
    /// </summary>
    protected const int HOLELAYER = 9;
    public GameObject Page;
    /// <summary>
    /// Gold prefabs by size, as GenGolds instantiates them: 0 small, 1 mid, 2 big.
    /// </summary>
    public GameObject[] Golds;

    /// <summary>
    /// Spawned at the player and tilted when a missed hole costs gold instead of a life.
    /// </summary>
    public GameObject Collisition_10;
    public GameObject LevelupEffect;
    public GameObject SpeedupEffect;
    protected SpecialEffect specialeffect_ = null;

    /// <summary>
    /// Combo history since the last ResetCollisition, with one colon-terminated entry per hole
    /// passed: full collider names, names without their first seven characters, and hole-type
    /// digits. GetAwardGold matches rule keys against the ends of these chains.
    /// </summary>
    protected string strColliderFullNames_ = string.Empty;
    protected string strColliderNames_ = string.Empty;
    protected string strColliderTypes_ = string.Empty;

    /// <summary>
    /// Slot (0 to 2) of the page that is turning or about to turn; OnePageEnd advances it modulo 3.
    /// </summary>
    protected int nIndex_;
    /// <summary>
    /// Level of the most recently prepared page, which GenNextPage advances. It is not the level of
    /// the page on screen.
    /// </summary>
    protected int nIndexLevel_;
    /// <summary>
    /// Zero-based index, within its level, of the page GenNextPage last prepared. It is 0 right
    /// after a level change, which is how OnePageEnd and GenGolds tell that the ended page belonged
    /// to the level before.
    /// </summary>
    protected int nPageCount_;
    protected GameObject[] pages_;
    protected PageTurn[] pageturns_;
    protected PageGenDetail[] pagegens_;
    protected PlayerAction player_;
    /// <summary>
    /// Only x and z are overwritten per check; y stays 0.5, so the one-unit downward ray spans from
    /// 0.5 above to 0.5 below.
    /// </summary>
    private Vector3 DirTestBegin_ = new Vector3(0.0f, 0.5f, 0.0f);//board begin position

    //test golds rule
    private Dictionary<string, string> dicGoldFullNameRules_;
    /// <summary>
    /// Award rules: the key is a colon-terminated tail of a combo chain, and the value is
    /// "goldType:count" with 1 small, 2 mid and 3 big.
    /// </summary>
    private Dictionary<string, string> dicGoldTypeRules_;
    private Dictionary<string, string> dicGoldNameRules_;
    /// <summary>
    /// Every gold spawned for the current page, so RemoveCurrentGolds can destroy them when the
    /// page ends or the game resets.
    /// </summary>
    private List<GameObject> lstGolds;
    #endregion


    #region player COLLISION
    /// <summary>
    /// Extra seconds added to the next page's start delay; set to 3 after a lost life and cleared
    /// at each page end.
    /// </summary>
    protected int BornSeconds_ = 0;
    /// <summary>
    /// False until InitOne finishes once. Before that the start delay is a fixed 6 seconds and
    /// application pauses are ignored. Reset never clears it.
    /// </summary>
    protected bool bInited_ = false;
    #endregion

    #region Sound
    protected AudioSource SoundBackground = null;
    protected AudioSource SoundDieOnce = null;
    protected AudioSource SoundGoldAppear = null;
    protected AudioSource SoundPageBegin = null;
    protected AudioSource SoundPageEnd = null;
    protected AudioSource SoundTimeout = null;
    protected AudioSource SoundTimeRoll = null;
    protected AudioSource SoundScream = null;
    protected AudioSource SoundReset = null;
    #endregion

    protected LevelData_Interface LevelManager_;
    #region end
    /// <summary>
    /// Set when the run must end, so OnePageEnd stops scheduling the next turn; InitOne clears it.
    /// </summary>
    protected bool bStopNext_;
    #endregion

    /// <summary>
    /// 4x5 grid created on first need and reused for both page layouts and fixed gold layouts.
    /// </summary>
    protected int[,] HolePos_ = null;
    /// <summary>
    /// Holes passed since the combo chains were last cleared.
    /// </summary>
    protected int nPassHoleNumOnce = 0;

    /// <summary>
    /// Order matters: InitData runs before the sounds and player are looked up, and the award
    /// dictionaries must exist before InitAwardRule fills them. Wiring each page's PageEndFun to
    /// OnePageEnd makes every finished turn drive the game forward.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = 0;//don't sleep

        commonutil.GeneratePlayer(1);

        specialeffect_ = GameObject.Find("SpecialEffect").GetComponent<SpecialEffect>();

        InitData();

        Transform sndmanager = GameObject.Find("SoundManager").transform;
        SoundBackground = sndmanager.FindChild("Background").gameObject.GetComponent<AudioSource>();
        SoundDieOnce = sndmanager.FindChild("DieOnce").gameObject.GetComponent<AudioSource>();
        SoundGoldAppear = sndmanager.FindChild("GoldAppear").gameObject.GetComponent<AudioSource>();
        SoundPageBegin = sndmanager.FindChild("Page_Begin").gameObject.GetComponent<AudioSource>();
        SoundPageEnd = sndmanager.FindChild("Page_End").gameObject.GetComponent<AudioSource>();
        SoundTimeout = sndmanager.FindChild("Time_Out").gameObject.GetComponent<AudioSource>();
        SoundTimeRoll = sndmanager.FindChild("Time_Roll").gameObject.GetComponent<AudioSource>();
        SoundScream = sndmanager.FindChild("Scream").gameObject.GetComponent<AudioSource>();
        SoundReset = sndmanager.FindChild("Reset").gameObject.GetComponent<AudioSource>();

        commonutil.PlaySound(SoundBackground);

        dicGoldNameRules_ = new Dictionary<string, string>();
        dicGoldTypeRules_ = new Dictionary<string, string>();
        dicGoldFullNameRules_ = new Dictionary<string, string>();
        lstGolds = new List<GameObject>();
        player_ = GameObject.Find("Player").GetComponent<PlayerAction>();
        player_.Disappear();

        //init the pages
        pages_ = new GameObject[3];
        pageturns_ = new PageTurn[3];
        pagegens_ = new PageGenDetail[3];
        for (int i = 0; i < 3; i++)
        {
            pages_[i] = Instantiate(Page, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            pageturns_[i] = pages_[i].GetComponent<PageTurn>();
            pagegens_[i] = pages_[i].GetComponent<PageGenDetail>();
            pages_[i].layer = HOLELAYER;
            pageturns_[i].PageEndFun += OnePageEnd;
        }

        InitAwardRule();

        StartCoroutine(InitOne());
    }

    #region init
    /// <summary>
    /// Restores full life, zero gold and page count, and the starting level. It is virtual so a
    /// subclass can start elsewhere, and it is called from Start before the other setup.
    /// </summary>
    protected virtual void InitData()
    {
        DataManager.PlayerData_.Life = DataManager.GlobalData_.PlayerMaxLife;
        DataManager.PlayerData_.Gold = 0;
        DataManager.PlayerData_.PageCount = 0;
        nIndexLevel_ = DataManager.GlobalData_.LevelInit;
        nPassHoleNumOnce = 0;

        DataManager.PlayerData_.HoleTypes = string.Empty;
    }

    /// <summary>
    /// A zero PlayerPos in the level data means none is set, so a fixed default spot is used. The
    /// level's 2D position maps x to x and y to z, with the height kept at 0.008.
    /// </summary>
    protected void ResetPlayerPosition()
    {
        LevelData lData = LevelManager_.GetLevelData(nIndexLevel_);
        if (lData.PlayerPos != Vector2.zero)
        {
            player_.transform.position = new Vector3(lData.PlayerPos.x, 0.008f, lData.PlayerPos.y);
        }
        else
        {
            player_.transform.position = new Vector3(0.2837424f, 0.008f, 0.0008934624f);
        }
        player_.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    protected IEnumerator InitOne()
    {
        // Unity treats a yielded plain value as a one-frame wait, so the level manager is read on
        // the next frame.
        yield return 2;

        LevelManager_ = DataManager.LevelDataManager_.LevelManager;

        LevelData ldata = LevelManager_.GetLevelData(nIndexLevel_);
        ResetPlayerPosition();
        
        // A MANUAL page is built from the grid the level table writes; any other type places its
        // holes at random.
        if (ldata.PageType == PAGETYPE.MANUAL)
        {
            if (HolePos_ == null)
            {
                // 4 rows by 5 columns, matching GenGolds' loops and its cell index i * 5 + j.
                HolePos_ = new int[4, 5];
            }

            // Page index 0 is the first page of the level.
            LevelManager_.GetPageGen(HolePos_, nIndexLevel_, 0);
            pagegens_[0].GenPage(HolePos_);

        }
        else
        {
            pagegens_[0].GenPage(ldata.PageType);
        }

        player_.MOVE_SPEED = ldata.PlayerSpeed;
        pageturns_[0].speedup_ = ldata.UpSpeed;
        pageturns_[0].speeddown_ = ldata.DownSpeed;
        // Only page 0 is visible at the start; GenNextPage reveals each following page when it
        // prepares it.
        pages_[1].renderer.enabled = false;
        pages_[2].renderer.enabled = false;
        bStopNext_ = false;

        // StartOne evaluates its delay at once. On the first run bInited_ is still false, so the
        // first turn waits 6 seconds, and the challenge timer takes the same value so both begin
        // together.
        StartCoroutine(StartOne());

        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange)
        {
            DataManager.PlayerData_.ChallengeTime = DataManager.GlobalData_.ChallengeInitTime;
            
            StartChallenge(GetStartOneWaitTime());
        }

        bInited_ = true;
    }
    #endregion

    #region Update
    void Update()
    {
    }
    #endregion

    #region INVOKE FUNC
    /// <summary>
    /// Runs when the turning page finishes. Slot nIndex_ is the page that just ended and stays
    /// visible; the slot before it, (nIndex_ + 2) % 3, is recycled. Example: when slot 0 ends, slot
    /// 2 is reset and hidden, and slot 1, prepared meanwhile, turns next.
    /// </summary>
    public virtual void OnePageEnd()
    {
        DataManager.PlayerData_.PageCount++;

        commonutil.PlaySound(SoundPageEnd);

        BornSeconds_ = 0;
        int lastpage = (nIndex_ + 3 - 1) % 3;
        pagegens_[lastpage].Reset();
        pageturns_[lastpage].ResetTurn();
        pages_[lastpage].renderer.enabled = false;

        RemoveCurrentGolds();

        // The player must be over a hole when the page ends; a miss leaves IsCollisition false.
        CheckCollisition();
        if (!player_.IsCollisition)
        {
            commonutil.PlaySound(SoundDieOnce);

            // "&" marks a miss in the recorded hole sequence. The combo chains are cleared as
            // well.
            DataManager.PlayerData_.AddHoleType("&");

            specialeffect_.Reset();
            ResetCollisition();
            if (LevelManager_.GetLevelData(nIndexLevel_).CanBeDead)
            {
                DataManager.GlobalData_.TheGameState = GameState.GameState_Dead;
                DataManager.PlayerData_.Life--;
                commonutil.PlayVibrate();
                // At zero lives, progress is saved and the scene ends without another turn being
                // scheduled.
                if (DataManager.PlayerData_.Life <= 0)
                {
                    DataManager.SaveData();

                    DataManager.GlobalData_.TheGameState = GameState.GameState_Dead;
                    player_.Die();
                    StartCoroutine(EndScene());
                    return;
                }
                player_.Die();
                BornSeconds_ = 3;
            }
            else
            {
                commonutil.PlaySound(SoundScream);
                GameObject skull = Instantiate(Collisition_10, player_.transform.position, Quaternion.identity) as GameObject;
                skull.transform.eulerAngles = new Vector3(300, 90, 0);
                // Where death is off, a miss costs 10 gold and 3 challenge seconds, with total
                // gold floored at 0; below 10 gold, only the gold is zeroed. Example: gold 14 and
                // total 6 become 4 and 0.
                if (DataManager.PlayerData_.Gold >= 10)
                {
                    DataManager.PlayerData_.Gold -= 10;
                    DataManager.PlayerData_.TotalGold -= 10;
                    if (DataManager.PlayerData_.TotalGold < 0)
                    {
                        DataManager.PlayerData_.TotalGold = 0;
                    }
                    DataManager.PlayerData_.ChallengeTime -= 3;
                }
                else
                {
                    DataManager.PlayerData_.Gold = 0;
                }
            }
        }
        else
        {
            // Substring(7) keeps the name from its eighth character on; a collider name shorter
            // than seven characters would throw.
            DataManager.PlayerData_.AddHoleType(player_.ColliderName.Substring(7));
            AddCurCollisition();
            commonutil.PlaySound(SoundGoldAppear);

            specialeffect_.CheckEffect(strColliderNames_);

            GenGolds();
        }
        // Cleared so the next CheckCollisition starts from a miss.
        player_.IsCollisition = false;

        nIndex_ = (nIndex_ + 1) % 3;
        player_.MOVE_SPEED = LevelManager_.GetLevelData(nIndexLevel_).PlayerSpeed;
        // nPageCount_ is 0 only when GenNextPage has just moved to a new level. The tip therefore
        // announces the level of the next page, and only in Infinite mode.
        if (nPageCount_ == 0 && nIndexLevel_ > 0 && DataManager.LevelDataManager_.GameMode == GAMEMODE.Infinite)
        {
            LevelTipType type = LevelManager_.GetLevelData(nIndexLevel_).ShowTipType;
            if (type == LevelTipType.LEVEL_UP)
            {
                Instantiate(LevelupEffect);
            }
            else if (type == LevelTipType.SPEED_UP)
            {
                Instantiate(SpeedupEffect);
            }
        }

        //next start one
        if (!bStopNext_)
        {
            StartCoroutine(StartOne());
        }
    }

    /// <summary>
    /// Waits the start delay, then turns the current slot. The following page is prepared while
    /// this one turns, unless the level index has run past the level count.
    /// </summary>
    protected IEnumerator StartOne()
    {
        yield return new WaitForSeconds(GetStartOneWaitTime());
        pageturns_[nIndex_].StartTurn();
        commonutil.PlaySound(SoundPageBegin);

        if (nIndexLevel_ < LevelManager_.LevelCount)
        {
            StartCoroutine(GenNextPage());
        }

        // In guiding state, or when the round was paused during the wait, the turn starts and is
        // paused at once, and the state stays as it is.
        if (DataManager.GlobalData_.TheGameState == GameState.GameState_Guiding || DataManager.GlobalData_.TheGameState == GameState.GameState_Paused)
        {
            Pause();
            yield break;
        }
        DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;
    }

    /// <summary>
    /// Example: NextPageTime 2 after a death gives 2 + 3 = 5 seconds; the int cast drops any
    /// fraction of the sum.
    /// </summary>
    private int GetStartOneWaitTime()
    {
        if (!bInited_)
        {
            return 6;
        }
        return (int)(LevelManager_.GetLevelData(nIndexLevel_).NextPageTime + BornSeconds_);
    }
    #endregion

    #region generate next page
    /// <summary>
    /// Prepares slot (nIndex_ + 1) % 3 one frame after the current turn starts. The page and level
    /// counters advance first, so they describe the prepared page. Example: with PageCount 3, the
    /// counter reaching 3 rolls over to the next level at index 0.
    /// </summary>
    private IEnumerator GenNextPage()
    {
        yield return 1;
        nPageCount_++;

        int nNextPage = (nIndex_ + 1) % 3;

        pagegens_[nNextPage].Reset();
        pageturns_[nNextPage].ResetTurn();

        LevelData ldata = LevelManager_.GetLevelData(nIndexLevel_);
        int ncount = ldata.PageCount;
        if (nPageCount_ == ncount)//next level
        {
            nIndexLevel_++;
            nPageCount_ = 0;
            ldata = LevelManager_.GetLevelData(nIndexLevel_);
        }
        // Endless and Challenge have no end by level: past the last one, the last level goes on.
        if (ldata == null && (DataManager.LevelDataManager_.GameMode == GAMEMODE.Infinite || DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange))
        {
            // The level index steps back while nPageCount_ stays 0, so the last level replays.
            // This rollback repeats each time its page count is reached.
            ldata = LevelManager_.GetLevelData(--nIndexLevel_);
        }

        // In a book, a level past the last one stops preparation; the page stays hidden.
        if (ldata == null)
        {
            Debug.Log("ldata is null: nLevel:" + nIndexLevel_ + " in GenNextPage()");
            yield break;
        }
        if (ldata.PageType == PAGETYPE.MANUAL)
        {
            if (HolePos_ == null)
            {
                HolePos_ = new int[4, 5];
            }

            LevelManager_.GetPageGen(HolePos_, nIndexLevel_, nPageCount_);
            pagegens_[nNextPage].GenPage(HolePos_);

        }
        else
        {
            pagegens_[nNextPage].GenPage(ldata.PageType);
        }

        pages_[nNextPage].renderer.enabled = true;
        pageturns_[nNextPage].speedup_ = ldata.UpSpeed;
        pageturns_[nNextPage].speeddown_ = ldata.DownSpeed;
    }
    #endregion

    /// <summary>
    /// Casts a one-unit ray straight down from above the player's x and z, against the hole layer
    /// only, and records the first hit's name. RaycastAll returns hits in no set order, so with
    /// overlapping holes the chosen one is not fixed. A miss returns false without touching
    /// IsCollisition.
    /// </summary>
    public bool CheckCollisition()
    {
        DirTestBegin_.x = player_.transform.position.x;
        DirTestBegin_.z = player_.transform.position.z;
        RaycastHit[] hits = Physics.RaycastAll(DirTestBegin_, -Vector3.up, 1.0f, 1 << HOLELAYER);
        if (hits == null || hits.Length == 0)
        {
            return false;
        }
        player_.IsCollisition = true;
        player_.ColliderName = hits[0].transform.name;

        // Instantiate appends "(Clone)", seven characters, which are cut so the name matches the
        // prefab's.
        if (player_.ColliderName.EndsWith("(Clone)"))
        {
            player_.ColliderName = player_.ColliderName.Remove(player_.ColliderName.Length - 7);
        }
        return true;
    }



    /// <summary>
    /// Leaves TheGameState alone; callers such as OnApplicationPause set it. The null checks let it
    /// run before Start has built the pages.
    /// </summary>
    public void Pause()
    {
        if (pageturns_ != null && pageturns_[nIndex_] != null)
        {
            pageturns_[nIndex_].PauseTurn();
        }
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange)
        {
            StopChallenge();
        }

        if (DataManager.GlobalData_.CanPlaySound)
        {
            SoundBackground.Pause();
        }
    }

    /// <summary>
    /// The challenge countdown resumes, with its next tick after one second.
    /// </summary>
    public void Resume()
    {
        pageturns_[nIndex_].ResumeTurn();
        if (DataManager.LevelDataManager_.GameMode == GAMEMODE.Challange)
        {
            StartChallenge(1);
        }
        if (DataManager.GlobalData_.CanPlaySound)
        {
            SoundBackground.Play();
        }
    }

    /// <summary>
    /// Restarts from the initial level without reloading the scene: counters, pages, combo chains
    /// and golds are cleared, then InitOne lays out page 0 again. Lives and bInited_ are not reset,
    /// so the first turn waits the level's NextPageTime rather than 6 seconds.
    /// </summary>
    public virtual void Reset()
    {
        commonutil.PlaySound(SoundReset);

        //reset data
        nIndexLevel_ = DataManager.GlobalData_.LevelInit;
        nPageCount_ = 0;
        nIndex_ = 0;
        DataManager.PlayerData_.Gold = 0;
        DataManager.PlayerData_.PageCount = 0;
        DataManager.PlayerData_.ChallengeTime = DataManager.GlobalData_.ChallengeInitTime;
        for (int i = 0; i < 3; i++)
        {
            pageturns_[i].ResetTurn();
            pagegens_[i].Reset();
        }

        ResetCollisition();
        RemoveCurrentGolds();

        DataManager.PlayerData_.HoleTypes = string.Empty;

        DataManager.GlobalData_.TheGameState = GameState.GameState_Playing;

        StartCoroutine(InitOne());

        if (DataManager.GlobalData_.CanPlaySound)
        {
            SoundBackground.Stop();
            SoundBackground.Play();
        }
    }

    /// <summary>
    /// Waits 3 seconds before saving and loading the end scene; virtual so a subclass can change
    /// the ending.
    /// </summary>
    protected virtual IEnumerator EndScene()
    {
        yield return new WaitForSeconds(3);

        DataManager.SaveData();

        Application.LoadLevel("scene_end");
    }

    protected void RemoveCurrentGolds()
    {
        foreach (GameObject go in lstGolds)
        {
            Destroy(go);
        }
        lstGolds.Clear();
    }

    protected void ResetCollisition()
    {
        strColliderNames_ = string.Empty;
        strColliderFullNames_ = string.Empty;
        strColliderTypes_ = string.Empty;
        nPassHoleNumOnce = 0;
    }

    /// <summary>
    /// Appends the current hole to each chain. Names without a TR_1 to TR_3 prefix add no type
    /// digit, so the type chain can be shorter than the name chain. Example: three holes whose
    /// names read star from the eighth character give "star:star:star:", which matches a name rule.
    /// </summary>
    protected void AddCurCollisition()
    {
        nPassHoleNumOnce++;

        strColliderFullNames_ += player_.ColliderName + ":";
        if (player_.ColliderName.StartsWith("TR_1"))
        {
            strColliderTypes_ += "1:";
        }
        else if (player_.ColliderName.StartsWith("TR_2"))
        {
            strColliderTypes_ += "2:";
        }
        else if (player_.ColliderName.StartsWith("TR_3"))
        {
            strColliderTypes_ += "3:";
        }

        strColliderNames_ += player_.ColliderName.Substring(7) + ":";
    }

    #region test: Gold Num
    /// <summary>
    /// Keys end in a colon because the chains do, so a key matches only whole entries at the
    /// chain's end. Example: "1:2:1:2:1:" in the type table pays one small gold, and "3:1" means
    /// one big gold.
    /// </summary>
    private void InitAwardRule()
    {
        dicGoldNameRules_.Add("star:moon:star:moon:star:", "3:1");
        dicGoldNameRules_.Add("star:cloud:star:cloud:star:", "3:1");
        dicGoldNameRules_.Add("thornball:moon:thornball:moon:thornball:", "3:1");
        dicGoldNameRules_.Add("cloud:moon:cloud:moon:cloud:", "3:1");

        dicGoldNameRules_.Add("star:star:star:star:star:", "3:1");
        dicGoldNameRules_.Add("star:star:star:", "2:1");
        dicGoldNameRules_.Add("thornball:thornball:thornball:thornball:thornball:", "3:1");
        dicGoldNameRules_.Add("thornball:thornball:thornball:", "2:1");
        dicGoldNameRules_.Add("moon:moon:moon:moon:moon:", "3:1");
        dicGoldNameRules_.Add("moon:moon:moon:", "2:1");
        dicGoldNameRules_.Add("cloud:cloud:cloud:cloud:cloud:", "3:1");
        dicGoldNameRules_.Add("cloud:cloud:cloud:", "2:1");
        dicGoldNameRules_.Add("flower:flower:flower:flower:flower:", "3:1");
        dicGoldNameRules_.Add("flower:flower:flower:", "2:1");
        dicGoldNameRules_.Add("heart:heart:heart:heart:heart:", "3:1");
        dicGoldNameRules_.Add("heart:heart:heart:", "2:1");
        dicGoldNameRules_.Add("diamond:diamond:diamond:diamond:diamond:", "3:1");
        dicGoldNameRules_.Add("diamond:diamond:diamond:", "2:1");
        dicGoldNameRules_.Add("mouth:mouth:mouth:mouth:mouth:", "3:1");
        dicGoldNameRules_.Add("mouth:mouth:mouth:", "2:1");

        dicGoldTypeRules_.Add("3:3:3:3:3:", "1:1");
        dicGoldTypeRules_.Add("2:2:2:2:2:", "2:1");
        dicGoldTypeRules_.Add("1:1:1:1:1:", "3:1");
        dicGoldTypeRules_.Add("1:2:1:2:1:", "1:1");
        dicGoldTypeRules_.Add("1:1:1:", "2:1");
        dicGoldTypeRules_.Add("2:2:2:", "1:1");
    }

    /// <summary>
    /// Picks at most one award. Two repeated-name prefix checks come first, then the full-name,
    /// name and type tables in that order, each matched on the chain's tail. Dictionary enumeration
    /// order is unspecified, and "star:star:star:star:star:" also ends with "star:star:star:", so
    /// when both match, which key pays is not fixed. With no match it returns false and leaves
    /// Small, 1.
    /// </summary>
    private bool GetAwardGold(out GoldType nType, out int nNum)
    {
        nType = GoldType.Gold_Small;
        nNum = 1;
        string str = player_.ColliderName + ":" + player_.ColliderName + ":" + player_.ColliderName + player_.ColliderName + ":" + player_.ColliderName;
        if (strColliderNames_.StartsWith(str))
        {
            nType = GoldType.Gold_Big;
            return true;
        }
        str = player_.ColliderName + ":" + player_.ColliderName + ":" + player_.ColliderName;
        if (strColliderNames_.StartsWith(str))
        {
            nType = GoldType.Gold_Mid;
            return true;
        }

        foreach (KeyValuePair<string, string> item in dicGoldFullNameRules_)
        {
            if (strColliderFullNames_.EndsWith(item.Key))
            {
                string[] strs = item.Value.Split(':');
                nType = GetGoldTypeFromInt(int.Parse(strs[0]));
                nNum = int.Parse(strs[1]);
                return true;
            }
        }

        foreach (KeyValuePair<string, string> item in dicGoldNameRules_)
        {
            if (strColliderNames_.EndsWith(item.Key))
            {
                string[] strs = item.Value.Split(':');
                nType = GetGoldTypeFromInt(int.Parse(strs[0]));
                nNum = int.Parse(strs[1]);
                return true;
            }
        }
        foreach (KeyValuePair<string, string> item in dicGoldTypeRules_)
        {
            if (strColliderTypes_.EndsWith(item.Key))
            {
                string[] strs = item.Value.Split(':');
                nType = GetGoldTypeFromInt(int.Parse(strs[0]));
                nNum = int.Parse(strs[1]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any value other than 1, 2 or 3 falls back to small.
    /// </summary>
    private GoldType GetGoldTypeFromInt(int n)
    {
        if (n == 1)
        {
            return GoldType.Gold_Small;
        }
        else if (n == 2)
        {
            return GoldType.Gold_Mid;
        }
        else if (n == 3)
        {
            return GoldType.Gold_Big;
        }
        return GoldType.Gold_Small;
    }

    /// <summary>
    /// Spawns gold for the page that just ended. With auto generation, the hole size sets a base
    /// count of small golds (TR_1 gives 3, TR_2 2, TR_3 1) and a matched award adds more. Otherwise
    /// the level supplies a fixed 4x5 gold grid. Each spawned gold goes into lstGolds for removal
    /// at the next page end.
    /// </summary>
    protected void GenGolds()
    {
        GoldType mGoldType = GoldType.Gold_Small;
        HOLETYPE ht = HOLETYPE.SMALLHOLE;
        int mGoldnum = 0;

        int mSmallgold = 0;
        int mMidgold = 0;
        int mBiggold = 0;

        int i = 0;
        int j = 0;
        GameObject gold = null;
        Matrix3x3 m3x3 = null;

        int nLevel = nIndexLevel_;

        // GenNextPage has already moved to the next page's level, so index 0 means the ended page
        // was the last of the previous level.
        if (nPageCount_ == 0)
        {
            nLevel = nIndexLevel_ - 1;
        }

        // Past the last level no gold is spawned.
        if (nLevel >= LevelManager_.LevelCount)
        {
            return;
        }

        if (player_.ColliderName.StartsWith("TR_1"))
        {
            mSmallgold = 3;
        }
        else if (player_.ColliderName.StartsWith("TR_2"))
        {
            mSmallgold = 2;
            ht = HOLETYPE.MIDHOLE;
        }
        else if (player_.ColliderName.StartsWith("TR_3"))
        {
            mSmallgold = 1;
            ht = HOLETYPE.BIGHOLE;
        }

        LevelData ldata = LevelManager_.GetLevelData(nLevel);
        int nMaxPageCount = ldata.PageCount - 1;
        if (ldata.IsGoldAutoGen)
        {
            if (GetAwardGold(out mGoldType, out mGoldnum))
            {
                if (mGoldType == GoldType.Gold_Small)
                {
                    mSmallgold += mGoldnum;
                }
                else if (mGoldType == GoldType.Gold_Mid)
                {
                    mMidgold += mGoldnum;
                }
                else if (mGoldType == GoldType.Gold_Big) //大钻("神技")
                {
                    mBiggold += mGoldnum;
                    // A big award clears the chains, so the same combo has to be built again.
                    ResetCollisition();
                }
            }

            for (i = 0; i < mSmallgold; i++)
            {
                gold = Instantiate(Golds[0], GetGoldPosition(), Quaternion.identity) as GameObject;

                lstGolds.Add(gold);
            }

            for (i = 0; i < mMidgold; i++)
            {
                gold = Instantiate(Golds[1], GetGoldPosition(), Quaternion.identity) as GameObject;

                lstGolds.Add(gold);
            }

            for (i = 0; i < mBiggold; i++)
            {
                gold = Instantiate(Golds[2], GetGoldPosition(), Quaternion.identity) as GameObject;

                lstGolds.Add(gold);
            }
        }
        else
        {
            if (HolePos_ == null)
            {
                HolePos_ = new int[4, 5];
            }

            // Asks for the layout keyed by the level's last page index (PageCount - 1) and the
            // size of the hole just passed.
            LevelManager_.GetGoldGen(HolePos_, nLevel, nMaxPageCount, ht);
            
            Vector3 vPos = new Vector3(0, 0.04f, 0);
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 5; j++)
                {
                    // The cell index runs row by row, so row 2, column 3 is cell 13. The cell
                    // matrix gives x as negated entry (0,0) and z as entry (0,2).
                    m3x3 = PageGenDetail.preData_.Get1x1Data(i * 5 + j);
                    vPos.x = -m3x3.GetData(0, 0);
                    vPos.z = m3x3.GetData(0, 2);

                    // 1, 2 and 3 pick small, mid and big gold.
                    if (HolePos_[i, j] == 1)
                    {
                        gold = Instantiate(Golds[0], vPos, Quaternion.identity) as GameObject;
                    }
                    else if (HolePos_[i, j] == 2)
                    {
                        gold = Instantiate(Golds[1], vPos, Quaternion.identity) as GameObject;
                    }
                    else if (HolePos_[i, j] == 3)
                    {
                        gold = Instantiate(Golds[2], vPos, Quaternion.identity) as GameObject;
                    }
                    lstGolds.Add(gold);
                }
            }
        }
    }

    private Vector3 GetGoldPosition()
    {
        // Integer Random.Range excludes the upper bound, so n covers cells 0 to MAX1X1 - 1, and
        // several golds may land on one cell.
        int n = Random.Range(0, PageGenDetail.preData_.MAX1X1);
        Matrix3x3 m3x3 = PageGenDetail.preData_.Get1x1Data(n);
        return new Vector3(-m3x3.GetData(0, 0), 0.04f, m3x3.GetData(0, 2));
    }
    #endregion

    #region challange
    /// <summary>
    /// The first tick comes after nTimeBegin seconds, then one every second until StopChallenge
    /// cancels it.
    /// </summary>
    private void StartChallenge(int nTimeBegin)
    {
        InvokeRepeating("ChallengeFun", nTimeBegin, 1.0f);
    }

    /// <summary>
    /// Each tick removes one second, and the roll sound plays on ticks from 10 down to 1. At zero
    /// or below, which a miss penalty can reach early, the countdown stops, no further turn is
    /// scheduled and the scene ends. Example: 11 ticks to 10 silently, and the next tick plays the
    /// roll sound.
    /// </summary>
    private void ChallengeFun()
    {
        if (DataManager.PlayerData_.ChallengeTime > 0 && DataManager.PlayerData_.ChallengeTime <= 10)
        {
            commonutil.PlaySound(SoundTimeRoll);
        }
        if (DataManager.PlayerData_.ChallengeTime > 0)
        {
            DataManager.PlayerData_.ChallengeTime--;
        }
        else
        {
            commonutil.PlaySound(SoundTimeout);
            StopChallenge();
            bStopNext_ = true;
            StartCoroutine(EndScene());
        }
    }

    private void StopChallenge()
    {
        CancelInvoke("ChallengeFun");
    }
    #endregion

    #region Game State
    /// <summary>
    /// Ignored until the first InitOne has finished. Setting Paused makes a pending StartOne pause
    /// its turn at once.
    /// </summary>
    void OnApplicationPause()
    {
        if (!bInited_)
        {
            return;
        }
        Pause();
        DataManager.GlobalData_.TheGameState = GameState.GameState_Paused;
    }
    #endregion
}
