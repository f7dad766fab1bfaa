/*
 * Supplies the fixed ten-level table that LevelDataManager builds for GAMEMODE.Challange. The
 * constructor sets LevelCount, allocates one LevelData per slot and only then fills them through
 * InitLevelData, so the table is complete once the object exists. GetLevelData then hands out
 * those shared entries by index.
 */
using UnityEngine;

public class LevelData_Challenge :  LevelData_Interface
{
	public LevelData_Challenge()
	{
		// InitLevelData writes indexes 0 through 9, so LevelCount must be at least 10 and must be
		// set before the array is sized from it.
		LevelCount = 10;
		arrLevelData_ = new LevelData[LevelCount];
		// Each slot needs an object before InitLevelData assigns its properties; otherwise the
		// first assignment throws NullReferenceException.
		for(int i =0 ; i<LevelCount; ++i)
			arrLevelData_[i] = new LevelData();
		InitLevelData();
	}
	public override LevelData GetLevelData (int index)
	{
		// Out-of-range indexes return null instead of throwing. With ten levels, GetLevelData(9)
		// gives the last entry, and GetLevelData(10) or GetLevelData(-1) gives null, so callers
		// must check.
		if(index<0 || index >= LevelCount) return null;
		return arrLevelData_[index];
	}
	protected override void InitLevelData ()
	{
		// Difficulty rises with the index: UpSpeed climbs from 22 to 75, DownSpeed from 300 to 400
		// and PlayerSpeed from 0.5 to 1. NextPageTime stays 1 and CanBeDead is false on every
		// level.
		arrLevelData_[0].LevelNum = 0;
		arrLevelData_[0].PageType = PAGETYPE.BIG1_MID1_SMALL1;
		arrLevelData_[0].UpSpeed = 22;
		arrLevelData_[0].DownSpeed = 300;
		arrLevelData_[0].NextPageTime = 1f;
		arrLevelData_[0].PlayerSpeed = 0.5f;
        arrLevelData_[0].ShowTipType = LevelTipType.SPEED_UP;
		// Level 0 alone has one page and the BIG1_MID1_SMALL1 layout. Levels 1 to 8 have two pages
		// each, except level 4, which has three.
		arrLevelData_[0].PageCount = 1;
		arrLevelData_[0].CanBeDead = false;

		arrLevelData_[1].LevelNum = 1;
		arrLevelData_[1].PageType = PAGETYPE.MID2_SMALL1;
		arrLevelData_[1].UpSpeed = 22;
		arrLevelData_[1].DownSpeed = 300;
		arrLevelData_[1].NextPageTime = 1f;
		arrLevelData_[1].PlayerSpeed = 0.6f;
        arrLevelData_[1].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[1].PageCount = 2;
		arrLevelData_[1].CanBeDead = false;

		arrLevelData_[2].LevelNum = 2;
		arrLevelData_[2].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[2].UpSpeed = 25;
		arrLevelData_[2].DownSpeed = 300;
		arrLevelData_[2].NextPageTime = 1f;
		arrLevelData_[2].PlayerSpeed = 0.6f;
        arrLevelData_[2].ShowTipType = LevelTipType.SPEED_UP;
		arrLevelData_[2].PageCount = 2;
		arrLevelData_[2].CanBeDead = false;

		arrLevelData_[3].LevelNum = 3;
		arrLevelData_[3].PageType = PAGETYPE.MID2_SMALL1;
		arrLevelData_[3].UpSpeed = 28;
		arrLevelData_[3].DownSpeed = 300;
		arrLevelData_[3].NextPageTime = 1f;
		arrLevelData_[3].PlayerSpeed = 0.6f;
        arrLevelData_[3].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[3].PageCount = 2;
		arrLevelData_[3].CanBeDead = false;

		arrLevelData_[4].LevelNum = 4;
		arrLevelData_[4].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[4].UpSpeed = 30;
		arrLevelData_[4].DownSpeed = 300;
		arrLevelData_[4].NextPageTime = 1f;
		arrLevelData_[4].PlayerSpeed = 0.6f;
        arrLevelData_[4].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[4].PageCount = 3;
		arrLevelData_[4].CanBeDead = false;

		arrLevelData_[5].LevelNum = 5;
		arrLevelData_[5].PageType = PAGETYPE.MID2_SMALL1;
		arrLevelData_[5].UpSpeed = 35;
		arrLevelData_[5].DownSpeed = 350;
		arrLevelData_[5].NextPageTime = 1f;
		arrLevelData_[5].PlayerSpeed = 0.8f;
        arrLevelData_[5].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[5].PageCount = 2;
		arrLevelData_[5].CanBeDead = false;

		arrLevelData_[6].LevelNum = 6;
		arrLevelData_[6].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[6].UpSpeed = 40;
		arrLevelData_[6].DownSpeed = 400;
		arrLevelData_[6].NextPageTime = 1f;
		arrLevelData_[6].PlayerSpeed = 0.8f;
        arrLevelData_[6].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[6].PageCount = 2;
		arrLevelData_[6].CanBeDead = false;

		arrLevelData_[7].LevelNum = 7;
		arrLevelData_[7].PageType = PAGETYPE.MID1_SMALL2;
		arrLevelData_[7].UpSpeed = 45;
		arrLevelData_[7].DownSpeed = 400;
		arrLevelData_[7].NextPageTime = 1f;
		arrLevelData_[7].PlayerSpeed = 0.9f;
        arrLevelData_[7].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[7].PageCount = 2;
		arrLevelData_[7].CanBeDead = false;

		arrLevelData_[8].LevelNum = 8;
		arrLevelData_[8].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[8].UpSpeed = 50;
		arrLevelData_[8].DownSpeed = 400;
		arrLevelData_[8].NextPageTime = 1f;
		arrLevelData_[8].PlayerSpeed = 0.9f;
        arrLevelData_[8].ShowTipType = LevelTipType.LEVEL_UP;
		arrLevelData_[8].PageCount = 2;
		arrLevelData_[8].CanBeDead = false;

		arrLevelData_[9].LevelNum = 9;
		arrLevelData_[9].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[9].UpSpeed = 75;
		arrLevelData_[9].DownSpeed = 400;
		arrLevelData_[9].NextPageTime = 1f;
		arrLevelData_[9].PlayerSpeed = 1f;
        arrLevelData_[9].ShowTipType = LevelTipType.LEVEL_UP;
		// Because GetLevelData stops at index 9, this last entry is the top of the table, and its
		// PageCount is far above the one to three pages of the earlier levels.
		arrLevelData_[9].PageCount = 9999;
		arrLevelData_[9].CanBeDead = false;
	}

}
