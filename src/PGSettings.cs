/*
 * Keeps player settings in PlayerPrefs and raises an event when one changes. LoadSettings, called
 * in Start, reads the values into backing fields without saving or firing events. Each public
 * setter stores its value, rewrites every setting through SaveSettings and then notifies
 * listeners. Other components, such as PGSession, subscribe through the static inst set in Awake.
 */
using System;
using UnityEngine;

public class PGSettings : MonoBehaviour
{
    public static PGSettings inst = null;

    public event Action<eLanguage> OnUILanguageChange;

    public event Action<eLanguage> OnGameLanguageChange;

    public event Action<bool> OnSoundFXChanged;

    public event Action<bool> OnRemoteNotChanged;

    public event Action<bool> OnLocalNotChanged;

    public event Action OnDefaultAvatarLoad;

    public event Action OnAvatarChange;

    public bool RemoteNotifications
    {
        get { return _RemoteNotifications; }
        // SaveSettings writes every setting, not just this one, before the event fires.
        set
        {
            _RemoteNotifications = value;
            SaveSettings();
            if (OnRemoteNotChanged != null)
                OnRemoteNotChanged(_RemoteNotifications);
        }
    }

    public string CountryCode;

    public bool LocalNotifications
    {
        get { return _LocalNotifications; }
        set
        {
            _LocalNotifications = value;
            SaveSettings();
            if (OnLocalNotChanged != null)
                OnLocalNotChanged(_LocalNotifications);
        }
    }

    [HideInInspector]
    public string _FBUserID;

    public string FBUserID
    {
        get { return _FBUserID; }
        set
        {
            _FBUserID = value;
            SaveSettings();
        }
    }

    private bool _RemoteNotifications;

    private bool _LocalNotifications;

    private eLanguage _GameLanguage;

    /// <summary>
    /// One change fires both the game-language and the UI-language events with the same value, game
    /// first.
    /// </summary>
    public eLanguage GameLanguage
    {
        get { return _GameLanguage; }
        set
        {
            _GameLanguage = value;
            SaveSettings();
            if (OnGameLanguageChange != null)
                OnGameLanguageChange(_GameLanguage);
            if (OnUILanguageChange != null)
                OnUILanguageChange(_GameLanguage);
        }
    }

    private bool _SoundFX;

    /// <summary>
    /// Always on: the getter returns true, and the setter stores true whatever value is passed,
    /// then sends it to the audio manager.
    /// </summary>
    public bool SoundFX
    {
        get { return true; }
        set
        {
            _SoundFX = true;
            SaveSettings();
            PGAudioManager.inst.SoundFX = _SoundFX;
            if (OnSoundFXChanged != null)
                OnSoundFXChanged(_SoundFX);
        }
    }

    public void FireAvatarChange()
    {
        if (OnAvatarChange != null)
            OnAvatarChange();
    }

    private void Awake()
    {
        inst = this;
    }

    private void Start()
    {
        LoadSettings();
    }

    /// <summary>
    /// A stored language of 0 or no key falls back to English. Sound and both notification flags
    /// default to on when their keys are missing.
    /// </summary>
    public void LoadSettings(bool loadavatar = true)
    {
        int _lngTest = PlayerPrefs.GetInt("GameLang", 0);
        // A stored 0 means no language was chosen, so English is used.
        if (_lngTest == 0)
        {
            _GameLanguage = eLanguage.English;
        }
        else
        {
            _GameLanguage = (eLanguage)_lngTest;
        }

        // Only a stored 1 reads as true; any other stored number reads as false.
        _SoundFX = PlayerPrefs.GetInt("SoundFX", 1) == 1 ? true : false;
        _LocalNotifications = PlayerPrefs.GetInt("LocalNot", 1) == 1 ? true : false;
        _RemoteNotifications = PlayerPrefs.GetInt("RemoteNot", 1) == 1 ? true : false;
        _FBUserID = PlayerPrefs.GetString("FBUserID", "");
    }

    /// <summary>
    /// A null FB user ID is saved as an empty string, SoundFX is always written as 1, and
    /// PlayerPrefs.Save writes everything to disk.
    /// </summary>
    public void SaveSettings()
    {
        PlayerPrefs.SetInt("GameLang", (int)GameLanguage);
        PlayerPrefs.SetInt("SoundFX", 1);
        PlayerPrefs.SetInt("RemoteNot", (RemoteNotifications == true) ? 1 : 0);
        PlayerPrefs.SetInt("LocalNot", (LocalNotifications == true) ? 1 : 0);
        PlayerPrefs.SetString("FBUserID", _FBUserID ?? "");
        PlayerPrefs.Save();
    }

    public void LoadPlayerAvatar()
    {
        _D.Log("loading avatar");
        PGAvatarLoad.inst.LoadPlayerAvatar(true);
        FireAvatarChange();
    }

    public void FireLoadDefaultAvatar()
    {
        if (OnDefaultAvatarLoad != null)
            OnDefaultAvatarLoad();
    }
}
