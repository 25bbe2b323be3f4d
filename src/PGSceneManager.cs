/*
 * Runs the main scene's flow through one singleton. Awake opens the save store and reads the daily
 * counters, and Start initialises Facebook, asks the server for the time, loads solved counts and
 * opens the main menu. A level goes through StartGame, which builds the board, sets up the session
 * and swaps the menu for gameplay. A first solve is reported to the server, and the reply reloads
 * the solved counts shown in the level details. The daily puzzle keeps its day number and streak
 * in the store and is laid out by StartDailyPuzzle. Windows slide between x 12 and 0.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;

/// <summary>
/// The scene's conductor: owns the save store, starts and ends levels and the daily puzzle, slides
/// windows in and out, plays the effects and talks to the game server.
/// </summary>
public class PGSceneManager : MonoBehaviour
{
	public static PGSceneManager inst = null;

	public PGDataStore DataStorage;

	public bool isShowHint;
	public bool isHintIconShowed
	{
		get { return PGVars.inst.ShowHintAnim.activeSelf; }
	}

	public PGInt DailyCnt = new PGInt(0);
	public PGInt DailyTodaySolved = new PGInt(0);

	[HideInInspector]
	public DateTime GiftTime = DateTime.Now;

	public int StageShareReward = 50;

	const float WindowOutX = 12f;
	const int DailyDays = 5;
	/// <summary>
	/// Starts as the device clock and is replaced by the server time once the ServerTime call
	/// succeeds, so until then UnlockDaily works from the local date.
	/// </summary>
	DateTime ServerNow = DateTime.Now;

	void Awake()
	{
		inst = this;
		// Loaded here so every Start (PGSession reads dbLoaded) finds the save ready.
		DataStorage = new PGDataStore("WPData", Application.persistentDataPath);
		DataStorage.Load();
		DailyCnt.Value = DataStorage.GetInt("DailyCnt", 0);
		DailyTodaySolved.Value = DataStorage.GetInt("DailyTodaySolved", 0);

		// Subscribed in Awake and removed in OnDestroy, so a rebuilt scene does not leave a second
		// handler behind.
		PGEvents.OnLevelSolved += PGEvents_OnLevelSolved;
	}

	void OnDestroy()
	{
		inst = null;
		PGEvents.OnLevelSolved -= PGEvents_OnLevelSolved;
	}

	void Start()
	{
		PGFBManager.inst.FBInit(null);
		// The promotion page shows once the app list's images are cached.
		BriroTecFramework.inst.OnAppListReady += BriroTecFramework.inst.ShowFullScreenIfReady;
		// The server's Unix time is converted to local time. A failed reply, or one without
		// "Time", leaves ServerNow on the device clock and fires no update event.
		PWS.inst.ServerTime((res) => {
			if (res.isSuccess && res.data != null && res.data.ContainsKey("Time"))
			{
				ServerNow = PGDateTimeExt.GetDateTimeFromUnixTime(Convert.ToInt64(res.data["Time"])).ToLocalTime();
				PGEvents.FireOnTimeUpdateSuccess();
			}
		}, null);
		LoadSolvedCounts();
		PGWindow_MainMenu.inst.Open();
	}

	void PGEvents_OnLevelSolved(int p, int l)
	{
		// Replays are not reported, so the server's count rises only on a first solve. After a
		// report, the counts are reloaded.
		if (PGSession.inst.isSolvedBefore)
			return;
		PWS.inst.WPLevelSolved(PGBoard.inst.GetLangCode(), p, l, LoadSolvedCounts, null);
	}

	void LoadSolvedCounts()
	{
		PWS.inst.WPSolvedCounts((res) => {
			if (res.isSuccess && res.data != null)
			{
				PGLevelDB.inst.ParseSolvedCounts(res.data);
				UpdateLevelDetailText();
			}
		}, null);
	}

	#region WINDOWS

	public void IntroWindow(Transform t)
	{
		t.gameObject.SetActive(true);
		// Turned on first so the tween runs on a visible object. The ease curve comes from PGVars.
		t.DOLocalMoveX(0, 0.5f).SetEase(PGVars.inst.WindowAnimIntroCurve);
	}

	public void OutroWindow(Transform t)
	{
		// The object is deactivated only when the 0.5 s slide to x 12 ends, so the window is seen
		// leaving.
		t.DOLocalMoveX(WindowOutX, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
			t.gameObject.SetActive(false);
		});
	}

	#endregion

	#region GAME

	/// <summary>
	/// The main menu's play button: the progress' level, or the end window once all is solved.
	/// </summary>
	public void PlayGame()
	{
		int p = PGSession.inst.AktifPackID;
		int l = PGSession.inst.AktifLevelID;
		// The same test that makes the main menu read COMPLETED.
		if (p == PGLevelDB.inst.LastPackID && l > PGLevelDB.inst.LastLevelID)
			PGWindow_GameCompleted.inst.Open();
		else
			StartGame(p, l, false, false);
	}

	public void StartGame(int packID, int levelID, bool solvedBefore, bool fromLevelSelect)
	{
		PGLevel level = PGLevelDB.inst.getLevel(packID, levelID);
		PGSession.inst.GameType = eGameTypes.Adventure;
		PGSession.inst.GameMode = eGameModes.Idle;

		// The board is sized from the level's pack before its cells are filled. Selection is
		// cleared after the session setup, so nothing from the previous level stays selected.
		PGBoard.inst.SetupTile((eBoardSize)level.pack.Size);
		PGBoard.inst.FillBoard(level.cells);
		PGSession.inst.Setup(packID, levelID, level.words, level.PPL);
		PGSession.inst.isSolvedBefore = solvedBefore;
		PGSession.inst.fromLevelSelect = fromLevelSelect;
		PGBoard.inst.clearAllSelection();

		PGWindow_MainMenu.inst.Close();
		PGWindow_GamePlay.inst.Open();
		// Written after the windows swap, from the pack and level that Setup has just stored in
		// the session.
		UpdateLevelDetailText();
		PGEvents.FireOnLevelStarted(packID, levelID);
	}

	public void GoHome()
	{
		// Used hints are saved and the timer stopped before the menu opens.
		PGSession.inst.SaveUsedHints();
		PGSession.inst.GameMode = eGameModes.Idle;
		PGTimer.inst.StopTimer();
		PGBoard.inst.clearAllSelection();
		// The progress line reads COMPLETED once the last level is solved.
		PGWindow_MainMenu.inst.UpdateProgress();
		PGWindow_MainMenu.inst.Open();
	}

	public void Hint_Click()
	{
		if (!PGSession.inst.isGameStarted)
			return;
		// With fewer coins than the hint cost, the more-hints window opens instead and no hint is
		// tried.
		if (PGUserProgress.inst.Coin.Value < PGVars.inst.HINTCOST.Value)
		{
			PGWindow_GetMoreHints.inst.Open();
			return;
		}
		// Nothing is charged when every letter is already open.
		if (PGSession.inst.UseHint())
		{
			PGUserProgress.inst.DecCoin(PGVars.inst.HINTCOST);
			PGStatManager.inst.StatHintUsed();
			PGStatManager.inst.SaveStats();
			PGEvents.FireOnHintUsed();
			PGSession.inst.SaveUsedHints();
		}
	}

	public void ShowHintTut()
	{
		isShowHint = true;
		PGVars.inst.ShowHintAnim.SetActive(true);
	}

	public void HideShowHintTut()
	{
		isShowHint = false;
		PGVars.inst.ShowHintAnim.SetActive(false);
	}

	public void UpdateLevelDetailText()
	{
		int p = PGSession.inst.AktifPackID;
		int l = PGSession.inst.AktifLevelID;
		PGVars.inst.tmGamePlay_Language.text = PGLocalization.inst.GetString(PGSettings.inst.GameLanguage == eLanguage.English ? "ENGLISH" : "TURKISH");
		// Pack p reads as a (p+1)x(p+1) grid: pack 3, level 7 shows "<LEVEL>: 7 - (4x4)".
		PGVars.inst.tmGamePlay_Level.text = string.Format("{0}: {1} - ({2}x{2})", PGLocalization.inst.GetString("LEVEL"), l, p + 1);
		PGVars.inst.tmGamePlay_SolvedCount.text = PGLevelDB.inst.GetLevelSolvedCnt(PGBoard.inst.GetLangCode(), p, l).ToString();
	}

	#endregion

	#region AUDIO

	void PlayFX(AudioSource source)
	{
		// Effects play at the stored SoundFXNew volume, or 0.25 when none is saved.
		source.PlayWithVolume(1f, PlayerPrefs.GetFloat("SoundFXNew", 0.25f));
	}

	public void WrongAS_Play()
	{
		PlayFX(PGVars.inst.WrongAS);
	}

	public void SuccessAS_Play()
	{
		PlayFX(PGVars.inst.SuccessAS);
	}

	public void DailySolved_AS_Play()
	{
		PlayFX(PGVars.inst.DailySolved_AS);
	}

	public void AAAA_AS_Play()
	{
		PlayFX(PGVars.inst.AAAA_AS);
	}

	#endregion

	#region DAILY

	/// <summary>
	/// A new day unlocks the puzzle; the day after a solved one counts up (1 to 5, then again).
	/// </summary>
	public void UnlockDaily()
	{
		// Whole days in the date's ticks, so consecutive dates differ by exactly 1.
		int today = (int)(ServerNow.Date.Ticks / TimeSpan.TicksPerDay);
		int last = DataStorage.GetInt("DailyDay", 0);
		// Runs at most once a day; a second call on the same day changes nothing. The default of 0
		// means the first run is never a streak.
		if (today == last)
			return;
		// A streak needs the day right after the stored one and the last puzzle solved. DailyCnt 3
		// then becomes 4, and DailyCnt 5 wraps to 5 % 5 + 1 = 1. A skipped day or an unsolved
		// puzzle resets it to 1.
		bool streak = today == last + 1 && DailyTodaySolved.Value == 1;
		DailyCnt.Value = streak ? DailyCnt.Value % DailyDays + 1 : 1;
		DailyTodaySolved.Value = 0;
		DataStorage.SetInt("DailyDay", today);
		SaveDaily();
	}

	void SaveDaily()
	{
		DataStorage.SetInt("DailyCnt", DailyCnt.Value);
		DataStorage.SetInt("DailyTodaySolved", DailyTodaySolved.Value);
		DataStorage.Save();
	}

	public void StartDailyPuzzle()
	{
		PGWindow_DailyPuzzle.inst.Close();
		PGLevelDB.inst.LoadDailyPuzzle();
		DailyPuzzleDef def = PGSession.inst.DailyPuzzles[PGSettings.inst.GameLanguage];
		PGBoard board = PGBoard.inst;
		PGVars v = PGVars.inst;
		// Removes the copies of any earlier puzzle first, so starting twice does not stack
		// letters.
		ClearDaily();

		// Answer slots in one centred row; the offered letters in rows of six below.
		for (int i = 0; i < def.word.Length; i++)
		{
			GameObject slot = v.trDailyContainer.PGInstantiateChild(v.pfDailyLetter);
			// Slots are 1.1 apart and centred on 0: a five-letter word puts them at -2.2, -1.1, 0,
			// 1.1 and 2.2.
			slot.transform.localPosition = new Vector3((i - (def.word.Length - 1) / 2f) * 1.1f, 0, 0);
			board.DLetters.Add(slot.GetComponent<PGDailyLetter>());
		}
		for (int i = 0; i < def.letters.Length; i++)
		{
			// inRow is how many letters the current row holds. With 8 letters the first row holds
			// 6, starting at x -4. The second row holds 2, so i 6 and 7 sit at x -0.8 and 0.8, y
			// -1.6.
			int inRow = Math.Min(6, def.letters.Length - i / 6 * 6);
			Transform cell = v.trDailyContainerB.PGInstantiateChild(v.pfDailyLetterCell).transform;
			cell.localPosition = new Vector3((i % 6 - (inRow - 1) / 2f) * 1.6f, -(i / 6) * 1.6f, 0);
			board.DLetterCells.Add(cell);
			PGDailyLetterB letter = v.trDailyContainerB.PGInstantiateChild(v.pfDailyLetterB).GetComponent<PGDailyLetterB>();
			// Each letter is a sibling of its cell, placed at the cell's world x and y and at z
			// -0.2.
			letter.transform.position = new Vector3(cell.position.x, cell.position.y, -0.2f);
			letter.Setup(def.letters[i], cell);
			board.DLettersB.Add(letter);
		}
		// One empty entry per answer slot. Game.Screen prints an underscore for each one still
		// empty.
		board.DailySuggestList = new PGDailyLetterB[def.word.Length];

		PGSession.inst.GameType = eGameTypes.Daily;
		PGSession.inst.GameMode = eGameModes.Started;
		PGWindow_MainMenu.inst.Close();
		PGWindow_GamePlayDaily.inst.Open();
	}

	void ClearDaily()
	{
		PGVars.inst.trDailyContainer.PGDestroyAllChilds();
		PGVars.inst.trDailyContainerB.PGDestroyAllChilds();
		PGBoard.inst.ResetDailyLists();
	}

	public void DailyPuzzleSolved()
	{
		PGSession.inst.GameMode = eGameModes.Idle;
		// Today is marked solved and saved at once; UnlockDaily needs this on the next day to
		// continue the streak.
		DailyTodaySolved.Value = 1;
		SaveDaily();
		// Lets the last letter land first.
		PGBoard.inst.TimedMethod(0.5f, () => {
			PGWindow_DailyPuzzleCompleted.inst.Open();
		});
	}

	public void QuitDailyLevel()
	{
		PGWindow_GamePlayDaily.inst.Close();
		ClearDaily();
		// Clears the daily copies and returns the session to adventure, idle, before the menu
		// opens.
		PGSession.inst.GameType = eGameTypes.Adventure;
		PGSession.inst.GameMode = eGameModes.Idle;
		PGWindow_MainMenu.inst.Open();
	}

	#endregion

	#region SERVER

	public bool CheckInternet()
	{
		return PWS.inst.isInternetConnectionAvailable;
	}

	bool isLoggedIn
	{
		get { return FB.IsLoggedIn && PGFBManager.inst.Me != null; }
	}

	public void PWSSyncScore()
	{
		if (!isLoggedIn)
			return;
		PWS.inst.WP_UpdateProgress(PGFBManager.inst.Me.FBID);
		PWS.inst.SyncCoin(PGFBManager.inst.Me.FBID);
	}

	/// <summary>
	/// Sends the local progress; the server answers with the merged one, which replaces it.
	/// </summary>
	public void LoadGamePWS()
	{
		if (!isLoggedIn)
			return;
		PWS.inst.GameLoad(PGFBManager.inst.Me.FBID, (res) => {
			if (!res.isSuccess || res.data == null)
				return;
			var d = res.data;
			PGUserProgress.inst.UpdateProgress(Convert.ToInt32(d["PackID_EN"]), Convert.ToInt32(d["PackID_TR"]),
				Convert.ToInt32(d["LevelID_EN"]), Convert.ToInt32(d["LevelID_TR"]),
				Convert.ToUInt64(d["Score_EN"]), Convert.ToUInt64(d["Score_TR"]));
			// GiftTime is the only optional key; the six progress values are read directly.
			if (d.ContainsKey("GiftTime"))
				GiftTime = PGDateTimeExt.GetDateTimeFromUnixTime(Convert.ToInt64(d["GiftTime"]));
		}, (error) => {
			_D.Log("GameLoad error: " + error);
		});
	}

	#endregion

	#region PLATFORM

	/// <summary>
	/// Asks for a rating once, when the second level of pack 2 starts.
	/// </summary>
	public void RateApp(int p, int l)
	{
		if (p != 2 || l != 2 || DataStorage.GetInt("RateApp", 0) == 1)
			return;
		// The flag is stored before the store opens, so later calls return early.
		DataStorage.SetInt("RateApp", 1);
		PolyPlatform.inst.OpenStoreForRating();
	}

	public string GetLeaderBoardID()
	{
		return "YOUR_LEADERBOARD_ID_" + PGBoard.inst.GetLangCode();
	}

	/// <summary>
	/// Finishing the last level of pack 1 to 4 unlocks easy, medium, hard, expert.
	/// </summary>
	public void AchievementController(int p, int l)
	{
		if (l != PGLevelDB.inst.getLastLevelPack(p))
			return;
		string[] ids = { PGVars.achievementEasy, PGVars.achievementMedium, PGVars.achievementHard, PGVars.achievementExpert };
		// Pack 1 maps to ids[0] and pack 4 to ids[3]; any other pack unlocks nothing.
		if (p >= 1 && p <= ids.Length)
			PolyPlatform.inst.UnlockAchievement(ids[p - 1]);
	}

	public void AchievementScoreController(ulong score)
	{
		if (score >= PGVars.FastAndGeniusScore)
			PolyPlatform.inst.UnlockAchievement(PGVars.achievementFastGenius);
	}

	public void FBShareStageComplete(Action onShared)
	{
		PolyPlatform.inst.SocialAppShare(onShared);
	}

	public void StageCompletedReward()
	{
		// Each call adds one to the stored share count and gives StageShareReward coins, 50 unless
		// changed.
		DataStorage.SetInt("ShareOnFB", DataStorage.GetInt("ShareOnFB", 0) + 1);
		PGUserProgress.inst.AddCoin(StageShareReward, true);
	}

	#endregion
}
