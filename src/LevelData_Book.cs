using UnityEngine;

/// <summary>
/// What the two story books share: their big levels (LevelDataExt), saved under one PrefData key as
/// '$'-joined GetStrValue lines, and stars from each big level's gold thresholds.
/// </summary>
public class LevelData_Book : LevelData_Interface {
	private string sPrefKey_;
	/// <summary>
	/// Gold needed for one, two and three stars; one row per big level.
	/// </summary>
	private int[,] arrScoreGold_;

	protected LevelData_Book(string sPrefKey, int nLevelCount, int[,] arrScoreGold)
	{
		sPrefKey_ = sPrefKey;
		arrScoreGold_ = arrScoreGold;
		LevelCount = nLevelCount;
		arrLevelData_ = new LevelData[LevelCount];
		for(int i =0 ; i<LevelCount; ++i)
			arrLevelData_[i] = new LevelData();
		InitLevelData();
	}
	/// <summary>
	/// Returns null for indexes outside 0 to LevelCount-1.
	/// </summary>
	public override LevelData GetLevelData (int index)
	{
		if(index<0 || index >= LevelCount) return null;
		return arrLevelData_[index];
	}
	/// <summary>
	/// Returns null for indexes outside 0 to LevelExtCount-1, and before LoadData has run.
	/// </summary>
	public override LevelDataExt GetLevelExtData (int index)
	{
		if(index<0 || index >= LevelExtCount) return null;
		return arrLevelDataExt_[index];
	}
	/// <summary>
	/// Sets a big level's defaults: its stage range and ExtData.
	/// </summary>
	protected virtual void InitLevelExt(int nBigLevel, LevelDataExt ext)
	{
	}
	/// <summary>
	/// Builds the big levels with their defaults, then applies the saved progress, if any.
	/// </summary>
	public override void LoadData ()
	{
		LevelExtCount = arrScoreGold_.GetLength(0);
		arrLevelDataExt_ = new LevelDataExt[LevelExtCount];
		for(int i =0 ; i<LevelExtCount; ++i)
		{
			arrLevelDataExt_[i] = new LevelDataExt();
			InitLevelExt(i, arrLevelDataExt_[i]);
		}

		string sSaved = PrefData.GetString(sPrefKey_, string.Empty);
		if(sSaved != null && sSaved != string.Empty)
		{
			InitLevelExtData(sSaved.Split('$'));
		}
	}
	/// <summary>
	/// Item i is one saved GetStrValue line for big level i; extra items are ignored.
	/// </summary>
	public override void InitLevelExtData (string [] arrItems)
	{
		if(arrItems == null || arrLevelDataExt_ == null) return;
		for(int i =0 ; i<arrItems.Length && i<LevelExtCount; ++i)
		{
			arrLevelDataExt_[i].SetStrValue(arrItems[i]);
		}
	}
	/// <summary>
	/// Writes every big level's GetStrValue, joined with '$', and flushes; does nothing before
	/// LoadData so saved progress is never overwritten with an empty table.
	/// </summary>
	public override void SaveData ()
	{
		if(arrLevelDataExt_ == null) return;
		string [] arrItems = new string[LevelExtCount];
		for(int i =0 ; i<LevelExtCount; ++i)
		{
			arrItems[i] = arrLevelDataExt_[i].GetStrValue();
		}
		PrefData.SetString(sPrefKey_, string.Join("$", arrItems));
		PrefData.Flush();
	}
	/// <summary>
	/// Stars from the big level's thresholds: 3 at or above the third, down to 0 below the first; 0
	/// for a big level outside the table.
	/// </summary>
	public override int GetBigLevelScore (int nBigLevel, int nGold)
	{
		if(nBigLevel<0 || nBigLevel >= arrScoreGold_.GetLength(0)) return 0;
		for(int nStar =3 ; nStar>0; --nStar)
		{
			if(nGold >= arrScoreGold_[nBigLevel, nStar-1]) return nStar;
		}
		return 0;
	}
}
