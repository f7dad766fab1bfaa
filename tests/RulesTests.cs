/*
 * Checks commonutil's sound and vibration gating, player spawning, hole-name lookup and delayed
 * level loading, then checks that DataManager's saved values come back after a restart. Each test
 * first calls TestWorld.Fresh, which gives an empty engine world and new DataManager statics on a
 * new temp folder. Results are read back from Host's recorded lines, its live objects and the
 * loaded level name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>commonutil's helpers and DataManager's saved values.</summary>
public class RulesTests
{
    /// <summary>
    /// Empty component that exists only so the LoadLevelDelay coroutine has a MonoBehaviour to run
    /// on.
    /// </summary>
    class Runner : MonoBehaviour { }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void SoundAndVibrationFollowTheSettings(bool sound, bool vibrate)
    {
        TestWorld.Fresh();
        // The GameObject is named X because the sound line is expected to carry the source's
        // object name, "[sound] X".
        AudioSource audio = new GameObject("X").AddComponent<AudioSource>();
        DataManager.GlobalData_.CanPlaySound = sound;
        DataManager.GlobalData_.CanVibrate = vibrate;

        commonutil.PlaySound(audio);
        commonutil.PlayVibrate();

        // Each data row turns exactly one setting on, so this shows that each flag gates only its
        // own output.
        Assert.Equal(sound, Host.Lines.Contains("[sound] X"));
        Assert.Equal(vibrate, Host.Lines.Contains("[vibrate]"));
    }

    /// <summary>
    /// Counts objects named Player, not the prefab's own name P13, so these asserts expect the
    /// spawned instance to be named Player.
    /// </summary>
    static int Players() { return Host.Objects.Count(go => go.name == "Player"); }

    [Fact]
    public void GeneratePlayerMakesOnePlayerFromItsResource()
    {
        TestWorld.Fresh();
        Host.RegisterResource("Players/Player1_3", Host.Prefab(() => new GameObject("P13")));

        commonutil.GeneratePlayer(1, 3);
        Assert.Equal(1, Players());

        // A second call must still leave exactly one Player, so a repeat spawn may not add a
        // duplicate.
        commonutil.GeneratePlayer(1, 3);
        Assert.Equal(1, Players());
    }

    [Fact]
    public void GeneratePlayerWearsTheChosenCloth()
    {
        TestWorld.Fresh();
        Host.RegisterResource("Players/Player2_3", Host.Prefab(() => new GameObject("P23")));
        // Only Players/Player2_3 is registered, so the one-argument call must take the cloth
        // number 3 from PlayerData.ClothIndex.
        DataManager.PlayerData_.ClothIndex = 3;

        commonutil.GeneratePlayer(2);

        Assert.Equal(1, Players());
    }

    [Theory]
    [InlineData("TR_1x1_star", 0)]
    [InlineData("TR_2x2_moon", 1)]
    [InlineData("TR_3x3_mouth", 7)]
    [InlineData("TR_1x1_rock", -1)]
    public void HoleNameGivesItsMark(string name, int mark)
    {
        TestWorld.Fresh();
        Assert.Equal(mark, commonutil.GetIndexFromHoleName(name));
    }

    [Fact]
    public void LoadLevelDelayLoadsAfterTheSeconds()
    {
        TestWorld.Fresh();
        Host.RegisterLevel("First", () => { });
        Host.RegisterLevel("Second", () => { });
        Host.LoadLevel("First");
        new GameObject("runner").AddComponent<Runner>().StartCoroutine(commonutil.LoadLevelDelay("Second", 0.5f));

        // 0.4 s is short of the 0.5 s delay, so the level is still First; after 0.2 s more (0.6 s
        // in all) it must be Second.
        Host.Run(0.4f);
        Assert.Equal("First", Application.loadedLevelName);
        Host.Run(0.2f);
        Assert.Equal("Second", Application.loadedLevelName);
    }

    [Fact]
    public void SavedPlayerValuesSurviveARestart()
    {
        string dir = TestWorld.Fresh();
        PlayerData p = DataManager.PlayerData_;
        // Each field gets a different value, so a field saved or loaded into the wrong slot shows
        // up as a mismatch.
        p.TotalGold = 120; p.BestGold = 33; p.ChallengeBest = 41; p.ClothIndex = 2;
        p.ClothList = "0:2:"; p.InfiniteCount = 7; p.ChallangeCount = 4;
        DataManager.AchieveData_.AchievementList = ":1:5:";
        DataManager.Game_Guid = "guid-1";
        DataManager.SaveData();

        // Restart keeps the files in dir but replaces every in-memory object, so the values can
        // only come back through LoadData reading what SaveData wrote.
        TestWorld.Restart(dir);
        DataManager.LoadData();

        p = DataManager.PlayerData_;
        Assert.Equal(new object[] { 120, 33, 41, 2, "0:2:", 7, 4, ":1:5:", "guid-1" },
            new object[] { p.TotalGold, p.BestGold, p.ChallengeBest, p.ClothIndex, p.ClothList, p.InfiniteCount,
                p.ChallangeCount, DataManager.AchieveData_.AchievementList, DataManager.Game_Guid });
    }

    [Fact]
    public void FirstStartMakesAGuidAndKeepsTheStartingCloth()
    {
        TestWorld.Fresh();
        // With nothing saved, LoadData must make a non-empty guid and leave ClothList at its
        // starting value "0:".
        DataManager.LoadData();
        Assert.False(string.IsNullOrEmpty(DataManager.Game_Guid));
        Assert.Equal("0:", DataManager.PlayerData_.ClothList);
    }
}
