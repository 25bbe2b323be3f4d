/*
 * Loads key==value string tables for the current game language and tells subscribed text helpers
 * to refresh. Awake publishes the instance and follows the settings' language event. Start
 * registers every assigned helper and then calls SetLanguage, which reloads LangDefs from the
 * matching TextAsset and raises OnLanguageChange so each helper pulls its string through
 * GetString. Helpers must subscribe before that first SetLanguage call or they miss the initial
 * text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PGLocalization : MonoBehaviour
{
    public event Action<eLanguage> OnLanguageChange;

    [HideInInspector]
    public Dictionary<eLanguage, string> Langs = new Dictionary<eLanguage, string>();
    [HideInInspector]
    public Dictionary<string, string> LangDefs = new Dictionary<string, string>();

    [HideInInspector]
    public eLanguage CurrentLang;
    public eLanguage DefaultLanguage = eLanguage.English;

    public PGTMProLocaleHelper[] localeHelpers;

    public TextAsset Locale_Turkish;
    public TextAsset Locale_English;

    public static PGLocalization inst = null;

    void Awake()
    {
        inst = this;
        // PGSettings.inst must already exist here; from then on, every game language change
        // reloads the definitions through SetLanguage.
        PGSettings.inst.OnGameLanguageChange += OnUILanguageChange;
    }

    void OnUILanguageChange(eLanguage lang)
    {
        SetLanguage(lang);
    }

    void OnDestroy()
    {
        inst = null;
        PGSettings.inst.OnGameLanguageChange -= OnUILanguageChange;
    }

    // Use this for initialization
    void Start()
    {
        RegisterHelpers();
    }

    public void RegisterHelpers()
    {
        // Each call subscribes the helpers again, so calling this twice makes every helper handle
        // each change twice.
        localeHelpers.PGEach((h) =>
        {
            if (h != null)
            {
                h.Register();
            }
        });

        SetLanguage(PGSettings.inst.GameLanguage);
    }

    public void RegisterLang(eLanguage lang, string code)
    {
        // The first code given for a language is kept; later calls for the same language are
        // ignored.
        if (!Langs.ContainsKey(lang))
        {
            Langs.Add(lang, code);
        }
    }

    public void SetLanguage(eLanguage lang)
    {
        CurrentLang = lang;

        // Definitions are reloaded before the event fires, so listeners calling GetString already
        // see the new language.
        LoadLangDefs();

        FireLanguageChange();
    }

    public void FireLanguageChange()
    {
        if (OnLanguageChange != null)
            OnLanguageChange(CurrentLang);
    }

    public string GetString(string key)
    {
        if (LangDefs.ContainsKey(key))
        {
            return LangDefs[key];
        }
        else
        {
            Debug.Log("PGLocalization: Key->" + key + " is not found in Language->" + CurrentLang.ToString());
            return string.Empty;
        }

    }

    public void LoadLangDefs()
    {
        TextAsset lang_asset = null;
        switch (CurrentLang)
        {
            case eLanguage.English:
                lang_asset = Locale_English;
                break;
            case eLanguage.Turkish:
                lang_asset = Locale_Turkish;
                break;
            default:
                break;
        }

        if (lang_asset != null)
        {
            // The table is cleared only when an asset exists; a language with no asset keeps the
            // previous table.
            LangDefs.Clear();

            string[] defs = lang_asset.text.Split(';');

            for (int i = 0; i < defs.Length; i++)
            {
                // Asset text is ';'-separated 'key==value' pairs, so " HELLO == Merhaba ;" yields
                // key "HELLO" and value "Merhaba". Parts past the second are dropped, and a
                // repeated key makes Add throw.
                string[] keys = defs[i].Split(new string[] { "==" }, StringSplitOptions.RemoveEmptyEntries);
                if (keys.Length < 2)
                    continue;
                LangDefs.Add(keys[0].Trim(), keys[1].Trim());
            }
        }
        else
        {
            Debug.Log("file is null");
        }
    }
}
