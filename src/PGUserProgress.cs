/*
 * Holds the player's coins and per-language progress: pack, level and score are kept apart for
 * English and Turkish in a GameProgress. The properties use the English fields when the game
 * language is English and the Turkish fields otherwise. Coin changes are clamped at zero and
 * announced through PGEvents, and score additions are also written to data storage under a key
 * coded by language.
 */
using UnityEngine;
using System;
using Fenvetec;

/// <summary>
/// Identifies a level by language, pack and level number, with an int-to-int Hints map.
/// </summary>
public class LevelInfo
{
	public eLanguage LangID;
	public int PackID;
	public int LevelID;
	public System.Collections.Generic.Dictionary<int, int> Hints = new System.Collections.Generic.Dictionary<int, int>();
}

//Here we store user's progression in game.
public class PGUserProgress : MonoBehaviour 
{
	public static PGUserProgress inst = null;
	
	public GameProgress _P = new GameProgress();
	public PGInt Coin = new PGInt(0);
	
	public PGInt UserProgressPackID
	{
		get
		{
			// Any language other than English reads and writes the Turkish fields.
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				return _P.PackID_EN;
			}
			return _P.PackID_TR;
		}
		set
		{
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				_P.PackID_EN.Value = value.Value;
			}
			else
			{
				_P.PackID_TR.Value = value.Value;
			}			
		}
	}
	
	public PGInt UserProgressLevelID
	{
		get
		{
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				return _P.LevelID_EN;
			}
			return _P.LevelID_TR;
		}	
		set
		{
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				_P.LevelID_EN.Value = value.Value;
			}
			else
			{
				_P.LevelID_TR.Value = value.Value;
			}			
		}	
	}
	
	public PGLong Score
	{
		get
		{
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				return _P.Score_EN;
			}
			return _P.Score_TR;
		}	
		set 
		{
			_D.Log("Score changed!!!");
			if (PGSettings.inst.GameLanguage == eLanguage.English)
			{
				_P.Score_EN.Value = value.Value;
			}
			else
			{
				_P.Score_TR.Value = value.Value;
			}						
		}
	}	
	
	void Awake()
	{
		inst = this;
	}
	
	void OnDestroy()
	{
		inst = null;
	}
		
	void Start()
	{		
		PGEvents.FireOnCoinCountChanged(Coin.Value, true);
	}
	
	//Here we update the user progress each time we access to board scene
	public void UpdateProgress(int _PackID_EN, int _PackID_TR, int _LevelID_EN, int _LevelID_TR, ulong _Score_EN, ulong _Score_TR)
	{
		//Update progress
		_P.PackID_EN.Value = _PackID_EN;
		_P.PackID_TR.Value = _PackID_TR;
		_P.LevelID_EN.Value = _LevelID_EN;
		_P.LevelID_TR.Value = _LevelID_TR;
		_P.Score_EN.Value = _Score_EN;
		_P.Score_TR.Value = _Score_TR;
		// Sets both languages at once and passes the same six values on to the session.
		PGSession.inst.UpdateLevelDataPWS(_PackID_EN, _PackID_TR, _LevelID_EN, _LevelID_TR, _Score_EN, _Score_TR);
	}
	
	public void AddScore(PGLong score)
	{		
		// Adds to the current language's score and saves it under "UserScore_" plus the language
		// code, the key PGStatManager.GetLangScore reads, then fires the score event.
		Score = Score + score;	
		PGSceneManager.inst.DataStorage.SetLong("UserScore_" + PGBoard.inst.GetLangCode(), Score.Value);
		PGEvents.FireOnScoreChange(Score.Value);
		_D.Log("Score changed");
	}	
	
	public void DecCoin(int v)
	{
		// The clamp keeps coins at or above zero: 30 coins minus 50 gives 0.
		Coin.Value = Mathf.Clamp(Coin.Value - v, 0, Int32.MaxValue);
		PGEvents.FireOnCoinCountChanged(Coin.Value, true);
	}	
	
	/// <summary>
	/// Unlike DecCoin, this also updates the session's level data, and saves it only when
	/// saveDataStore is true.
	/// </summary>
	public void AddCoin(int v, bool saveDataStore = false)
	{
		Coin.Value = Mathf.Clamp(Coin.Value + v, 0, Int32.MaxValue);
		PGEvents.FireOnCoinCountChanged(Coin.Value, true);
		PGSession.inst.UpdateLevelData();
		if (saveDataStore)
		{
			PGSession.inst.SaveLevelData();
		}
	}
	
	/// <summary>
	/// Returns the user progress unique level ID.
	/// this function calculates the pre unique id from packid and level id
	/// thus it gives the next available level Id on current package
	/// </summary>
	/// <returns>The user progress unique level ID.</returns>
	public int GetUserProgressUniqueLevelID()
	{
		// The pack is weighted by 1000, so pack 3 level 42 gives 3042; the result stays unique
		// only while level IDs stay below 1000.
		int pID = UserProgressPackID.Value * 1000;
		return pID + UserProgressLevelID.Value;
	}
}

//GameProgress Class for keep user progress
[System.Serializable]
public class GameProgress
{
	/// <summary>
	/// Both languages start at pack 1, level 1, score 0.
	/// </summary>
	public PGInt PackID_EN = new PGInt(1);
	public PGInt LevelID_EN = new PGInt(1);
	public PGLong Score_EN = new PGLong(0);
	public PGInt PackID_TR = new PGInt(1);
	public PGInt LevelID_TR = new PGInt(1);
	public PGLong Score_TR = new PGLong(0);
	
	/// <summary>
	/// Sets all six fields directly; unlike UpdateProgress, it does not pass anything to the
	/// session.
	/// </summary>
	public void Update(int _PackID_EN, int _PackID_TR, int _LevelID_EN, int _LevelID_TR, ulong _Score_EN, ulong _Score_TR)
	{
		PackID_EN.Value = _PackID_EN;
		LevelID_EN.Value = _LevelID_EN;
		Score_EN.Value = _Score_EN;

		PackID_TR.Value = _PackID_TR;
		LevelID_TR.Value = _LevelID_TR;
		Score_TR.Value = _Score_TR;		
	}
}
