using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world and DataManager is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a known state: an empty world on a new data folder, the game's statics as at a fresh start.</summary>
public static class TestWorld
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Host.Reset(dir);
        Restart(dir);
        return dir;
    }

    /// <summary>What a new start of the program sees: the saved files stay, memory is new.</summary>
    public static void Restart(string dir)
    {
        Host.Reset(dir);
        DataManager.GlobalData_ = new GlobalData();
        DataManager.PlayerData_ = new PlayerData();
        DataManager.LevelDataManager_ = new LevelDataManager();
        DataManager.AchieveData_ = new AchivementDataRule();
        DataManager.Game_Guid = string.Empty;
        AdHelper.AdFolder = Path.Combine(dir, "AdHelper");
    }
}
