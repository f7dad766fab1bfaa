using UnityEngine;

/// <summary>
/// Newbie book: three big levels of five one-page stages each, so big level k runs stages 5k to
/// 5k+4. Every page is designed by hand (PageType MANUAL) and holds one hole with the expected mark
/// among decoys; CanBeDead and IsGoldAutoGen keep their default true.
/// </summary>
public class LevelData_Newbie : LevelData_Book {
	/// <summary>
	/// Expected mark of each stage's page (0 star, 1 moon, 2 cloud, 3 thornball, 4 flower, 5 heart,
	/// 6 diamond, 7 mouth); five in a row make one big level's ExtData.
	/// </summary>
	private static readonly int[] arrPageMarks_ = {
		0, 1, 2, 0, 1,
		3, 4, 5, 3, 4,
		6, 7, 5, 6, 7
	};
	/// <summary>
	/// Holes of each stage's page as up to three {row, col, code} triples; code 10+n, 20+n or 30+n is
	/// a 1x1, 2x2 or 3x3 hole of mark n anchored at its top-left cell, and code 0 means no hole.
	/// </summary>
	private static readonly int[,] arrPageHoles_ = {
		{0,0,30,  1,4,11,  0,0,0},
		{1,2,31,  0,0,10,  0,0,0},
		{1,0,22,  1,3,20,  0,0,0},
		{0,3,20,  1,0,32,  0,0,0},
		{2,2,21,  0,0,20,  0,4,12},
		{0,0,23,  2,3,25,  3,0,10},
		{3,3,14,  0,2,33,  2,0,21},
		{1,1,25,  0,4,14,  3,4,13},
		{0,0,13,  1,2,24,  3,0,15},
		{1,0,34,  0,3,25,  3,4,13},
		{2,1,16,  0,3,27,  3,4,15},
		{0,4,17,  2,2,16,  2,0,25},
		{0,1,25,  3,2,17,  2,4,16},
		{3,0,16,  0,2,37,  0,0,15},
		{1,1,17,  1,3,16,  2,3,25}
	};
	/// <summary>
	/// Gold needed for one, two and three stars in each big level.
	/// </summary>
	private static readonly int[,] arrScoreGold_ = {
		{1, 5, 9},
		{2, 6, 10},
		{3, 7, 12}
	};
	private const int PAGES_PER_BIGLEVEL = 5;

	/// <summary>
	/// One stage per page: 3 big levels of 5 pages.
	/// </summary>
	public LevelData_Newbie() : base("NewbieLevels", 15, arrScoreGold_)
	{
	}
	/// <summary>
	/// Every stage is one designed page; UpSpeed rises from 18 to 25 and PlayerSpeed from 0.5 to 0.6
	/// across the big levels.
	/// </summary>
	protected override void InitLevelData ()
	{
		// Big level 0: two or three holes a page, the right one mostly large.
		arrLevelData_[0].LevelNum = 0;
		arrLevelData_[0].PageType = PAGETYPE.MANUAL;
		arrLevelData_[0].UpSpeed = 18;
		arrLevelData_[0].DownSpeed = 300;
		arrLevelData_[0].NextPageTime = 1f;
		arrLevelData_[0].PlayerSpeed = 0.5f;
		arrLevelData_[0].PageCount = 1;

		arrLevelData_[1].LevelNum = 1;
		arrLevelData_[1].PageType = PAGETYPE.MANUAL;
		arrLevelData_[1].UpSpeed = 18;
		arrLevelData_[1].DownSpeed = 300;
		arrLevelData_[1].NextPageTime = 1f;
		arrLevelData_[1].PlayerSpeed = 0.5f;
		arrLevelData_[1].PageCount = 1;

		arrLevelData_[2].LevelNum = 2;
		arrLevelData_[2].PageType = PAGETYPE.MANUAL;
		arrLevelData_[2].UpSpeed = 20;
		arrLevelData_[2].DownSpeed = 300;
		arrLevelData_[2].NextPageTime = 1f;
		arrLevelData_[2].PlayerSpeed = 0.5f;
		arrLevelData_[2].PageCount = 1;

		arrLevelData_[3].LevelNum = 3;
		arrLevelData_[3].PageType = PAGETYPE.MANUAL;
		arrLevelData_[3].UpSpeed = 20;
		arrLevelData_[3].DownSpeed = 300;
		arrLevelData_[3].NextPageTime = 1f;
		arrLevelData_[3].PlayerSpeed = 0.5f;
		arrLevelData_[3].PageCount = 1;

		arrLevelData_[4].LevelNum = 4;
		arrLevelData_[4].PageType = PAGETYPE.MANUAL;
		arrLevelData_[4].UpSpeed = 20;
		arrLevelData_[4].DownSpeed = 300;
		arrLevelData_[4].NextPageTime = 1f;
		arrLevelData_[4].PlayerSpeed = 0.5f;
		arrLevelData_[4].PageCount = 1;

		// Big level 1: three holes a page, right holes of every size.
		arrLevelData_[5].LevelNum = 5;
		arrLevelData_[5].PageType = PAGETYPE.MANUAL;
		arrLevelData_[5].UpSpeed = 22;
		arrLevelData_[5].DownSpeed = 300;
		arrLevelData_[5].NextPageTime = 1f;
		arrLevelData_[5].PlayerSpeed = 0.6f;
		arrLevelData_[5].PageCount = 1;

		arrLevelData_[6].LevelNum = 6;
		arrLevelData_[6].PageType = PAGETYPE.MANUAL;
		arrLevelData_[6].UpSpeed = 22;
		arrLevelData_[6].DownSpeed = 300;
		arrLevelData_[6].NextPageTime = 1f;
		arrLevelData_[6].PlayerSpeed = 0.6f;
		arrLevelData_[6].PageCount = 1;

		arrLevelData_[7].LevelNum = 7;
		arrLevelData_[7].PageType = PAGETYPE.MANUAL;
		arrLevelData_[7].UpSpeed = 22;
		arrLevelData_[7].DownSpeed = 300;
		arrLevelData_[7].NextPageTime = 1f;
		arrLevelData_[7].PlayerSpeed = 0.6f;
		arrLevelData_[7].PageCount = 1;

		arrLevelData_[8].LevelNum = 8;
		arrLevelData_[8].PageType = PAGETYPE.MANUAL;
		arrLevelData_[8].UpSpeed = 22;
		arrLevelData_[8].DownSpeed = 300;
		arrLevelData_[8].NextPageTime = 1f;
		arrLevelData_[8].PlayerSpeed = 0.6f;
		arrLevelData_[8].PageCount = 1;

		arrLevelData_[9].LevelNum = 9;
		arrLevelData_[9].PageType = PAGETYPE.MANUAL;
		arrLevelData_[9].UpSpeed = 22;
		arrLevelData_[9].DownSpeed = 300;
		arrLevelData_[9].NextPageTime = 1f;
		arrLevelData_[9].PlayerSpeed = 0.6f;
		arrLevelData_[9].PageCount = 1;

		// Big level 2: mostly 1x1 right holes among bigger decoys, a little faster.
		arrLevelData_[10].LevelNum = 10;
		arrLevelData_[10].PageType = PAGETYPE.MANUAL;
		arrLevelData_[10].UpSpeed = 25;
		arrLevelData_[10].DownSpeed = 300;
		arrLevelData_[10].NextPageTime = 1f;
		arrLevelData_[10].PlayerSpeed = 0.6f;
		arrLevelData_[10].PageCount = 1;

		arrLevelData_[11].LevelNum = 11;
		arrLevelData_[11].PageType = PAGETYPE.MANUAL;
		arrLevelData_[11].UpSpeed = 25;
		arrLevelData_[11].DownSpeed = 300;
		arrLevelData_[11].NextPageTime = 1f;
		arrLevelData_[11].PlayerSpeed = 0.6f;
		arrLevelData_[11].PageCount = 1;

		arrLevelData_[12].LevelNum = 12;
		arrLevelData_[12].PageType = PAGETYPE.MANUAL;
		arrLevelData_[12].UpSpeed = 25;
		arrLevelData_[12].DownSpeed = 300;
		arrLevelData_[12].NextPageTime = 1f;
		arrLevelData_[12].PlayerSpeed = 0.6f;
		arrLevelData_[12].PageCount = 1;

		arrLevelData_[13].LevelNum = 13;
		arrLevelData_[13].PageType = PAGETYPE.MANUAL;
		arrLevelData_[13].UpSpeed = 25;
		arrLevelData_[13].DownSpeed = 300;
		arrLevelData_[13].NextPageTime = 1f;
		arrLevelData_[13].PlayerSpeed = 0.6f;
		arrLevelData_[13].PageCount = 1;

		arrLevelData_[14].LevelNum = 14;
		arrLevelData_[14].PageType = PAGETYPE.MANUAL;
		arrLevelData_[14].UpSpeed = 25;
		arrLevelData_[14].DownSpeed = 300;
		arrLevelData_[14].NextPageTime = 1f;
		arrLevelData_[14].PlayerSpeed = 0.6f;
		arrLevelData_[14].PageCount = 1;
	}
	/// <summary>
	/// A big level's stage range and its five expected marks.
	/// </summary>
	protected override void InitLevelExt (int nBigLevel, LevelDataExt ext)
	{
		ext.StartLevel = nBigLevel * PAGES_PER_BIGLEVEL;
		ext.EndLevel = nBigLevel * PAGES_PER_BIGLEVEL + PAGES_PER_BIGLEVEL - 1;
		string sMarks = string.Empty;
		for(int j =0 ; j<PAGES_PER_BIGLEVEL; ++j)
		{
			if(j > 0) sMarks += ",";
			sMarks += arrPageMarks_[nBigLevel * PAGES_PER_BIGLEVEL + j].ToString();
		}
		ext.ExtData = sMarks;
	}
	/// <summary>
	/// Clears the 4x5 grid, which the caller reuses and the page builder marks with -1, then writes
	/// the stage's designed holes; nPage is always 0 as each stage has one page.
	/// </summary>
	public override void GetPageGen (int [,] pos, int nLevel, int nPage)
	{
		for(int i =0 ; i<4; ++i)
			for(int j =0 ; j<5; ++j)
				pos[i,j] = 0;
		if(nLevel<0 || nLevel >= arrPageHoles_.GetLength(0)) return;
		for(int k =0 ; k<arrPageHoles_.GetLength(1); k+=3)
		{
			int nCode = arrPageHoles_[nLevel, k+2];
			if(nCode == 0) continue;
			pos[arrPageHoles_[nLevel, k], arrPageHoles_[nLevel, k+1]] = nCode;
		}
	}
}
