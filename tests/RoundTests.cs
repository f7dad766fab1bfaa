/*
 * Plays the menu and the Endless (Infinite) and Challenge rounds through Play's commands, then
 * checks DataManager's player and global state, Host's drawn textures and its sound, vibration and
 * error records. Rounds start with Play.Mode or a tap on a menu icon. A hit is made with
 * WalkToLanding on a hole of the turning page, a miss with WalkToSpine. Several tests overwrite
 * Life, Gold, TotalGold or PageCount mid-round, so the next event's effect shows as an exact
 * number.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mode menu, the main menu buttons, Endless and Challenge rounds, pause, the round result.</summary>
public class RoundTests
{
    [Theory]
    [InlineData("Heart", "scene_main", GAMEMODE.Infinite)]
    [InlineData("Watch", "scene_main", GAMEMODE.Challange)]
    [InlineData("Star", "scene_selectbook", GAMEMODE.Levels)]
    public void WalkingIntoAnIconFadesTurnsThePageAndLoadsItsMode(string icon, string level, GAMEMODE mode)
    {
        Play.Start();
        Play.Do("tap " + icon, "wait 2");
        // Two seconds after the tap the camera fade must be visible; the mode's level then loads
        // within 15 s.
        Assert.Contains(Host.Drawn, i => i.Texture == "CameraFade" && i.Alpha > 0);
        Play.WaitLevel(level, 15);
        Assert.Equal(mode, DataManager.LevelDataManager_.GameMode);
        // Only Endless increments InfiniteCount and only Challenge increments ChallangeCount; the
        // book mode leaves both at 0.
        Assert.Equal(mode == GAMEMODE.Infinite ? 1 : 0, DataManager.PlayerData_.InfiniteCount);
        Assert.Equal(mode == GAMEMODE.Challange ? 1 : 0, DataManager.PlayerData_.ChallangeCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InTheEditorTheMenuPlayerWalksToAMouseClick()
    {
        Play.Start(RuntimePlatform.WindowsEditor);
        Vector3 before = GameObject.Find("Player").transform.position;
        // Under the editor platform a mouse click at 300,240 must move the menu Player left by
        // more than 0.2 within two seconds.
        Play.Do("click 300 240", "wait 2");
        Vector3 after = GameObject.Find("Player").transform.position;
        Assert.True(after.x < before.x - 0.2f);
    }

    [Fact]
    public void MenuShowsTotalGoldInSevenDigitsAndButtonsLoadTheirLevelAfterHalfASecond()
    {
        Play.Start();
        DataManager.PlayerData_.TotalGold = 1234;
        // One frame redraws the counter; each digit is the texture name after its eight-letter
        // "GoldNums" prefix, so 1234 reads "0001234".
        Host.Frame();
        string digits = string.Concat(Host.Drawn.Where(i => i.Texture.StartsWith("GoldNums")).Select(i => i.Texture.Substring(8)));
        Assert.Equal("0001234", digits);
        // At 0.4 s the button has played its click but the menu is still loaded; the achievement
        // scene must arrive within a further 0.2 s.
        Play.Do("click AwardButton", "wait 0.4");
        Assert.Equal("scene_select", Application.loadedLevelName);
        Assert.Equal(1, Play.Count("[sound] BtnClick"));
        Play.WaitLevel("scene_achievement", 0.2f);
    }

    [Theory]
    [InlineData("Heart", GAMEMODE.Infinite)]
    [InlineData("Watch", GAMEMODE.Challange)]
    public void AHitSpawnsCoinsAndWalkingIntoOneAddsGoldItsBestAndInEndlessALifeAt100(string icon, GAMEMODE mode)
    {
        Play.Start();
        Play.Mode(icon, "scene_main");
        GameObject page = Play.TurningPage(10);
        Play.WalkToLanding(Play.Holes(page)[0]);
        // Hitting the first hole must spawn a coin or jade within 8 s; the next half second passes
        // before it is tapped.
        Assert.True(Play.Until(() => Host.Objects.Any(o => o.name.StartsWith("Coin") || o.name.StartsWith("Jade")), 8));
        Play.Do("wait 0.5");
        GameObject coin = Host.Objects.First(o => o.name.StartsWith("Coin") || o.name.StartsWith("Jade"));
        int value = coin.GetComponent<CoinAction>().GoldAdd;
        DataManager.PlayerData_.Life = 2;
        // Starting at 99 means a GoldAdd of 1 or more crosses 100, which in Endless raises Life
        // from 2 to 3 and spawns Life_Add1.
        DataManager.PlayerData_.Gold = DataManager.PlayerData_.TotalGold = 99;
        Play.Do("tap " + coin.name);
        Assert.True(Play.Until(() => DataManager.PlayerData_.Gold == 99 + value, 3));
        bool endless = mode == GAMEMODE.Infinite;
        Assert.Equal(99 + value, DataManager.PlayerData_.TotalGold);
        // Endless updates BestGold and Challenge updates ChallengeBest, each leaving the other at
        // 0.
        Assert.Equal(endless ? 99 + value : 0, DataManager.PlayerData_.BestGold);
        Assert.Equal(endless ? 0 : 99 + value, DataManager.PlayerData_.ChallengeBest);
        Assert.Equal(endless ? 3 : 2, DataManager.PlayerData_.Life);
        Assert.Equal(endless, Host.Objects.Any(o => o.name.StartsWith("Life_Add1")));
        Assert.Equal(1, Play.Count("[sound] EatGold"));
    }

    [Fact]
    public void EndlessShowsTheLevelTipWhenItsNextLevelBegins()
    {
        Play.Start();
        Play.Mode("Heart", "scene_main");
        // No move is made; within 45 s the level tip must appear with five pages counted, the
        // Player's MOVE_SPEED at 0.6 and all three lives.
        Assert.True(Play.Until(() => Host.Objects.Any(o => o.name == "Tip_LevelUp(Clone)"), 45));
        Assert.Equal(5, DataManager.PlayerData_.PageCount);
        Assert.Equal(0.6f, GameObject.Find("Player").GetComponent<PlayerAction>().MOVE_SPEED);
        Assert.Equal(3, DataManager.PlayerData_.Life);
    }

    [Fact]
    public void EndlessMissesCostLivesWithRebirthAndTheLastEndsTheRound()
    {
        string dir = Play.Start();
        Play.Mode("Heart", "scene_main");
        Play.TurningPage(10);
        Play.WalkToSpine();
        // The first miss takes Life from 3 to 2, sets the dead state and vibrates once; the relive
        // effect is visible 2.5 s later and hidden one second after that.
        Assert.True(Play.Until(() => DataManager.PlayerData_.Life == 2, 8));
        Assert.Equal(GameState.GameState_Dead, DataManager.GlobalData_.TheGameState);
        Assert.Equal(1, Play.Count("[vibrate]"));
        Play.Do("wait 2.5");
        Assert.True(GameObject.Find("Player").transform.FindChild("BornEffect/relive").renderer.enabled);
        Play.Do("wait 1");
        Assert.False(GameObject.Find("Player").transform.FindChild("BornEffect/relive").renderer.enabled);
        // Two more misses take Life to 1 and then 0, after which the result scene must load within
        // 4 s and the saved PlayerPrefs file must contain TotalGold.
        for (int life = 1; life >= 0; life--)
        {
            Play.TurningPage(10);
            Play.WalkToSpine();
            Assert.True(Play.Until(() => DataManager.PlayerData_.Life == life, 8));
        }
        Play.WaitLevel("scene_end", 4);
        Assert.Contains("TotalGold", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "PlayerPrefs.txt")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EndlessGoesOnWithItsLastLevelWhenItsPagesRunOut()
    {
        Play.Start();
        Play.Mode("Heart", "scene_main");
        LevelData_Interface levels = DataManager.LevelDataManager_.LevelManager;
        // Shrinks the table to one level of one page; two misses in a row must each count a page
        // with no errors, so the round keeps drawing pages from its last level.
        levels.LevelCount = 1;
        levels.GetLevelData(0).PageCount = 1;
        for (int page = 1; page <= 2; page++)
        {
            Play.TurningPage(10);
            Play.WalkToSpine();
            Assert.True(Play.Until(() => DataManager.PlayerData_.PageCount == page, 12));
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OverlappingPopUpsEachRemoveTheirOwn()
    {
        Play.Start();
        Play.Mode("Heart", "scene_main");
        SpecialEffect effects = GameObject.Find("SpecialEffect").GetComponent<SpecialEffect>();
        // The second list, one second after the first, has two more entries; 2.5 s later only
        // Effect_Common3 may remain, and two seconds after that none.
        effects.CheckEffect("star:moon:star:moon:star:");
        Play.Do("wait 1");
        effects.CheckEffect("star:moon:star:moon:star:star:star:");
        Play.Do("wait 2.5");
        Assert.Equal(new[] { "Effect_Common3(Clone)" }, Host.Objects.Where(o => o.name.StartsWith("Effect_")).Select(o => o.name).ToArray());
        Play.Do("wait 2");
        Assert.DoesNotContain(Host.Objects, o => o.name.StartsWith("Effect_"));
    }

    [Fact]
    public void ChallengeCountsDownAMissCostsTenGoldAndThreeSecondsAndZeroEndsTheRound()
    {
        Play.Start();
        Play.Mode("Watch", "scene_main");
        Play.Do("wait 8");
        // After 8 s the clock must show TimeNum_5.
        Assert.True(Play.Drawn("TimeNum_5"));
        DataManager.PlayerData_.Gold = 25;
        DataManager.PlayerData_.TotalGold = 25;
        Play.WalkToSpine();
        int time = DataManager.PlayerData_.ChallengeTime;
        // A miss costs 10 gold (25 to 15) from both Gold and TotalGold, keeps all three lives,
        // takes at least 3 s off the clock and plays Scream once.
        Assert.True(Play.Until(() => DataManager.PlayerData_.Gold == 15, 8));
        Assert.Equal(3, DataManager.PlayerData_.Life);
        Assert.Equal(15, DataManager.PlayerData_.TotalGold);
        Assert.True(DataManager.PlayerData_.ChallengeTime <= time - 3);
        Assert.Equal(1, Play.Count("[sound] Scream"));
        // The clock then runs out within 60 s, rolling at least five times and playing Time_Out
        // once.
        Play.WaitLevel("scene_end", 60);
        Assert.True(Play.Count("[sound] Time_Roll") >= 5);
        Assert.Equal(1, Play.Count("[sound] Time_Out"));
    }

    [Fact]
    public void PauseStopsThePageResumeGoesOnRestartStartsOverAndQuitSaves()
    {
        Play.Start();
        Play.Mode("Heart", "scene_main");
        GameObject page = Play.TurningPage(10);
        Play.Do("click PauseButton_");
        float z = page.transform.eulerAngles.z;
        Play.Do("wait 1");
        // While paused the page's angle must not change over one second, and ResumeButton_ is
        // drawn inside a window.
        Assert.Equal(z, page.transform.eulerAngles.z);
        Assert.True(Host.Drawn.Any(i => i.Texture == "ResumeButton_" && i.InWindow));
        Play.Do("click ResumeButton_", "wait 0.5");
        Assert.NotEqual(z, page.transform.eulerAngles.z);
        DataManager.PlayerData_.Life = 1;
        DataManager.PlayerData_.Gold = 7;
        DataManager.PlayerData_.PageCount = 4;
        // The "pause" command must also set the paused state; Restart then restores three lives,
        // zero gold and pages, lays the page back to angle 0 and plays Reset once.
        Play.Do("pause");
        Assert.Equal(GameState.GameState_Paused, DataManager.GlobalData_.TheGameState);
        Play.Do("wait 0.1", "click RestartButton_");
        Assert.Equal(3, DataManager.PlayerData_.Life);
        Assert.Equal(0, DataManager.PlayerData_.Gold);
        Assert.Equal(0, DataManager.PlayerData_.PageCount);
        Assert.Equal(0f, page.transform.eulerAngles.z);
        Assert.Equal(1, Play.Count("[sound] Reset"));
        Play.Do("click PauseButton_", "click QuitButton_");
        Play.WaitLevel("scene_select", 1);
    }

    [Fact]
    public void APauseBetweenTwoPagesHoldsUntilResumeAndTheChallengeClockThenRunsOut()
    {
        Play.Start();
        Play.Mode("Watch", "scene_main");
        // Waits for the first Page_End, so the pause falls between two page turns.
        Assert.True(Play.Until(() => Play.Count("[sound] Page_End") == 1, 20));
        Play.Do("click PauseButton_");
        int time = DataManager.PlayerData_.ChallengeTime;
        Play.Do("wait 2");
        // Reads the z angle of every object with a PageTurn, for comparing snapshots.
        System.Func<float[]> Angles = () => Host.Objects.Where(o => o.GetComponent<PageTurn>() != null).Select(o => o.transform.eulerAngles.z).ToArray();
        float[] angles = Angles();
        Play.Do("wait 1");
        Assert.True(Play.Drawn("ResumeButton_"));
        // A second later the angles, the Page_End count and ChallengeTime must all be unchanged;
        // after Resume the pages move and the round ends within 75 s.
        Assert.Equal(angles, Angles());
        Assert.Equal(1, Play.Count("[sound] Page_End"));
        Assert.Equal(time, DataManager.PlayerData_.ChallengeTime);
        Play.Do("click ResumeButton_", "wait 0.5");
        Assert.NotEqual(angles, Angles());
        Play.WaitLevel("scene_end", 75);
    }

    [Theory]
    [InlineData(0, 26, "Pics_0")]
    [InlineData(40, 24, "Pics_1")]
    public void RoundResultShowsGoldAndRecordsANewAchievement(int gold, int achievement, string photo)
    {
        string dir = Play.Start();
        // Sets the round's end values directly and loads the result scene: 0 gold must record
        // achievement 26 and 40 gold achievement 24, each playing Achievement once.
        DataManager.LevelDataManager_.GameMode = GAMEMODE.Infinite;
        DataManager.PlayerData_.Gold = gold;
        DataManager.PlayerData_.BestGold = 100;
        DataManager.PlayerData_.PageCount = 12;
        Host.LoadLevel("scene_end");
        Play.Do("wait 0.5");
        Assert.True(Play.Drawn("AchievementList_" + achievement));
        Assert.True(DataManager.AchieveData_.IsOldAchievement(achievement));
        Assert.Equal(1, Play.Count("[sound] Achievement"));
        // "%3A" is the URL-encoded colon, so the saved list must contain the achievement as
        // ":id:".
        Assert.Contains("%3A" + achievement + "%3A", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "PlayerPrefs.txt")));
        string stars = Host.Drawn.First(i => i.Texture.StartsWith("AchieveStar_")).Texture;
        Play.Do("wait 0.5");
        // The star texture must change within half a second.
        Assert.NotEqual(stars, Host.Drawn.First(i => i.Texture.StartsWith("AchieveStar_")).Texture);
        // Reloading the same result finds the achievement already recorded, so the photo is drawn
        // and Normal plays instead; RestartBtn_ returns to the round.
        Host.LoadLevel("scene_end");
        Play.Do("wait 0.1");
        Assert.True(Play.Drawn(photo));
        Assert.Equal(1, Play.Count("[sound] Normal"));
        Play.Do("click RestartBtn_");
        Play.WaitLevel("scene_main", 1);
    }

    [Fact]
    public void BornFireStepsThroughItsSheetAndReliveScrolls()
    {
        Play.Start();
        Play.Mode("Heart", "scene_main");
        Play.Do("wait 1.3");
        Transform effect = GameObject.Find("Player").transform.FindChild("BornEffect");
        Material fire = effect.FindChild("fire").renderer.material;
        // The fire sheet steps at ten frames a second through four frames: at Time.time 1.3 the
        // frame is 13 mod 4 = 1, giving y offset 0.75 - 0.25 = 0.5 with a quarter-height scale.
        int frame = (int)(Time.time * 10) % 4;
        Assert.True(fire.mainTextureOffset == new Vector2(0, 0.75f - frame * 0.25f));
        Assert.True(fire.mainTextureScale == new Vector2(1, 0.25f));
        // The relive texture scrolls with Time.time on both axes.
        Assert.True(effect.FindChild("relive").renderer.material.mainTextureOffset == new Vector2(Time.time, Time.time));
    }
}
