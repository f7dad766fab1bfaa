using UnityEngine;

/// <summary>
/// Zhanguo book: three big levels of two stages each, with random page layouts. A big level is
/// passed by collecting at least its gold target (ExtData, in digits); some stages place their gold
/// by hand through GetGoldGen instead of the automatic rule.
/// </summary>
public class LevelData_Zhanguo : LevelData_Book {
	/// <summary>
	/// First and last stage of each big level.
	/// </summary>
	private static readonly int[,] arrBigLevels_ = {
		{0, 1},
		{2, 3},
		{4, 5}
	};
	/// <summary>
	/// Gold needed to pass each big level; it also gives the first star.
	/// </summary>
	private static readonly int[] arrGoldTarget_ = { 5, 8, 10 };
	/// <summary>
	/// Gold needed for one, two and three stars in each big level.
	/// </summary>
	private static readonly int[,] arrScoreGold_ = {
		{5, 7, 9},
		{8, 10, 12},
		{10, 13, 16}
	};
	/// <summary>
	/// Placed gold as {row, col, code} for a hit in a 1x1, 2x2 or 3x3 hole (code 1 small, 2 mid, 3
	/// big); smaller holes pay more, like the automatic rule.
	/// </summary>
	private static readonly int[,] arrGoldSmallHole_ = { {1,0,1}, {1,2,2}, {1,4,1} };
	private static readonly int[,] arrGoldMidHole_ = { {2,1,1}, {2,3,1} };
	private static readonly int[,] arrGoldBigHole_ = { {2,2,1} };
	/// <summary>
	/// Code of the middle coin a 1x1 hit pays in each stage: mid gold, and big gold in the last big
	/// level.
	/// </summary>
	private static readonly int[] arrSmallHoleBest_ = { 2, 2, 2, 2, 3, 3 };

	/// <summary>
	/// Two stages per big level, 2 or 3 pages each.
	/// </summary>
	public LevelData_Zhanguo() : base("ZhanguoLevels", 6, arrScoreGold_)
	{
	}
	/// <summary>
	/// UpSpeed climbs from 22 to 35; CanBeDead is left at its default, since a miss ends the run
	/// anyway.
	/// </summary>
	protected override void InitLevelData ()
	{
		// Big level 0: 4 pages; automatic gold, then placed gold.
		arrLevelData_[0].LevelNum = 0;
		arrLevelData_[0].PageType = PAGETYPE.BIG1_MID1_SMALL1;
		arrLevelData_[0].UpSpeed = 22;
		arrLevelData_[0].DownSpeed = 300;
		arrLevelData_[0].NextPageTime = 1f;
		arrLevelData_[0].PlayerSpeed = 0.5f;
		arrLevelData_[0].PageCount = 2;
		arrLevelData_[0].IsGoldAutoGen = true;

		arrLevelData_[1].LevelNum = 1;
		arrLevelData_[1].PageType = PAGETYPE.BIG1_SMALL1;
		arrLevelData_[1].UpSpeed = 22;
		arrLevelData_[1].DownSpeed = 300;
		arrLevelData_[1].NextPageTime = 1f;
		arrLevelData_[1].PlayerSpeed = 0.6f;
		arrLevelData_[1].PageCount = 2;
		arrLevelData_[1].IsGoldAutoGen = false;

		// Big level 1: 5 pages; placed gold, then automatic gold.
		arrLevelData_[2].LevelNum = 2;
		arrLevelData_[2].PageType = PAGETYPE.MID2_SMALL1;
		arrLevelData_[2].UpSpeed = 25;
		arrLevelData_[2].DownSpeed = 300;
		arrLevelData_[2].NextPageTime = 1f;
		arrLevelData_[2].PlayerSpeed = 0.6f;
		arrLevelData_[2].PageCount = 3;
		arrLevelData_[2].IsGoldAutoGen = false;

		arrLevelData_[3].LevelNum = 3;
		arrLevelData_[3].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[3].UpSpeed = 28;
		arrLevelData_[3].DownSpeed = 300;
		arrLevelData_[3].NextPageTime = 1f;
		arrLevelData_[3].PlayerSpeed = 0.6f;
		arrLevelData_[3].PageCount = 2;
		arrLevelData_[3].IsGoldAutoGen = true;

		// Big level 2: 6 pages, all placed gold, a little faster.
		arrLevelData_[4].LevelNum = 4;
		arrLevelData_[4].PageType = PAGETYPE.MID1_SMALL3;
		arrLevelData_[4].UpSpeed = 30;
		arrLevelData_[4].DownSpeed = 300;
		arrLevelData_[4].NextPageTime = 1f;
		arrLevelData_[4].PlayerSpeed = 0.6f;
		arrLevelData_[4].PageCount = 3;
		arrLevelData_[4].IsGoldAutoGen = false;

		arrLevelData_[5].LevelNum = 5;
		arrLevelData_[5].PageType = PAGETYPE.MID1_SMALL2;
		arrLevelData_[5].UpSpeed = 35;
		arrLevelData_[5].DownSpeed = 350;
		arrLevelData_[5].NextPageTime = 1f;
		arrLevelData_[5].PlayerSpeed = 0.8f;
		arrLevelData_[5].PageCount = 3;
		arrLevelData_[5].IsGoldAutoGen = false;
	}
	/// <summary>
	/// A big level's stage range and its gold target.
	/// </summary>
	protected override void InitLevelExt (int nBigLevel, LevelDataExt ext)
	{
		ext.StartLevel = arrBigLevels_[nBigLevel, 0];
		ext.EndLevel = arrBigLevels_[nBigLevel, 1];
		ext.ExtData = arrGoldTarget_[nBigLevel].ToString();
	}
	/// <summary>
	/// Clears the 4x5 grid and writes the gold for a hit in a hole of type lasthole; the rows shift
	/// down by one per stage so the coins move around. nPage is not used.
	/// </summary>
	public override void GetGoldGen (int [,] pos, int nLevel, int nPage, HOLETYPE lasthole)
	{
		for(int i =0 ; i<4; ++i)
			for(int j =0 ; j<5; ++j)
				pos[i,j] = 0;
		if(nLevel<0 || nLevel >= LevelCount) return;

		int [,] arrCells = arrGoldSmallHole_;
		if(lasthole == HOLETYPE.MIDHOLE) arrCells = arrGoldMidHole_;
		else if(lasthole == HOLETYPE.BIGHOLE) arrCells = arrGoldBigHole_;
		else if(lasthole != HOLETYPE.SMALLHOLE) return;

		for(int k =0 ; k<arrCells.GetLength(0); ++k)
		{
			int nCode = arrCells[k, 2];
			if(lasthole == HOLETYPE.SMALLHOLE && nCode == 2) nCode = arrSmallHoleBest_[nLevel];
			pos[(arrCells[k, 0] + nLevel) % 4, arrCells[k, 1]] = nCode;
		}
	}
}
