/*
 * Base class for the per-mode level tables. It stores the LevelData array, the level counts and
 * the current extended level, while every virtual method returns null or 0, or does nothing, until
 * a subclass overrides it.
 */
using UnityEngine;

public class LevelData_Interface {
	protected LevelData[] arrLevelData_;
	private int LevelCount_;
	protected LevelDataExt[] arrLevelDataExt_;
	private int LevelExtCount_;
	private int CurrentLevelExt_;
	public LevelData_Interface() {
		
	}
	public int LevelCount
	{
		get{return LevelCount_;}
		set{LevelCount_ = value;}
	}
	public int LevelExtCount
	{
		get{return LevelExtCount_;}
		set{LevelExtCount_ = value;}
	}
	public int CurrentLevelExt
	{
		get{return CurrentLevelExt_;}
		set{CurrentLevelExt_ = value;}
	}
	/// <summary>
	/// A GetLevelData or GetLevelExtData that is not overridden yields null, so callers must check.
	/// </summary>
	public virtual LevelData GetLevelData(int index)
	{
		return null;
	}
	public virtual LevelDataExt GetLevelExtData(int index)
	{
		return null;
	}
	protected virtual void InitLevelData()
	{
	}
	public virtual void InitLevelExtData(string [] arrItems)
	{
	}
	
	public virtual void LoadData(){}
	
	public virtual void SaveData(){}

	public virtual void GetPageGen(int [,] pos, int nLevel, int nPage){}

	public virtual void GetGoldGen(int [,] pos, int nLevel, int nPage,HOLETYPE lasthole){}

	public virtual int GetBigLevelScore(int nBigLevel,int nGold){
		return 0;
	}
}
