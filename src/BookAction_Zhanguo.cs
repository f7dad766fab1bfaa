/*
 * Runs one play-through of an extended level on top of BookAction, cycling three page slots. At
 * each page end it checks whether the player landed in a hole, and the run ends either on a miss
 * or once the level index passes EndLevel. InitData and Reset both zero the run's gold, page count
 * and hole record. EndScene waits, calls GenResult to settle pass or fail and best values on
 * Extdata_, plays a sound, saves and loads the end scene.
 */
using UnityEngine;
using System.Collections;

public class BookAction_Zhanguo : BookAction {

	protected LevelDataExt Extdata_ ;
	protected AudioSource SoundPassLevel ;
	protected AudioSource SoundFailLevel ;
	/// <summary>
	/// Starts true and is cleared by a miss or by too little gold. EndScene reads it only after
	/// GenResult has made that final decision.
	/// </summary>
	private bool bPassed_ = true ;

	protected override void InitData()
	{
		DataManager.PlayerData_.Gold = 0 ;
		DataManager.PlayerData_.PageCount = 0 ;
		Extdata_ = DataManager.LevelDataManager_.LevelManager.
					GetLevelExtData(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt) ;
		nIndexLevel_ = Extdata_.StartLevel ;
		Extdata_.PassedThisTime = false ;
		DataManager.PlayerData_.HoleTypes = string.Empty ;
		nPassHoleNumOnce = 0 ;
		
		Transform trans = GameObject.Find("SoundManager").transform ;
		// FindChild returns null for a missing child, so SoundManager needs PassLevel and
		// FailLevel children or these lines throw.
		SoundPassLevel = trans.FindChild("PassLevel").gameObject.GetComponent<AudioSource>() ;
		SoundFailLevel = trans.FindChild("FailLevel").gameObject.GetComponent<AudioSource>() ;
	}

	public override void OnePageEnd()
	{
		DataManager.PlayerData_.PageCount ++ ;
		commonutil.PlaySound(SoundPageEnd) ;
		BornSeconds_ = 0 ;
		// This is the slot before the current one in the ring of three: nIndex_ 0 gives 2 and
		// nIndex_ 1 gives 0. Only that finished slot is cleared.
		int nLastIndex = (nIndex_ +2)%3 ;
		pagegens_[nLastIndex].Reset() ;
		pageturns_[nLastIndex].ResetTurn() ;
		pages_[nLastIndex].renderer.enabled = false ;
		RemoveCurrentGolds() ;
		CheckCollisition() ;
		// A false IsCollisition means no hole caught the player. The run dies at once, records "&"
		// as its hole type and ends through EndScene with bPassed_ false.
		if(! player_.IsCollisition )
		{
			DataManager.PlayerData_.Life = 0 ;
			DataManager.GlobalData_.TheGameState = GameState.GameState_Dead ;
			DataManager.PlayerData_.AddHoleType("&") ;
			bPassed_ = false ;
			commonutil.PlaySound(SoundDieOnce) ;
			bStopNext_ = true ;
			specialeffect_.Reset() ;
			player_.Die() ;
			StartCoroutine(EndScene()) ;
			return ;
		}
		else
		{
			// Substring(7) drops the first seven characters of the collider name, and a shorter
			// name throws.
			DataManager.PlayerData_.AddHoleType(player_.ColliderName.Substring(7)) ;
			AddCurCollisition() ;
			commonutil.PlaySound(SoundGoldAppear) ;
			specialeffect_.CheckEffect(strColliderNames_) ;
			GenGolds() ;
		}

		// Passing EndLevel ends the run, but it still counts as a pass only if GenResult finds
		// enough gold.
		if(nIndexLevel_ > Extdata_.EndLevel)
		{
			StartCoroutine(EndScene()) ;
			return ;
		}

		player_.IsCollisition = false ;
		// The ring advances and the player speed is taken from the current level before the next
		// page starts.
		nIndex_ = (nIndex_ +1)%3 ;
		player_.MOVE_SPEED = LevelManager_.GetLevelData(nIndexLevel_).PlayerSpeed ;
		if(! bStopNext_)
		{
			StartCoroutine(StartOne()) ;
		}
	}

	/// <summary>
	/// Restarts in place. Unlike InitData it keeps the loaded Extdata_, and it resets all three
	/// page slots instead of one.
	/// </summary>
	public override void Reset()
	{	
		commonutil.PlaySound(SoundReset) ;
		nIndexLevel_ = Extdata_.StartLevel ;
		nPageCount_ = 0 ;
		nIndex_ = 0 ;
		DataManager.PlayerData_.Gold = 0 ; 
		DataManager.PlayerData_.PageCount = 0 ;
		nPassHoleNumOnce = 0 ;
		bPassed_ = true ;
		for(int i=0; i<3; i++)
		{
			pageturns_[i].ResetTurn() ;
			pagegens_[i].Reset() ;
		}
		DataManager.PlayerData_.HoleTypes = string.Empty ;
		RemoveCurrentGolds() ;
		ResetCollisition() ;
		DataManager.GlobalData_.TheGameState = GameState.GameState_Playing ;
		StartCoroutine(InitOne()) ;
		
		if(DataManager.GlobalData_.CanPlaySound)
		{
			SoundBackground.Stop() ;
			SoundBackground.Play() ;
		}
	}

	protected override IEnumerator EndScene()
	{
		yield return new WaitForSeconds(3) ;
		// The state is set to Dead here as well because the EndLevel path reaches this point
		// without going through the miss branch.
		DataManager.GlobalData_.TheGameState = GameState.GameState_Dead ;
		GenResult() ;
		if(bPassed_)
		{
			commonutil.PlaySound(SoundPassLevel) ;
			player_.PassLevel() ;
			yield return new WaitForSeconds(3.267f) ;
		}
		else
		{
			commonutil.PlaySound(SoundFailLevel) ;
			yield return new WaitForSeconds(2) ;
		}
		LevelManager_.SaveData() ;
		DataManager.SaveData() ;
		Application.LoadLevel("scene_end_level") ;
	}

	protected void GenResult()
	{
		int nScore = LevelManager_.GetBigLevelScore(DataManager.LevelDataManager_.LevelManager.CurrentLevelExt,
												DataManager.PlayerData_.Gold) ;

		Extdata_.Score = nScore ;
		// The gold needed to pass is parsed from ExtData: ExtData "50" with 40 gold fails the run.
		// A non-numeric ExtData makes int.Parse throw.
		if(DataManager.PlayerData_.Gold < int.Parse(Extdata_.ExtData))
		{
			bPassed_ = false ;
		}
		// On a level never passed before, Passed takes this run's result and BestScore starts
		// again from 0.
		if(! Extdata_.Passed)
		{
			Extdata_.Passed = bPassed_ ;
			Extdata_.BestScore = 0 ;
		}
		Extdata_.PassedThisTime = bPassed_ ;
		if(! bPassed_)
		{
			// A failed run takes its gold back out of TotalGold.
			DataManager.PlayerData_.TotalGold -= DataManager.PlayerData_.Gold ;
			Extdata_.Score = 0 ;
		}
		// Best gold is updated even when the run failed.
		if(DataManager.PlayerData_.Gold > Extdata_.BestGold)
		{
			Extdata_.BestGold = DataManager.PlayerData_.Gold ;
		}
		// Best score only updates on a level that has been passed at least once, from this run's
		// score, which a failed run has zeroed.
		if(Extdata_.Score > Extdata_.BestScore && Extdata_.Passed)
		{
			Extdata_.BestScore = Extdata_.Score ;
		}
	}
	
}
