/*
 * Holds the state of the level being played: its words, the words found so far, the hint letters
 * opened and the points-per-letter value used for scoring. The active pack and level are read and
 * written straight through PGUserProgress. Setup rebuilds the words, restores any hints saved for
 * the current language and passes the words to PGSolverManager; WordFound and UseHint then update
 * that state during play. IncProgress advances the level or pack and schedules a delayed save and
 * score sync. LoadLevelData and UpdateLevelData convert between stored per-language
 * pack*1000+level codes and progress values, and PGTimer events drive the on-screen timer text and
 * colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PGSession : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; other code reaches the session only through this
    /// field.
    /// </summary>
    public static PGSession inst = null;

    /// <summary>
    /// Has no backing field, so changing the active pack or level changes PGUserProgress directly.
    /// </summary>
    public int AktifPackID
    {
        get { return PGUserProgress.inst.UserProgressPackID.Value; }
        set { PGUserProgress.inst.UserProgressPackID.Value = value; }
    }

    public int AktifLevelID
    {
        get { return PGUserProgress.inst.UserProgressLevelID.Value; }
        set { PGUserProgress.inst.UserProgressLevelID.Value = value; }
    }

    public bool isSolvedBefore = false;

    /// <summary>
    /// Points per letter, set by Setup. It multiplies both the level score and the time bonus.
    /// </summary>
    [HideInInspector]
    public int PPL;

    /// <summary>
    /// Length of the longest word from SetupWords, or -1 if the word list is empty.
    /// </summary>
    public int MaxWordLength;
    public eGameModes GameMode;
    public eGameTypes GameType;
    public bool fromLevelSelect = false;

    public bool isGameStarted
    {
        get { return GameMode == eGameModes.Started; }
    }

    /// Random words for playing game..
    [HideInInspector]
    public List<PGWord> Words = new List<PGWord>();

    /// <summary>
    /// CheckLevelIsCompleted compares the count of this list with Words.Count.
    /// </summary>
    [HideInInspector]
    public List<string> FoundedWords = new List<string>();

    /// <summary>
    /// Key is a word index in Words, value is the letter indexes inside that word. SaveUsedHints
    /// stores it under LastGameHints_ plus the language code.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, List<int>> Hints = new Dictionary<int, List<int>>();
    public Dictionary<eLanguage, DailyPuzzleDef> DailyPuzzles = new Dictionary<eLanguage, DailyPuzzleDef>();

    [HideInInspector]
    public string FBName;

    [HideInInspector]
    public string FBUserID;

    public bool isFirstTime = false;
    public bool isLevelReseted = false;

    /// <summary>
    /// Needs PGSettings.inst and PGTimer.inst to be set already; OnDestroy removes the same
    /// handlers.
    /// </summary>
    private void Awake()
    {
        inst = this;

        PGSettings.inst.OnGameLanguageChange += PGSettings_OnGameLanguageChange;

        PGTimer.inst.OnTimerPaused += Timer_OnTimerPaused;
        PGTimer.inst.OnTimerReset += Timer_OnTimerReset;
        PGTimer.inst.OnTimerResumed += Timer_OnTimerResumed;
        PGTimer.inst.OnTimerStart += Timer_OnTimerStart;
        PGTimer.inst.OnTimerStop += Timer_OnTimerStop;
        PGTimer.inst.OnTimerUpdate += Timer_OnTimerUpdate;
        PGTimer.inst.OnTimerFinised += Timer_OnTimerFinised;
    }

    /// <summary>
    /// When the countdown runs out, the hint tutorial opens unless a hint is already being shown.
    /// </summary>
    private void Timer_OnTimerFinised()
    {
        if (!PGSceneManager.inst.isShowHint)
        {
            PGSceneManager.inst.ShowHintTut();
        }
    }

    /// <summary>
    /// Pack 1 gets 20 seconds, 2 gets 40, 3 gets 60 and 4 gets 90. Any other pack gives 0.
    /// </summary>
    public int GetAktifPackGameTimer()
    {
        int timerSecond = 0;
        switch (AktifPackID)
        {
            case 1:
                timerSecond = 20;
                break;

            case 2:
                timerSecond = 40;
                break;

            case 3:
                timerSecond = 60;
                break;

            case 4:
                timerSecond = 90;
                break;
            default:
                break;
        }
        return timerSecond;
    }

    private void OnDestroy()
    {
        inst = null;
        PGSettings.inst.OnGameLanguageChange -= PGSettings_OnGameLanguageChange;

        PGTimer.inst.OnTimerPaused -= Timer_OnTimerPaused;
        PGTimer.inst.OnTimerReset -= Timer_OnTimerReset;
        PGTimer.inst.OnTimerResumed -= Timer_OnTimerResumed;
        PGTimer.inst.OnTimerStart -= Timer_OnTimerStart;
        PGTimer.inst.OnTimerStop -= Timer_OnTimerStop;
        PGTimer.inst.OnTimerUpdate -= Timer_OnTimerUpdate;
        PGTimer.inst.OnTimerFinised -= Timer_OnTimerFinised;
    }

    /// <summary>
    /// Each tick also writes the seconds to PlayerPrefs through GameTimerSave. Colour goes by the
    /// seconds left: above 15 is normal, 11 to 15 is warning and 10 or less is critical. For
    /// example, 12 fails the first two tests and lands on warning.
    /// </summary>
    private void Timer_OnTimerUpdate(int seconds)
    {
        PGVars.inst.tmGameTimer.text = seconds + "";
        GameTimerSave(seconds);
        if (seconds > 15)
        {
            PGVars.inst.tmGameTimer.color = PGVars.inst.TimerColorNormal;

        }
        else if (seconds <= 10)
        {
            PGVars.inst.tmGameTimer.color = PGVars.inst.TimerColorCritical;

        }
        else if (seconds <= 15)
        {
            PGVars.inst.tmGameTimer.color = PGVars.inst.TimerColorWarning;
        }
    }

    /// <summary>
    /// Hides the label after a 0.3s delay through PGBoard.TimedMethod, while a reset hides it at
    /// once.
    /// </summary>
    private void Timer_OnTimerStop()
    {
        PGBoard.inst.TimedMethod(.3f, () =>
        {
            PGVars.inst.tmGameTimer.gameObject.SetActive(false);
            PGVars.inst.tmGameTimer.text = string.Empty;
        });
    }

    private void Timer_OnTimerStart()
    {
        _D.Log("Timer start");
        PGVars.inst.tmGameTimer.gameObject.SetActive(true);
    }

    private void Timer_OnTimerResumed()
    {
    }

    private void Timer_OnTimerReset()
    {
        PGVars.inst.tmGameTimer.gameObject.SetActive(false);
        PGVars.inst.tmGameTimer.text = string.Empty;
    }

    private void Timer_OnTimerPaused()
    {
    }

    /// <summary>
    /// Hintleri burayla kaydediyorum words int key olarak..
    /// </summary>
    public void HintUsed(int w, int l)
    {
        // Adds the letter to the word's list, creating the list on that word's first hint;
        // repeated letters are not checked. Words must hold word w with letter l, or the indexing
        // below throws.
        if (Hints.ContainsKey(w))
        {
            Hints[w].Add(l);
        }
        else
        {
            Hints.Add(w, new List<int> { l });
        }
        Words[w].Letters[l].HintUsed = true;
    }

    public void MarkAsHintUsed(int w, int l)
    {
        Words[w].Letters[l].HintUsed = true;
    }

    /// <summary>
    /// Re-applies every stored hint to the current Words so those letters show as used after the
    /// words are rebuilt.
    /// </summary>
    public void UpdateUsedHints()
    {
        if (Hints.Keys.Count > 0)
        {
            foreach (KeyValuePair<int, List<int>> pair in Hints)
            {
                foreach (int item in pair.Value)
                {
                    MarkAsHintUsed(pair.Key, item);
                }
            }
        }
    }

    /// <summary>
    /// A game-language change reloads stored progress, coins and scores.
    /// </summary>
    private void PGSettings_OnGameLanguageChange(eLanguage Lang)
    {
        LoadLevelData();
    }

    #region LEVEL MANAGEMENT

    /// Story mode level..
    private void Start()
    {
        // Old-format data is upgraded before LoadLevelData reads the keys, but only once the
        // storage reports it is loaded.
        if (PGSceneManager.inst.DataStorage.dbLoaded)
        {
            DBUpdater();
        }
        LoadLevelData();
    }

    /// <summary>
    /// Scans words in order, skips solved ones and returns the first letter not yet hinted, or
    /// (-1,-1) when none is left. If word 0 is solved and letters 0 and 1 of word 1 are hinted, the
    /// result is (1,2).
    /// </summary>
    public HintPos GetNextHintPos()
    {
        for (int w = 0; w < Words.Count; w++)
        {
            if (Words[w].solved)
                continue;

            for (int l = 0; l < Words[w].Letters.Count; l++)
            {
                if (!Words[w].Letters[l].HintUsed)
                {
                    return new HintPos(w, l);
                }
            }
        }
        return new HintPos(-1, -1);
    }

    /// <summary>
    /// Opens the letter in the solver, then records it. Returns false when no hint position
    /// remains.
    /// </summary>
    public bool UseHint()
    {
        HintPos pos = GetNextHintPos();
        if (pos.word > -1 && pos.letter > -1)
        {
            PGSolverManager.inst.OpenLetter(pos.word, pos.letter);
            HintUsed(pos.word, pos.letter);
        }
        return (pos.word > -1 && pos.letter > -1);
    }

    /// <summary>
    /// For the words "CAT" and "HOUSE", Words gets two PGWord entries and MaxWordLength becomes 5.
    /// </summary>
    public void SetupWords(List<string> words)
    {
        Words.Clear();
        int max = -1;
        for (int i = 0; i < words.Count; i++)
        {
            PGWord word = new PGWord(words[i]);
            Words.Add(word);
            max = Math.Max(max, words[i].Length);
        }
        MaxWordLength = max;
    }

    /// <summary>
    /// Returns the first word whose name equals the input exactly, using case-sensitive
    /// string.Equals. If no word matches, Pos is -1 and isExist is false.
    /// </summary>
    public WordInfo CheckWord(string word)
    {
        WordInfo w = new WordInfo(-1, false);
        for (int i = 0; i < Words.Count; i++)
        {
            if (Words[i].Name.Equals(word))
            {
                w.isExist = true;
                w.Pos = i;
                break;
            }
        }
        return w;
    }

    /// <summary>
    /// Hints are cleared and Words rebuilt first because restored hint indexes point into the new
    /// Words. Saved hints are keyed by language only, so restoring them assumes their indexes fit
    /// the current word list.
    /// </summary>
    public void Setup(int packID, int levelID, List<string> words, int ppl, bool solvedCheck = false)
    {
        Hints.Clear();
        SetupWords(words);
        FoundedWords.Clear();

        PPL = ppl;

        /// HINTS BAKILIYOR...
        System.Object savedHints = PGSceneManager.inst.DataStorage.GetObject("LastGameHints_" + PGBoard.inst.GetLangCode(), null);
        // When nothing is stored, the session starts with an empty hint dictionary.
        if (savedHints != null)
        {
            if (savedHints is Dictionary<string, System.Object>)
            {
                /// For loading old keys..
                Dictionary<string, System.Object> hintObject = (Dictionary<string, System.Object>)savedHints;

                // Older stored form: string keys with lists of objects. Each key and value is
                // parsed with int.Parse, which throws on non-numeric text, and the letter is
                // marked at once.
                foreach (KeyValuePair<string, System.Object> item in hintObject)
                {
                    var itemlist = (List<object>)item.Value;
                    List<int> listInt = new List<int>();
                    foreach (System.Object s in itemlist)
                    {
                        listInt.Add(int.Parse(s.ToString()));
                        Words[int.Parse(item.Key)].Letters[int.Parse(s.ToString())].HintUsed = true;
                        _D.Log("lItem :" + s);
                    }
                    Hints.Add(int.Parse(item.Key), listInt);
                }
            }
            else if (savedHints is Dictionary<int, List<int>>)
            {
                // Newer form: copied into a new dictionary and marked by UpdateUsedHints below.
                Dictionary<int, List<int>> hintObject = (Dictionary<int, List<int>>)savedHints;

                Hints = new Dictionary<int, List<int>>(hintObject);
            }
        }
        else
        {
            Hints = new Dictionary<int, List<int>>();
        }

        UpdateUsedHints();
        // The solver gets the same word order as Words, so word indexes agree between the two.
        PGSolverManager.inst.Setup(packID, words.ToArray());

        isSolvedBefore = false;
    }

    /// <summary>
    /// Total letters times PPL times 5. Words of 3 and 5 letters with PPL 2 give 8 * 10 = 80.
    /// </summary>
    public int GetScoreforAktifLevel()
    {
        int LevelScore = 0;

        for (int i = 0; i < Words.Count; i++)
        {
            LevelScore += Words[i].Name.Length;
        }
        LevelScore *= PPL * 5;

        return LevelScore;
    }

    /// <summary>
    /// Pack 1 gives 5 coins, 2 gives 10, 3 gives 20 and 4 gives 40. Any other pack gives 0.
    /// </summary>
    public int GetCoinForLevel(int PackID)
    {
        int tCoin = 0;
        switch (PackID)
        {
            case 1:
                tCoin = 5;
                break;

            case 2:
                tCoin = 10;
                break;

            case 3:
                tCoin = 20;
                break;

            case 4:
                tCoin = 40;
                break;

            default:
                break;
        }
        return tCoin;
    }

    /// <summary>
    /// PPL times the seconds left; zero or negative seconds give 0. PPL 2 with 15 seconds left
    /// gives 30.
    /// </summary>
    public int GetBonusScore(int sec)
    {
        int total = 0;
        if (sec > 0)
        {
            total = PPL * sec;
        }
        else
        {
            total = 0;
        }
        return total;
    }

    /// <summary>
    /// Starts the next level only when IncProgress returns true. It returns false once the last
    /// level of the last pack is done and the completion window has opened.
    /// </summary>
    public void LoadNextLevel()
    {
        if (IncProgress())
        {
            PGSceneManager.inst.StartGame(AktifPackID, AktifLevelID, false, false);
        }
    }

    public void GameCompleted()
    {
        ShowAllLevelCompleted();
        UpdateLevelData();
        SaveLevelData();
        PGSceneManager.inst.GoHome();
    }

    /// <summary>
    /// In the last pack, finishing its last level pushes the level one past the end, runs
    /// GameCompleted, schedules a save at 2.5s and returns false. In an earlier pack, the last
    /// level rolls over to level 1 of the next pack. Otherwise only the level goes up. For example,
    /// in pack 2 with 30 levels, level 30 becomes pack 3, level 1.
    /// </summary>
    public bool IncProgress()
    {
        int AktifPackLastLevelID;
        AktifPackLastLevelID = PGLevelDB.inst.getLastLevelPack(AktifPackID);
        if (AktifPackID == PGLevelDB.inst.LastPackID)
        {
            if (AktifLevelID < AktifPackLastLevelID)
                AktifLevelID = AktifLevelID + 1;
            else if (AktifLevelID == AktifPackLastLevelID)
            {
                AktifLevelID = AktifLevelID + 1;
                GameCompleted();

                PGTaskManager.inst.TimedMethod(2.5f, () =>
                {
                    UpdateLevelData();
                    SaveLevelData();
                    PGSceneManager.inst.PWSSyncScore();
                });
                return false;
            }
        }
        else if (AktifPackID < PGLevelDB.inst.LastPackID)
        {
            if (AktifLevelID < AktifPackLastLevelID)
                AktifLevelID = AktifLevelID + 1;
            else if (AktifLevelID == AktifPackLastLevelID)
            {
                // The level is set before the pack; both write straight into PGUserProgress.
                AktifLevelID = 1;
                AktifPackID = AktifPackID + 1;

                PGEvents.FireOnStageCompleted();
            }
        }

        // Listeners get the new position at once, while storage is written and synced 2s later.
        PGEvents.FireOnLevelChanged(AktifPackID, AktifLevelID);
        isSolvedBefore = false;

        PGEvents.FireOnLevelProgressChanged(PGUserProgress.inst.UserProgressPackID.Value, PGUserProgress.inst.UserProgressLevelID.Value);
        PGTaskManager.inst.TimedMethod(2f, () =>
        {
            UpdateLevelData();
            SaveLevelData();
            PGSceneManager.inst.PWSSyncScore();
        });

        return true;
    }

    public void SyncActiveProgressToUserProgress()
    {
        isSolvedBefore = false;
    }

    public void ShowAllLevelCompleted()
    {
        PGWindow_GameCompleted.inst.Open();
    }

    /// <summary>
    /// Writes the storage through DataStorage.Save. The Update* methods set keys before calling
    /// this.
    /// </summary>
    public void SaveLevelData(bool now = false)
    {
        PGSceneManager.inst.DataStorage.Save();
    }

    private void LoadLevelData()
    {
        /// Load EN data
        int UserLevelIDdata_EN = PGSceneManager.inst.DataStorage.GetInt("UserLevel_EN", 0);
        // A stored 0 means no progress, which starts at pack 1, level 1. Both languages are loaded
        // whatever the current language is.
        if (UserLevelIDdata_EN == 0)
        {
            PGUserProgress.inst._P.PackID_EN.Value = 1;
            PGUserProgress.inst._P.LevelID_EN.Value = 1;
        }
        else
        {
            // Decodes pack*1000+level, so 3012 gives level 12 and pack 3.
            int LevelID_EN = UserLevelIDdata_EN % 1000;
            int PackID_EN = (UserLevelIDdata_EN - LevelID_EN) / 1000;
            PGUserProgress.inst._P.PackID_EN.Value = PackID_EN;
            PGUserProgress.inst._P.LevelID_EN.Value = LevelID_EN;
        }

        /// Load TR data
        int UserLevelIDdata_TR = PGSceneManager.inst.DataStorage.GetInt("UserLevel_TR", 0);
        if (UserLevelIDdata_TR == 0)
        {
            PGUserProgress.inst._P.PackID_TR.Value = 1;
            PGUserProgress.inst._P.LevelID_TR.Value = 1;
        }
        else
        {
            int LevelID_TR = UserLevelIDdata_TR % 1000;
            int PackID_TR = (UserLevelIDdata_TR - LevelID_TR) / 1000;
            PGUserProgress.inst._P.PackID_TR.Value = PackID_TR;
            PGUserProgress.inst._P.LevelID_TR.Value = LevelID_TR;
        }
        /// FIRE USER PROGRESS CHANGED..
        PGEvents.FireOnLevelDataLoaded();

        int userCoin = 0;
        userCoin = PGSceneManager.inst.DataStorage.GetInt("WP_Coin", 0);
        PGUserProgress.inst.Coin.Value = userCoin;
        PGEvents.FireOnCoinCountChanged(userCoin, true);

        /// PLAER SCORE LOADING
        ulong userScore_EN = PGSceneManager.inst.DataStorage.GetLong("UserScore_EN", 0);
        // FireOnScoreChange below sends PGUserProgress.Score, the score for the current language.
        PGUserProgress.inst._P.Score_EN.Value = userScore_EN;
        ulong userScore_TR = PGSceneManager.inst.DataStorage.GetLong("UserScore_TR", 0);
        PGUserProgress.inst._P.Score_TR.Value = userScore_TR;

        PGEvents.FireOnScoreChange(PGUserProgress.inst.Score.Value);

        /// FIRST TIME GIFT..
        int firstTime = PGSceneManager.inst.DataStorage.GetInt("WP_FirstTime", 0);
        // The gift is given only when the flag is unset and the player has no coins. The flag is
        // set before the gift so it is granted once.
        if (firstTime == 0 && PGUserProgress.inst.Coin.Value == 0)
        {
            PGSceneManager.inst.DataStorage.SetInt("WP_FirstTime", 1);
            FirstTimeCoinGift();
        }
    }

    private void FirstTimeCoinGift()
    {
        PGUserProgress.inst.AddCoin(PGVars.inst.FIRSTTIMECOIN, true);
    }

    /// <summary>
    /// Writes hints only when some exist, so an empty set leaves the earlier saved entry in place.
    /// RemoveLastGameHints writes the empty set explicitly.
    /// </summary>
    public void SaveUsedHints()
    {
        if (Hints.Keys.Count > 0)
        {
            PGSceneManager.inst.DataStorage.SetObject("LastGameHints_" + PGBoard.inst.GetLangCode(), new Dictionary<int, List<int>>(Hints));
        }
        UpdateLevelData();
        SaveLevelData(false);
    }

    /// <summary>
    /// Kept in PlayerPrefs, not DataStorage; RemoveLastGameHints sets it to -1.
    /// </summary>
    public void GameTimerSave(int sec)
    {
        PlayerPrefs.SetInt("LastGameTimer", sec);
    }

    public void RemoveLastGameHints()
    {
        Hints.Clear();
        PGSceneManager.inst.DataStorage.SetObject("LastGameHints_" + PGBoard.inst.GetLangCode(), new Dictionary<int, List<int>>(Hints));
        PlayerPrefs.SetInt("LastGameTimer", -1);
        _D.Log("Removing last game hints:..");
    }

    /// <summary>
    /// Writes progress passed in from outside, using the same encoding: pack 2, level 7 becomes
    /// 2007. It then saves and reloads the storage and fires the events. It does not call
    /// LoadLevelData, so the PGUserProgress pack and level values are not set here.
    /// </summary>
    public void UpdateLevelDataPWS(int _PackID_EN, int _PackID_TR, int _LevelID_EN, int _LevelID_TR, ulong _Score_EN, ulong _Score_TR)
    {
        int userUniqueID_EN = _PackID_EN * 1000 + _LevelID_EN;
        int userUniqueID_TR = _PackID_TR * 1000 + _LevelID_TR;

        PGSceneManager.inst.DataStorage.SetInt("UserLevel_EN", userUniqueID_EN);
        PGSceneManager.inst.DataStorage.SetInt("UserLevel_TR", userUniqueID_TR);

        PGSceneManager.inst.DataStorage.SetLong("UserScore_EN", _Score_EN);
        PGSceneManager.inst.DataStorage.SetLong("UserScore_TR", _Score_TR);

        PGSceneManager.inst.DataStorage.SetInt("WP_Coin", PGUserProgress.inst.Coin.Value);
        SaveLevelData(true);

        PGSceneManager.inst.DataStorage.Load();

        PGEvents.FireOnLevelChanged(AktifPackID, AktifLevelID);
        isSolvedBefore = false;

        PGEvents.FireOnLevelProgressChanged(PGUserProgress.inst.UserProgressPackID.Value, PGUserProgress.inst.UserProgressLevelID.Value);
        PGEvents.FireOnScoreChange(PGUserProgress.inst.Score.Value);
    }

    /// <summary>
    /// Writes only the current language's level and score keys; the coin key is shared by both
    /// languages.
    /// </summary>
    public void UpdateLevelData()
    {
        // Save Active Data
        PGSceneManager.inst.DataStorage.SetInt("UserLevel_" + PGBoard.inst.GetLangCode(), PGUserProgress.inst.GetUserProgressUniqueLevelID());
        PGSceneManager.inst.DataStorage.SetLong("UserScore_" + PGBoard.inst.GetLangCode(), PGUserProgress.inst.Score.Value);

        PGSceneManager.inst.DataStorage.SetInt("WP_Coin", PGUserProgress.inst.Coin.Value);
    }

    public void UpdateLevelScoreAndData()
    {
        PGSceneManager.inst.DataStorage.SetLong("UserScore_" + PGBoard.inst.GetLangCode(), PGUserProgress.inst.Score.Value);
        // save for SLT
        SaveLevelData(false);
    }

    #endregion LEVEL MANAGEMENT

    /// <summary>
    /// Records and solves a listed word. The completion result is returned even when the word is
    /// not in the list.
    /// </summary>
    public bool WordFound(string selected)
    {
        WordInfo w = CheckWord(selected);
        if (w.isExist)
        {
            FoundedWords.Add(selected);
            Words[w.Pos].SetSolved();
        }
        return CheckLevelIsCompleted();
    }

    public bool CheckLevelIsCompleted()
    {
        return FoundedWords.Count == Words.Count;
    }

    /// <summary>
    /// Language value * 100000 + pack * 1000 + level. Language 2, pack 3, level 12 gives 203012.
    /// IDs stay distinct only while levels are below 1000 and packs below 100.
    /// </summary>
    public int GetUniqueLevelID(int p, int l)
    {
        int tLanguage = (int)PGSettings.inst.GameLanguage;
        tLanguage = tLanguage * 100000;
        int tPackID = p * 1000;

        return tLanguage + tPackID + l;
    }

    /// <summary>
    /// Same encoding as above, using the active pack and level.
    /// </summary>
    public int GetUniqueLevelID()
    {
        int tLanguage = (int)PGSettings.inst.GameLanguage;
        tLanguage = tLanguage * 100000;
        int tPackID = AktifPackID * 1000;

        return tLanguage + tPackID + AktifLevelID;
    }

    /// <summary>
    /// For Updating Old DataBase to new changes..
    /// </summary>
    public void DBUpdater()
    {
        // Runs only when WP_Ver is missing and WP_FirstTime is set. It copies the hints stored for
        // the saved level to LastGameHints_EN or _TR, deletes every H_ key and sets WP_Ver to 120
        // so it does not run again. For an EN code of 2005, the key read is "H_102005".
        _D.Log("DB UPDATER...");
        //First we look version..
        var DS = PGSceneManager.inst.DataStorage;
        var dbVer = DS.GetInt("WP_Ver", 0);
        var dbWPFT = DS.GetInt("WP_FirstTime", 0);

        if (dbVer == 0 && dbWPFT == 1)
        {
            _D.Log("Old version DB detected. Upgrading...");
            var dbEN = DS.GetInt("UserLevel_EN", 0);
            var dbTR = DS.GetInt("UserLevel_TR", 0);

            System.Object lhEN = null;
            System.Object lhTR = null;

            if (dbEN > 0)
            {
                _D.Log("EN Last game hints upgrading...");
                string akey = string.Format("H_10{0}", dbEN);
                if (DS.hasKey(akey))
                {
                    lhEN = DS.GetObject(akey, null);
                }
                if (lhEN != null)
                    DS.SetObject("LastGameHints_EN", lhEN);
            }

            if (dbTR > 0)
            {
                _D.Log("TR Last game hints upgrading...");
                string akey = string.Format("H_20{0}", dbTR);
                if (DS.hasKey(akey))
                {
                    lhTR = DS.GetObject(akey, null);
                }
                if (lhTR != null)
                    DS.SetObject("LastGameHints_TR", lhTR);
            }
            DS.DeleteAllKeysStartWith("H_");

            DS.SetInt("WP_Ver", 120);
            DS.Save();
        }
    }

    /// <summary>
    /// Only in the last pack is the level capped at LastLevelID; in any other case the level comes
    /// back unchanged.
    /// </summary>
    public int ClampLastLevel(int PackID, int LevelID)
    {
        if (PackID == PGLevelDB.inst.LastPackID && LevelID > PGLevelDB.inst.LastLevelID)
        {
            return PGLevelDB.inst.LastLevelID;
        }
        return LevelID;
    }
}
