/*
 * Holds the settings for one level. Every value has a getter and setter, and each starts from the
 * default given in the constructor until a caller overwrites it.
 */
using UnityEngine;

public class LevelData
{

    private int LevelNum_;
    private Vector2 PlayerPos_;
    private PAGETYPE PageType_;
    private float UpSpeed_;
    private float DownSpeed_;
    private float NextPageTime_;
    private float PlayerSpeed_;
    private LevelTipType ShowTipType_;
    private int PageCount_;
    private bool CanBeDead_;
    private bool IsGoldAutoGen_;

    /// <summary>
    /// Defaults: level 0, player at the origin, five pages, the player can die, and gold generates
    /// automatically.
    /// </summary>
    public LevelData()
    {
        LevelNum_ = 0;
        // Page layout and tip type use the PAGETYPE and LevelTipType enums; the starting values
        // are BIG1_MID1_SMALL1 and NONE.
        PageType_ = PAGETYPE.BIG1_MID1_SMALL1;
        // Upward speed starts at 0.5 and downward speed at 200, so the two speeds use very
        // different scales.
        UpSpeed_ = 0.5f;
        DownSpeed_ = 200f;
        NextPageTime_ = 1f;
        PlayerSpeed_ = 0.2f;
        ShowTipType_ = LevelTipType.NONE;
        PageCount_ = 5;
        PlayerPos_ = Vector2.zero;
        CanBeDead_ = true;
        IsGoldAutoGen_ = true;
    }

    public int LevelNum { get { return LevelNum_; } set { LevelNum_ = value; } }
    public Vector2 PlayerPos { get { return PlayerPos_; } set { PlayerPos_ = value; } }
    public PAGETYPE PageType { get { return PageType_; } set { PageType_ = value; } }
    public float UpSpeed { get { return UpSpeed_; } set { UpSpeed_ = value; } }
    public float DownSpeed { get { return DownSpeed_; } set { DownSpeed_ = value; } }
    public float NextPageTime { get { return NextPageTime_; } set { NextPageTime_ = value; } }
    public float PlayerSpeed { get { return PlayerSpeed_; } set { PlayerSpeed_ = value; } }
    public LevelTipType ShowTipType { get { return ShowTipType_; } set { ShowTipType_ = value; } }
    public int PageCount { get { return PageCount_; } set { PageCount_ = value; } }
    public bool CanBeDead { get { return CanBeDead_; } set { CanBeDead_ = value; } }
    public bool IsGoldAutoGen { get { return IsGoldAutoGen_; } set { IsGoldAutoGen_ = value; } }
    
}
