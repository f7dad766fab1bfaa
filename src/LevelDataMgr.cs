/*
 * Holds per-level progress and chooses the level table for the current game mode. LevelDataExt
 * packs score, best score, best gold, start and end level, extra text and the passed flag into one
 * colon-separated string and reads it back. LevelDataManager builds a new LevelData_Interface
 * subclass each time GameMode is assigned.
 */
using UnityEngine;

public class LevelDataExt
{
	int		nScore_;
	int		nScoreBest_;
	int		nGoldBest_;
	int		nStart_;
	int		nEnd_;
	string  sExtData_;
	bool bPass_;
	public LevelDataExt() {
		nScore_ = 0;
		nScoreBest_ = 0;
		nStart_ = 0;
		nEnd_   = 0;
		bPass_ = false;
		nGoldBest_ = 0;
		bPassThisTime_ = false;
	}
	public int Score {
		get { return nScore_; }
		set { nScore_ = value; }
	}
	public int BestScore
	{
		get { return nScoreBest_; }
		set { nScoreBest_ = value; }
	}
	public int BestGold {
		get { return nGoldBest_; }
		set { nGoldBest_ = value; }
	}
	public int StartLevel
	{
		get { return nStart_; }
		set { nStart_ = value; }
	}
	public int EndLevel
	{
		get { return nEnd_; }
		set { nEnd_ = value; }
	}
	public string ExtData
	{
		get { return sExtData_; }
		set { sExtData_ = value; }
	}

	public bool Passed{
		get { return bPass_; }
		set { bPass_ = value; }
	}

	bool bPassThisTime_ ;
	public bool PassedThisTime{
		get{return bPassThisTime_;}
		set{bPassThisTime_ = value;}
	}
	/// <summary>
	/// Fields go out in the order SetStrValue reads them. For example, score 120, best 300, gold 5,
	/// start 0, end 3, ExtData "x" and passed give "120:300:5:0:3:x:1". PassedThisTime is not
	/// written.
	/// </summary>
	public string GetStrValue()
	{
		return  nScore_.ToString() + ":" +nScoreBest_.ToString() + ":"+ nGoldBest_.ToString()+":"+
                nStart_.ToString() + ":" + nEnd_.ToString() + ":" + sExtData_ + ":"+ (bPass_ ? "1" : "0");
	}
	public void SetStrValue(string sValue)
	{
		string [] arrItems= sValue.Split(':');
		// Input that does not split into exactly seven items leaves every field unchanged.
		if( arrItems.Length!=7) return;
		nScore_ = int.Parse(arrItems[0]);
		nScoreBest_ = int.Parse(arrItems[1]);
		nGoldBest_ = int.Parse(arrItems[2]);
		nStart_ = int.Parse(arrItems[3]);
		nEnd_ = int.Parse(arrItems[4]);
		sExtData_ = arrItems[5];
		// Only "0" reads as not passed; any other text counts as passed.
		bPass_ = (arrItems[6] =="0" ? false : true);
	}
}

public class LevelDataManager 
{
	private GAMEMODE GameMode_;
	private LevelData_Interface LevelManager_;

	public LevelDataManager()
	{
		GameMode = GAMEMODE.None;
	}
	public GAMEMODE GameMode
	{
		get{return GameMode_;}
		set{
			GameMode_ = value;
			SetGameMode(GameMode_);
		}
	}
	public LevelData_Interface LevelManager
	{
		get{return LevelManager_;}
		set{LevelManager_=value;}
	}
	private void SetGameMode(GAMEMODE mode)
	{
		// The manager is cleared first, so None or any unlisted mode leaves LevelManager null.
		// Assigning any mode, even the current one, replaces the table, and only the Zhanguo and
		// Newbie tables also call LoadData.
		LevelManager_ = null;
		if(mode == GAMEMODE.Infinite) LevelManager_ = new LevelData_Infinite(); else 
		if(mode == GAMEMODE.Challange) LevelManager_ = new LevelData_Challenge(); else
		if(mode == GAMEMODE.Level_Zhanguo) {
			LevelManager_ = new LevelData_Zhanguo();
			LevelManager_.LoadData();
		}
		else
		if (mode == GAMEMODE.Level_Newbie) {
			LevelManager_ = new LevelData_Newbie();
			LevelManager_.LoadData();
		}
	}

}
