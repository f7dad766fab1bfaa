/*
 * 数据管理类
 */

using UnityEngine;
using System;

/// <summary>
/// A static holder for the shared game-state objects, persisting them through PrefData under fixed
/// key names.
/// </summary>
public class DataManager
{
    public static GlobalData GlobalData_ = new GlobalData();
    public static PlayerData PlayerData_ = new PlayerData();
    public static LevelDataManager LevelDataManager_ = new LevelDataManager();
    public static AchivementDataRule AchieveData_ = new AchivementDataRule();

    /// <summary>
    /// Written by SaveData. LoadData restores values only when the stored version equals 1000;
    /// otherwise the constructor defaults stay.
    /// </summary>
    public static int DataVersion = 1000;
    public static string Game_Guid = string.Empty;
    

    /// <summary>
    /// After loading, an empty or null GUID is replaced with a new random one, which is written on
    /// the next SaveData.
    /// </summary>
    public static void LoadData()
    {
        int version = PrefData.GetInt("DataVersion");

        if (version == 1000)
        {
            LoadData_1000();
        }

        if (Game_Guid == null || Game_Guid == string.Empty)
        {
            Game_Guid = System.Guid.NewGuid().ToString();
        }

        Debug.Log("-----guid "+Game_Guid );
    }

    public static void SaveData()
    {
        // Null strings are stored as empty, and Flush runs after all values are set.
        PrefData.SetInt("DataVersion", DataVersion);
        PrefData.SetInt("TotalGold", PlayerData_.TotalGold);
        PrefData.SetInt("BestGold", PlayerData_.BestGold);
        PrefData.SetInt("ChallengeBestGold", PlayerData_.ChallengeBest);
        PrefData.SetInt("ClothIndex", PlayerData_.ClothIndex);
        PrefData.SetString("ClothList",PlayerData_.ClothList==null?string.Empty :PlayerData_.ClothList );

        PrefData.SetString("AchievementList", AchieveData_.AchievementList == null ? string.Empty : AchieveData_.AchievementList);
        PrefData.SetString("GUID", Game_Guid);

        PrefData.SetInt("InfiniteCount", PlayerData_.InfiniteCount);
        PrefData.SetInt("ChallangeCount", PlayerData_.ChallangeCount);
        PrefData.Flush();

    }

    /// <summary>
    /// Reads the same keys that SaveData writes, including the "ChallangeCount" spelling; the names
    /// must match on both sides for values to survive a restart.
    /// </summary>
    private static void LoadData_1000()
    {
        
        int totalgold = PrefData.GetInt("TotalGold");
        int bestgold = PrefData.GetInt("BestGold");
        int challgold = PrefData.GetInt("ChallengeBestGold");
        int clothindex = PrefData.GetInt("ClothIndex");
        string clothlist = PrefData.GetString("ClothList");
        string achievementdata = PrefData.GetString("AchievementList");
        Game_Guid = PrefData.GetString("GUID");

        PlayerData_.BestGold = bestgold;
        PlayerData_.TotalGold = totalgold;
        PlayerData_.ChallengeBest = challgold;
        PlayerData_.ClothList = clothlist;
        PlayerData_.ClothIndex = clothindex;
        PlayerData_.InfiniteCount = PrefData.GetInt("InfiniteCount");
        PlayerData_.ChallangeCount = PrefData.GetInt("ChallangeCount");
        AchieveData_.AchievementList = achievementdata;
    }
}
