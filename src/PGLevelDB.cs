/*
 * Loads the level packs for the current language from a JSON text asset, stores per-level solved
 * counts from parsed data, and picks today's daily puzzle in English and Turkish. Load reads packs
 * P1 through LastPackID into PGLevelPack and PGLevel objects, which getLevel and getLastLevelPack
 * then index one-based. Awake sets the singleton and subscribes Load to language changes, so the
 * packs are rebuilt whenever PGSettings reports a new language.
 */
using CYVOLIO;
using System;
using System.Collections.Generic;
using UnityEngine;
using PGMiniJSON;
using System.Linq;

#region FAKE_FLOAT_CLASS
public class PGLevelDB : MonoBehaviour
{
    #region VARIABLES

    public List<PGLevelPack> Packs = new List<PGLevelPack>();
    public List<LevelSolvedDB> LevelSolveds = new List<LevelSolvedDB>();
    public TextAsset ENDB;
    public TextAsset TRDB;
    public TextAsset DailyEN, DailyTR;

    /// <summary>
    /// Limits per language code. LastPackID and LastLevelID use the TR entry for Turkish and the EN
    /// entry for any other language.
    /// </summary>
    public Dictionary<string, eLevelDBLimit> LevelDBLimit = new Dictionary<string, eLevelDBLimit>()
    {
        {
            "EN",new eLevelDBLimit
            {
                MaxPackID=4,
                MaxLevelID=3
            }
        },
        {
            "TR",new eLevelDBLimit
            {
                MaxPackID=4,
                MaxLevelID=3
            }
        }
    };

    public static PGLevelDB inst = null;

    public int LastPackID
    {
        get { return LevelDBLimit[PGSettings.inst.GameLanguage == eLanguage.Turkish ? "TR" : "EN"].MaxPackID; }
    }

    public int LastLevelID
    {
        get { return LevelDBLimit[PGSettings.inst.GameLanguage == eLanguage.Turkish ? "TR" : "EN"].MaxLevelID; }
    }

    #endregion

    void Awake()
    {
        inst = this;
        PGSettings.inst.OnGameLanguageChange += OnGameLanguageChange;
    }

    void OnGameLanguageChange(eLanguage lang)
    {
        Load();
    }

    /// <summary>
    /// Replaces LevelSolveds with the rows under the Data key; if that key is absent, the list is
    /// left empty. A row missing LangID, Category, Level or Count throws.
    /// </summary>
    public void ParseSolvedCounts(Dictionary<string, object> data)
    {
        LevelSolveds.Clear();
        if (data.ContainsKey("Data"))
        {
            List<object> rows = (List<object>)data["Data"];
            for (int i = 0; i < rows.Count; i++)
            {
                Dictionary<string, object> row = (Dictionary<string, object>)rows[i];
                LevelSolvedDB l = new LevelSolvedDB();
                l.Lang = row["LangID"].ToString();
                l.Category = int.Parse(row["Category"].ToString());
                l.Level=int.Parse(row["Level"].ToString());
                l.Count = long.Parse(row["Count"].ToString());
                LevelSolveds.Add(l);
            }
        }
    }

    /// <summary>
    /// Linear search for the first matching row. It returns 0 when no row exists, so a missing
    /// level and a zero count look the same.
    /// </summary>
    public long GetLevelSolvedCnt(string LangCode,int Category, int Level)
    {
        for(int i = 0; i < LevelSolveds.Count; i++)
        {
            LevelSolvedDB s = LevelSolveds[i];
            if (s.Lang.Equals(LangCode) && s.Category==Category && s.Level==Level) return s.Count;
        }

        return 0;
    }

    void OnDestroy()
    {
        inst = null;
        PGSettings.inst.OnGameLanguageChange -= OnGameLanguageChange;
    }

    void Start()
    {
    }

    int dailyPuzzleLoadCount;
    public void LoadDailyPuzzle()
    {
        // DayOfYear runs from 1, so line dayOfYear - 1 holds today's entry. For example, 3
        // February is day 34 and reads line index 33.
        int dayOfYear = System.DateTime.Now.DayOfYear;

        string en = string.Empty;
        string tr = string.Empty;
        List<string> DailyPuzzlesEN = DailyEN.text.Split(new char[] { '\n' }).PGToList();
        if (dayOfYear <= DailyPuzzlesEN.Count)
        {
            en = DailyPuzzlesEN[dayOfYear - 1];
        }

        List<string> DailyPuzzlesTR = DailyTR.text.Split(new char[] { '\n' }).PGToList();
        if (dayOfYear <= DailyPuzzlesTR.Count)
        {
            tr = DailyPuzzlesTR[dayOfYear - 1];
        }

        DailyPuzzlesEN.Clear();
        DailyPuzzlesEN = null;
        DailyPuzzlesTR.Clear();
        DailyPuzzlesTR = null;
        // When the file has fewer lines than the day number, en stays empty, Split gives one
        // element, and that language's puzzle has no letters.
        string[] dpEN = en.Split(new char[] { ',' });
        string[] dpTR = tr.Split(new char[] { ',' });

        PGSession.inst.DailyPuzzles.Clear();
        // Trim also removes a trailing carriage return left by splitting on '\n' alone. The
        // earlier Clear is needed because Dictionary.Add throws on a language that is already
        // present.
        PGSession.inst.DailyPuzzles.Add(eLanguage.English, new DailyPuzzleDef
        {
            word = dpEN[0].Trim(),
            letters = dpEN.Length > 1 ? dpEN[1].Trim() : string.Empty
        });

        PGSession.inst.DailyPuzzles.Add(eLanguage.Turkish, new DailyPuzzleDef
        {
            word = dpTR[0].Trim(),
            letters = dpTR.Length > 1 ? dpTR[1].Trim() : string.Empty
        });

        dailyPuzzleLoadCount++;
   }

    public void Load()
    {
        _D.Log("LevelDB Load", false);
        int packID = PGSession.inst.AktifPackID;
        Packs.Clear();

        // The language code comes from PGBoard here, while LastPackID reads PGSettings, so the two
        // must agree.
        string lang = PGBoard.inst.GetLangCode();
        TextAsset db = null;
        if (lang == "EN")
        {
            db = ENDB;
        }
        else if (lang == "TR")
        {
            db = TRDB;
        }

        Dictionary<string, object> items = (Dictionary<string, object>)Json.Deserialize(db.text);
        // Packs are read as P1, P2 and so on up to LastPackID, so the JSON needs at least that
        // many; a missing key throws.
        for (int i = 1; i <= LastPackID; i++)
        {
            PGLevelPack pack = new PGLevelPack();
            Dictionary<string, object> packData = (Dictionary<string, object>)items["P" + i];
            if (packData.ContainsKey("Size"))
            {
                pack.Size = int.Parse(packData["Size"].ToString());
            }

            if (packData.ContainsKey("Levels"))
            {
                List<object> levels = (List<object>)packData["Levels"];
                // Level IDs come from position in the Levels array, starting at 1, and are not
                // read from the JSON.
                int nextLevelID = 1;
                foreach (object j in levels)
                {
                    Dictionary<string, object> level = (Dictionary<string, object>)j;
                    PGLevel l = new PGLevel();
                    l.LevelID = nextLevelID++;
                    l.pack = pack;

                    if (level.ContainsKey("Word"))
                    {
                        List<object> words = (List<object>)level["Word"];
                        foreach (object k in words)
                        {
                            l.words.Add(k.ToString());
                        }
                    }

                    if (level.ContainsKey("Letters"))
                    {
                        l.Generate(level["Letters"].ToString());
                    }

                    if (level.ContainsKey("PPL"))
                    {
                        l.PPL = int.Parse(level["PPL"].ToString());
                    }

                    pack.Levels.Add(l);
                }
            }
            Packs.Add(pack);
        }
    }

    /// <summary>
    /// Both IDs are one-based: pack 2, level 5 returns Packs[1].Levels[4]. IDs out of range throw.
    /// </summary>
    public PGLevel getLevel(int packID, int levelID)
    {

        _D.Log("pack:" + packID + "  level:" + levelID, false);
        _D.Log("Pack cnt: " + Packs.Count, false);
        return Packs[packID - 1].Levels[levelID - 1];
    }

    /// <summary>
    /// Returns how many levels the pack holds, which is also the ID of its last level.
    /// </summary>
    public int getLastLevelPack(int packID)
    {
        _D.Log("packID: " + packID + " pack count:" + Packs.Count, false);
        return Packs[packID - 1].Levels.Count;
    }
}
#endregion
