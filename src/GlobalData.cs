/*
 * Holds game-wide settings. Tuning values are set once in the constructor and exposed read-only,
 * while game state, vibration, sound and version string can be changed.
 */
using System;
using UnityEngine;


public class GlobalData
{
    private float GameBeginTime_;
    private float GameEndChangedTime_;
    private int GoldInitCount_;
    private int PlayerMaxLife_;
    private int LevelInit_;
    private int SceneModelNum_;
    private int ChallengeTime_;
    private GameState TheGameState_;

    private bool CanVibrate_;
    private bool CanPlaySound_;

    private string Version_;

    /// <summary>
    /// The tuning fields have no setters, so the values assigned here are the only ones those
    /// properties can return.
    /// </summary>
    public GlobalData()
    {
        GameBeginTime_ = 2f;
        GameEndChangedTime_ = 2f;
        GoldInitCount_ = 0;
        PlayerMaxLife_ = 3;
        LevelInit_ = 0;
        SceneModelNum_ = 0;
        // Exposed as ChallengeInitTime rather than under its field name.
        ChallengeTime_ = 60;
        CanVibrate_ = true;
        CanPlaySound_ = true;
        // These assignments go through the public setters, which store directly into the backing
        // fields.
        TheGameState = GameState.GameState_Playing;
        
        // StatHttp and AdHelper put this value into their stat URLs, so changing it changes what
        // every report carries.
        Version = "cn_android_1.0.0";
    }

    public float GameBeginTime { get { return GameBeginTime_; } }
    public float GameEndChangedTime { get { return GameEndChangedTime_; } }
    public int GoldInitCount { get { return GoldInitCount_; } }
    public int PlayerMaxLife { get { return PlayerMaxLife_; } }
    public int LevelInit { get { return LevelInit_; } }
    public int SceneModelNum { get { return SceneModelNum_; } }
    public int ChallengeInitTime { get { return ChallengeTime_; } }
    public GameState TheGameState { get { return TheGameState_; } set { TheGameState_ = value; } }

    public bool CanVibrate { get { return CanVibrate_; } set { CanVibrate_ = value; } }
    public bool CanPlaySound { get { return CanPlaySound_; } set { CanPlaySound_ = value; } }
        
    public string Version { get { return Version_; } set { Version_ = value; } }

}
