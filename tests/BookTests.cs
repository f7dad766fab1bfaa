/*
 * Drives the game's menus and both story books end to end through Play's scripted commands, then
 * checks DataManager's shared state, the textures Host records as drawn, and the sound, vibration
 * and url lines it records. Each test begins from a fresh world with Play.Start. Book tests then
 * go through OpenBook, which picks a book on the book screen and waits for the level list. Book
 * reads whichever level table the game mode currently selects. Several tests write progress or
 * gold straight into DataManager before loading a scene, so the scene draws from that state and
 * not from play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shop, story, achievements, settings, the two books, level results, saved progress, the ad.</summary>
public class BookTests
{
    /// <summary>
    /// Re-reads the manager on each use, so it returns the table of the mode set at that moment,
    /// for example the Newbie table after OpenBook("Books0").
    /// </summary>
    static LevelData_Interface Book { get { return DataManager.LevelDataManager_.LevelManager; } }

    /// <summary>
    /// Enters the book screen through the Star icon, confirms the chosen book and allows one second
    /// for the level list; the 0.1 s waits give each newly loaded scene frames before the next
    /// command acts on it.
    /// </summary>
    static void OpenBook(string book)
    {
        Play.Mode("Star", "scene_selectbook");
        Play.Do("wait 0.1", "click " + book, "click BtnOk");
        Play.WaitLevel("scene_selectlevel", 1);
        Play.Do("wait 0.1");
    }

    /// <summary>Plays the Newbie level's five pages, standing in the hole of each page's mark (or of another shape) and picking up a coin.</summary>
    static void PlayNewbie(bool onMarks)
    {
        // ExtData of the current big level holds one comma-separated mark per page;
        // LevelTablesTests checks that it has one entry for each page from StartLevel to EndLevel.
        string[] marks = Book.GetLevelExtData(Book.CurrentLevelExt).ExtData.Split(',');
        // The loop is fixed at five pages, so marks needs at least five entries or marks[i]
        // throws.
        for (int i = 0; i < 5; i++)
        {
            GameObject page = Play.TurningPage(15);
            // Strips Unity's "(Clone)" suffix, reads the hole's index from its name, and takes the
            // first hole whose index equals this page's mark when onMarks is true, or differs from
            // it when false; First throws if no hole qualifies.
            GameObject hole = Play.Holes(page).First(h => (commonutil.GetIndexFromHoleName(h.name.Replace("(Clone)", "")).ToString() == marks[i]) == onMarks);
            Play.WalkToLanding(hole);
            // Waits up to 8 s for the page's z angle to fall to 182 or below, the point where
            // TurningPage no longer counts it as turning, so the landing is over before any coin
            // is looked for.
            Play.Until(() => page.transform.eulerAngles.z <= 182, 8);
            Play.Do("wait 0.1");
            // FirstOrDefault leaves coin null when nothing spawned, and the tap is then skipped
            // instead of failing.
            GameObject coin = Host.Objects.FirstOrDefault(o => o.name.StartsWith("Coin") || o.name.StartsWith("Jade"));
            if (coin != null) Play.Do("tap " + coin.name, "wait 1.5");
        }
    }

    [Fact]
    public void ShopBuysOnlyWithEnoughTotalGoldThenWearsTheOutfit()
    {
        Play.Start();
        Play.Do("click ClothButton");
        Play.WaitLevel("scene_cloth", 1);
        // Clicking 684,189 puts an outfit on the Player as Cloth1 without owning it; the first
        // Btn_Buy at the starting gold buys nothing, so ClothList stays "0:".
        Play.Do("wait 0.1", "click 684 189", "click Btn_Buy");
        Assert.Equal("0:", DataManager.PlayerData_.ClothList);
        Assert.Contains(Host.Objects, o => o.name == "Player" && o.transform.FindChild("Body").renderer.material.mainTexture.name == "Cloth1");
        // With 120 total gold the purchase takes 50 (120 to 70) and appends "1:" to the
        // colon-separated owned list.
        DataManager.PlayerData_.TotalGold = 120;
        Play.Do("click Btn_Buy");
        Assert.Equal(70, DataManager.PlayerData_.TotalGold);
        Assert.Equal("0:1:", DataManager.PlayerData_.ClothList);
        // Dressing sets ClothIndex to 1, and the menu's Player still wears Cloth1 after Back, so
        // the choice outlives the scene.
        Play.Do("click Btn_Dress");
        Assert.Equal(1, DataManager.PlayerData_.ClothIndex);
        Play.Do("click Btn_Back");
        Play.WaitLevel("scene_select", 1);
        Play.Do("wait 0.1");
        Assert.Equal("Cloth1", GameObject.Find("Player").transform.FindChild("Body").renderer.material.mainTexture.name);
    }

    [Fact]
    public void StorySwipesToTheNextPictureAndCaption()
    {
        Play.Start();
        Play.Do("click StoryButton");
        Play.WaitLevel("scene_story", 1);
        // Dragging 300 to the left must bring Story1 to x 0 together with its caption label.
        Play.Do("drag -300 0", "wait 0.1");
        Assert.Contains(Host.Drawn, i => i.Texture == "Story1" && i.Rect.x == 0);
        Assert.True(Play.Drawn("StoryLabel1"));
        Play.Do("click BtnBack");
        Play.WaitLevel("scene_select", 1);
    }

    [Fact]
    public void AchievementGalleryShowsUnlockedCellsScrollsAndPicks()
    {
        Play.Start();
        // Only achievement 5 is in the colon-delimited unlocked list, so 15 of the drawn cells
        // must show the lock icon.
        DataManager.AchieveData_.AchievementList = ":5:";
        Play.Do("click AwardButton");
        Play.WaitLevel("scene_achievement", 1);
        Play.Do("wait 0.1");
        Assert.Equal(15, Host.Drawn.Count(i => i.Texture == "IconLock"));
        Play.Do("click AchievementList_5");
        Assert.True(Play.Drawn("AchievementListLabels_5"));
        // The cell's drawn y before the drag; dragging up by 60 must move it by 60, compared to
        // one decimal place.
        float top = Host.Drawn.First(i => i.Texture == "AchievementList_5").Rect.y;
        Play.Do("drag 0 -60", "wait 0.1");
        Assert.Equal(top - 60, Host.Drawn.First(i => i.Texture == "AchievementList_5").Rect.y, 1);
    }

    [Fact]
    public void SettingsTurnSoundAndVibrationOffAndOn()
    {
        Play.Start();
        Play.Do("click SettingButton");
        Play.WaitLevel("scene_setting", 1);
        Play.Do("wait 0.1");
        // The first drawn Check is taken as the vibration box and clicked just inside its corner;
        // the following "click Check" then reaches the remaining box, the sound one, which leaves
        // two UnCheck boxes.
        Rect vibrate = Host.Drawn.First(i => i.Texture == "Check").Rect;
        Host.Click(vibrate.x + 1, vibrate.y + 1);
        Assert.False(DataManager.GlobalData_.CanVibrate);
        Play.Do("click Check");
        Assert.False(DataManager.GlobalData_.CanPlaySound);
        Assert.False(GameObject.Find("SoundManager").transform.FindChild("Background").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(2, Host.Drawn.Count(i => i.Texture == "UnCheck"));
        // Vibrates directly while vibration is off; the assertion after Back expects neither a
        // [vibrate] line nor the Return sound.
        commonutil.PlayVibrate();
        Play.Do("click BtnBack", "wait 1");
        Assert.Equal(0, Play.Count("[sound] Return") + Play.Count("[vibrate]"));
        // Clicking UnCheck on the reopened screen restores sound, and the background music must be
        // playing again.
        Play.Do("click SettingButton", "wait 1", "click UnCheck");
        Assert.True(DataManager.GlobalData_.CanPlaySound);
        Assert.True(GameObject.Find("SoundManager").transform.FindChild("Background").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void BookSelectPreviewsCancelsAndOpensTheChosenBook()
    {
        Play.Start();
        Play.Mode("Star", "scene_selectbook");
        // Books1 plays the Zhanguo sound and opens its prompt; after Cancel, choosing Books0 with
        // OK sets the Newbie mode before the level list loads.
        Play.Do("wait 0.1", "click Books1");
        Assert.Equal(1, Play.Count("[sound] Zhanguo"));
        Assert.True(Play.Drawn("PromptWindow1"));
        Play.Do("click BtnCancel");
        Assert.False(Play.Drawn("PromptWindow1"));
        Play.Do("click Books0", "click BtnOk");
        Assert.Equal(GAMEMODE.Level_Newbie, DataManager.LevelDataManager_.GameMode);
        Play.WaitLevel("scene_selectlevel", 1);
    }

    [Fact]
    public void LevelSelectOpensPassedLevelsAndTheFirstUnpassedOne()
    {
        Play.Start();
        OpenBook("Books0");
        // With level 0 passed at a best score of 2, the reloaded list must draw two openable icons
        // (the passed level and the first unpassed one), one lock and two stars.
        Book.GetLevelExtData(0).Passed = true;
        Book.GetLevelExtData(0).BestScore = 2;
        Host.LoadLevel("scene_selectlevel");
        Play.Do("wait 0.1");
        Assert.Equal(2, Host.Drawn.Count(i => i.Texture == "IconBook0"));
        Assert.Equal(1, Host.Drawn.Count(i => i.Texture == "IconLock"));
        Assert.Equal(2, Host.Drawn.Count(i => i.Texture == "Star"));
        Play.Do("click IconBook0");
        // The click must leave level 1, the first unpassed level, as the current one.
        Assert.Equal(1, Book.CurrentLevelExt);
        Play.WaitLevel("scene_Newbie_main", 1);
    }

    [Fact]
    public void NewbieLevelPlayedOnItsMarksPassesWithStarsAndOpensTheNext()
    {
        Play.Start();
        OpenBook("Books0");
        Play.Do("click IconBook0");
        Play.WaitLevel("scene_Newbie_main", 1);
        // Standing on every page's mark must pass big level 0 within the 12 s allowed for the
        // result screen.
        PlayNewbie(true);
        Play.WaitLevel("scene_end_level", 12);
        LevelDataExt ext = Book.GetLevelExtData(0);
        Assert.True(ext.Passed && ext.PassedThisTime);
        Assert.True(DataManager.PlayerData_.Gold > 0);
        // The score must be the star count that GetBigLevelScore gives for the gold earned, the
        // same thresholds LevelTablesTests pins down; the saved PlayerPrefs file must also contain
        // the Newbie progress.
        Assert.Equal(Book.GetBigLevelScore(0, DataManager.PlayerData_.Gold), ext.Score);
        Assert.True(ext.Score > 0);
        Assert.Contains("NewbieLevels", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        Play.Do("wait 0.1", "click SelectLevelBtn_");
        Play.WaitLevel("scene_selectlevel", 1);
        Play.Do("wait 0.1");
        Assert.Equal(2, Host.Drawn.Count(i => i.Texture == "IconBook0"));
    }

    [Fact]
    public void NewbieWrongMarkIsShownAndAMissFailsAtOnce()
    {
        Play.Start();
        OpenBook("Books0");
        Play.Do("click IconBook0");
        Play.WaitLevel("scene_Newbie_main", 1);
        GameObject page = Play.TurningPage(15);
        // ExtData begins with the first page's mark followed by a comma, so a hole whose index
        // plus "," is not that prefix is a wrong one; with ExtData "2,1,...", index 3 gives "3,"
        // and qualifies.
        Play.WalkToLanding(Play.Holes(page).First(h => !Book.GetLevelExtData(0).ExtData.StartsWith(commonutil.GetIndexFromHoleName(h.name.Replace("(Clone)", "")) + ",")));
        Play.Until(() => page.transform.eulerAngles.z <= 182, 8);
        Play.Do("wait 0.1");
        Assert.True(Play.Drawn("TRError_"));
        // A wrong mark only shows TRError_, but the next page landed on the spine is a miss and
        // ends the level at once with two pages counted.
        Play.TurningPage(10);
        Play.WalkToSpine();
        Play.WaitLevel("scene_end_level", 14);
        Assert.False(Book.GetLevelExtData(0).Passed);
        Assert.Equal(2, DataManager.PlayerData_.PageCount);
        Assert.True(Play.Count("[sound] FailLevel") >= 1);
    }

    [Fact]
    public void ZhanguoLevelEndingUnderItsGoldTargetFails()
    {
        Play.Start();
        OpenBook("Books1");
        Play.Do("click IconBook1");
        Play.WaitLevel("scene_zhanguo_main", 1);
        Play.Do("wait 0.5");
        // The drawn target of 5 gold matches Zhanguo big level 0's first-star threshold, which
        // LevelTablesTests also finds in its ExtData.
        Assert.True(Play.Drawn("GoldNum_5"));
        for (int i = 0; i < 4; i++)
        {
            GameObject page = Play.TurningPage(15);
            // Orders the page's holes by collider width and stands in the widest one, for four
            // pages in a row.
            Play.WalkToLanding(Play.Holes(page).OrderBy(h => h.GetComponent<BoxCollider>().size.x).Last());
            Play.Until(() => page.transform.eulerAngles.z <= 182, 8);
        }
        Play.WaitLevel("scene_end_level", 12);
        // Ending with less than the 5 gold target fails the level and hides the Next button.
        Assert.True(DataManager.PlayerData_.Gold < 5);
        Assert.Equal(4, DataManager.PlayerData_.PageCount);
        Assert.False(Book.GetLevelExtData(0).PassedThisTime);
        Assert.False(Play.Drawn("NextLevelBtn_"));
    }

    [Fact]
    public void AFailedReplayOfAPassedLevelKeepsItsBestScore()
    {
        Play.Start();
        OpenBook("Books1");
        LevelDataExt ext = Book.GetLevelExtData(0);
        ext.Passed = true;
        ext.BestScore = 1;
        Play.Do("click IconBook1");
        Play.WaitLevel("scene_zhanguo_main", 1);
        Play.TurningPage(15);
        // Gold 9 reaches three stars on Zhanguo big level 0, yet a miss at the spine still fails;
        // Score must be 0 while BestScore stays 1.
        DataManager.PlayerData_.Gold = 9;
        Play.WalkToSpine();
        Play.WaitLevel("scene_end_level", 12);
        Assert.False(ext.PassedThisTime);
        Assert.Equal(new[] { 0, 1 }, new[] { ext.Score, ext.BestScore });
    }

    [Fact]
    public void LevelResultShowsStarsAndGoesToTheNextLevel()
    {
        Play.Start();
        OpenBook("Books0");
        LevelDataExt ext = Book.GetLevelExtData(0);
        // Progress is set directly and the result scene loaded without playing: Score 2 plus
        // BestScore 3 must draw five Starts_0 textures, and BestGold 7 draws Golds_7.
        ext.PassedThisTime = ext.Passed = true;
        ext.Score = 2;
        ext.BestScore = 3;
        ext.BestGold = 7;
        Host.LoadLevel("scene_end_level");
        Play.Do("wait 0.1");
        Assert.Equal(2 + 3, Host.Drawn.Count(i => i.Texture == "Starts_0"));
        Assert.True(Play.Drawn("Golds_7"));
        // Next advances the current big level to 1 and loads the Newbie level; a reloaded result
        // screen's book button returns to the book list.
        Play.Do("click NextLevelBtn_");
        Assert.Equal(1, Book.CurrentLevelExt);
        Play.WaitLevel("scene_Newbie_main", 1);
        Host.LoadLevel("scene_end_level");
        Play.Do("wait 0.1", "click SelectBookBtn_");
        Play.WaitLevel("scene_selectbook", 1);
    }

    [Fact]
    public void ProgressSurvivesEscapeAndAFreshStart()
    {
        string dir = Play.Start();
        OpenBook("Books0");
        // SaveData is never called here, so the back-out-and-Escape path is expected to store the
        // passed level and the 345 total gold.
        Book.GetLevelExtData(0).Passed = true;
        DataManager.PlayerData_.TotalGold = 345;
        Play.Do("click BtnBack");
        Play.WaitLevel("scene_selectbook", 1);
        Play.Do("wait 0.1", "click BtnBack");
        Play.WaitLevel("scene_select", 1);
        Play.Do("key Escape");
        Assert.True(Host.HasQuit);
        // Restarts on the same data folder; the reloaded level list must again show two openable
        // icons.
        Play.Restart(dir);
        Assert.Equal(345, DataManager.PlayerData_.TotalGold);
        OpenBook("Books0");
        Assert.True(Book.GetLevelExtData(0).Passed);
        Assert.Equal(2, Host.Drawn.Count(i => i.Texture == "IconBook0"));
    }

    [Fact]
    public void LevelSelectDrawsTheAdCountsShowsAndOpensItsUrl()
    {
        string dir = Play.Start();
        // Writes an ad folder holding config.xml with one Ad entry and the image file it names.
        Directory.CreateDirectory(AdHelper.AdFolder);
        File.WriteAllText(Path.Combine(AdHelper.AdFolder, "config.xml"), "<FanShuDaZhan Internal=\"3\"><Ad Name=\"ad0.png\" Tag=\"1\" Url=\"http://stats.example/ad0\"/></FanShuDaZhan>");
        File.WriteAllText(Path.Combine(AdHelper.AdFolder, "ad0.png"), "png");
        // With the network set unreachable, the ad must still be drawn from the files in
        // AdHelper.AdFolder once the level list opens.
        Host.SetReachability(NetworkReachability.NotReachable);
        Host.LoadLevel("scene_select");
        OpenBook("Books0");
        Assert.True(Play.Drawn("ad0.png"));
        Play.Do("click ad0.png");
        // A click must log the entry's Url once and store a click count of 1 under the image name
        // plus ":click"; after 7 s the ":show" counter must be at least 1.
        Assert.Equal(1, Play.Count("[url] http://stats.example/ad0"));
        Assert.Equal(1, PlayerPrefs.GetInt("ad0.png:click"));
        Play.Do("wait 7");
        Assert.True(PlayerPrefs.GetInt("ad0.png:show") >= 1);
    }
}
