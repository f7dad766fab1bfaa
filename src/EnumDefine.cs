/*
 * Shared enums for game mode, game state, gold and hole sizes, page layouts and level tips.
 */
using UnityEngine;


/// <summary>
/// Set by ModeSelection_Menu and read by BookAction_Menu and PlayerAction.
/// </summary>
public enum GAMEMODE
 {None, Infinite, Challange, Levels, Level_Newbie, Level_Zhanguo};

public enum GameState
{
	GameState_Paused,
	GameState_Playing,
	GameState_Dead,
	GameState_Born,
	GameState_Guiding,
}
	
public enum GoldType{Gold_Big, Gold_Mid, Gold_Small};

public enum HOLETYPE{BIGHOLE, MIDHOLE, SMALLHOLE, NOTHOLE};

public enum PAGETYPE{
	MANUAL, 		//手动
	BIG1_MID1_SMALL1, 
	BIG1_SMALL1, 
	MID2_SMALL1, 
	MID1_SMALL3, 
	MID1_SMALL2, 
	MID1, 
	SMALL2, 
	SMALL1
}

public enum LevelTipType
{
	NONE = 0,
	SPEED_UP,
	LEVEL_UP,	
}
