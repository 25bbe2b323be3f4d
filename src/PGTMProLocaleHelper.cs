/*
 * Keeps one TextMeshPro text in step with the localization table. Once Register subscribes it,
 * every language change replaces the text with the string for LocaleKey, which is empty when the
 * key is missing.
 */
using UnityEngine;
using TMPro;

public class PGTMProLocaleHelper : MonoBehaviour
{

    public string LocaleKey;
    public TextMeshPro tmText;

    public void SetText(string text)
    {
        tmText.text = text;
    }

    public void Register()
    {
        PGLocalization.inst.OnLanguageChange += OnLanguageChange;
    }

    void OnDestroy()
    {
        if (PGLocalization.inst != null)
            PGLocalization.inst.OnLanguageChange -= OnLanguageChange;
    }

    void OnLanguageChange(eLanguage lang)
    {
        SetText(PGLocalization.inst.GetString(LocaleKey));
    }
}
