/*
 * Tracks minutes played and hints used, and saves both through the scene manager's data storage.
 * Start loads the stored values, then runs a coroutine that adds one minute and saves every 60
 * seconds while aktif is true; OnDestroy clears aktif and stops it. Scores are read per language
 * from stored keys, and the total adds English and Turkish.
 */
using UnityEngine;
using System.Collections;
using System;

public class PGStatManager : MonoBehaviour
{
	public static PGStatManager inst = null;
	
	void Awake()
	{
		inst = this;
	}	
		
	void OnDestroy()
	{
		aktif = false;
		inst = null;
		// Stopping by name works because the coroutine was started with the same string.
		StopCoroutine("timer");
	}	
	
	[HideInInspector]
	public int HintUsed;
	[HideInInspector]
	public int Played;
	
	void Start()
	{
		LoadStats();		
		aktif = true;
		StartCoroutine("timer");
	}
	
	bool aktif;
	
	public void StatHintUsed()
	{
		HintUsed++;	
	}
	
	public ulong GetLangScore(eLanguage lang)
	{
		string lc = PGBoard.inst.GetLangCode(lang);
		return PGSceneManager.inst.DataStorage.GetLong("UserScore_" + lc, 0);
	}
	
	public string GetPlayedStr()
	{
		string playedText = string.Empty;
		// Played holds minutes: 135 gives 2 plus the HOUR text and a space, then 15 plus the MIN
		// text; 0 yields "-".
		TimeSpan t = TimeSpan.FromMinutes(Played);
		if (t.TotalHours >= 1)
		{
			playedText += string.Format("{0}" + PGLocalization.inst.GetString("HOUR") + " ", (int)t.TotalHours);
		}	
		if (t.Minutes > 0)
		{
			playedText += string.Format("{0}" + PGLocalization.inst.GetString("MIN"), t.Minutes);
		}	
		if (string.IsNullOrEmpty(playedText))
		{
			playedText = "-";	
		}
		return playedText;
	}
	
	public ulong GetTotalScore()
	{
		ulong en = GetLangScore(eLanguage.English);
		ulong tr = GetLangScore(eLanguage.Turkish);
		return en + tr;
	}
	
	IEnumerator timer()
	{
		while (aktif)
		{
			yield return new UnityEngine.WaitForSeconds(60f);
			Played++;
			SaveStats();
		}
	}			
	
	public void SaveStats()
	{
		PGSceneManager.inst.DataStorage.SetInt("Stat_PlayedTime", Played);	
		PGSceneManager.inst.DataStorage.SetInt("Stat_HintUsed", HintUsed);
	}
	
	public void LoadStats()
	{
		Played = PGSceneManager.inst.DataStorage.GetInt("Stat_PlayedTime", 0);	
		HintUsed = PGSceneManager.inst.DataStorage.GetInt("Stat_HintUsed", 0);	
	}
}
