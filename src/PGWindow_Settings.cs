/*
 * Settings window that shows the game language and Facebook login state and stores two audio
 * slider values. Awake hooks four PGSettings change events and loads the sliders from PlayerPrefs;
 * OnDestroy unhooks the events. Each of those events re-renders the labels through UpdateSettings.
 * Open reloads settings, registers with the window manager and animates in, and Close saves the
 * sliders before animating out.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System.Collections.Generic;

public class PGWindow_Settings : PGWindow
{
    public GameObject Window ;
    public GameObject goLanguage ;
    public TextMeshPro tmUILang ;
    public TextMeshPro tmGameLang ;
    public TextMeshPro sSoundFX ;
    public TextMeshPro sFacebook ;
    public TextMeshPro tmRemoteNot ;
    public TextMeshPro tmDailyNot ;

	public static PGWindow_Settings inst = null;
	
    public override bool CanCloseByBack
    {
        get
        {
            return true;
        }
    }
	
	/// <summary>
	/// Guards Close, so a second call before the next Open does not remove and animate the window
	/// twice.
	/// </summary>
	private bool isClosing = false;
	
	public tk2dUIScrollbar bgMusic;
	public tk2dUIScrollbar soundFX;
	public Transform AudioContainer;

	void Awake ()
	{
		inst = this ;
		
		RegisterSettingsEvents();

		// Slider values are read only here, not in Open, so later opens keep whatever the sliders
		// currently hold.
		LoadSoundSettings();
	}
	
	void OnDestroy ()
	{
		inst = null ;

		UnRegisterSettingsEvents() ;
	}
	
	void UnRegisterSettingsEvents ()
	{
		PGSettings.inst.OnUILanguageChange -= Settings_OnUILanguageChange ;
		PGSettings.inst.OnGameLanguageChange -= Settings_OnGameLanguageChange ;
		PGSettings.inst.OnRemoteNotChanged -= Settings_OnRemoteNotChanged ;
		PGSettings.inst.OnLocalNotChanged -= Settings_OnLocalNotChanged ;
		
	}
	
	void RegisterSettingsEvents ()
	{
		PGSettings.inst.OnUILanguageChange += Settings_OnUILanguageChange ;
		PGSettings.inst.OnGameLanguageChange += Settings_OnGameLanguageChange ;
		PGSettings.inst.OnRemoteNotChanged += Settings_OnRemoteNotChanged ;
		PGSettings.inst.OnLocalNotChanged += Settings_OnLocalNotChanged ;
		
	}
	
	void Settings_OnLocalNotChanged (bool obj)
	{
		UpdateSettings() ;
	}
	
	void Settings_OnRemoteNotChanged (bool obj)
	{
		UpdateSettings() ;
	}
	
	void Settings_OnGameLanguageChange (eLanguage lang)
	{
		UpdateSettings() ;
	}
	
	void Settings_OnUILanguageChange (eLanguage lang)
	{
		UpdateSettings() ;
	}

    public override void Open ()
    {
		PGSettings.inst.LoadSettings(false);
        isClosing = false ;
        PGWindowManager.inst.Add( this );
        PGSceneManager.inst.IntroWindow( Window.transform );
		
		// Runs after LoadSettings, so the labels reflect the freshly loaded values.
		UpdateSettings () ;
    }

    public override void Close ()
    {
        if ( isClosing == true )
            return ;
            
		// Saving first means PlayerPrefs hold the last slider positions even if the window is
		// closed by the back action.
		saveSoundSettings();

        PGWindowManager.inst.Remove( this );
        PGSceneManager.inst.OutroWindow( Window.transform );
        isClosing = true ;

    }
    
    public void GameLanguage_Click ()
    {
        // Toggles between English and Turkish; any other current language becomes English.
        PGSettings.inst.GameLanguage = (PGSettings.inst.GameLanguage == eLanguage.English ? eLanguage.Turkish : eLanguage.English) ;
    }

    public void SoundFX_Click ()
    {

    }
    
    public void RemoteNotifications ()
    {

    }
    
    public void LocalNotifications ()
    {

    }
    
    public void UpdateSettings ()
    {
		// Only English shows the ENGLISH string, and every other language shows TURKISH. The
		// Facebook label reads LOGOUT when logged in and LOGIN otherwise.
		tmGameLang.text = (PGSettings.inst.GameLanguage == eLanguage.English ? PGLocalization.inst.GetString("ENGLISH") : PGLocalization.inst.GetString("TURKISH")) ;
        sFacebook.text = (FB.IsLoggedIn == true ? PGLocalization.inst.GetString("LOGOUT") : PGLocalization.inst.GetString("LOGIN")) ;
    }
    
	public void LoadSoundSettings()
	{
        bgMusic.Value = PlayerPrefs.GetFloat("BGMusic", 0.5f);
        // Defaults are 0.5 for music and 0.25 for effects when nothing is stored; the keys match
        // those written in saveSoundSettings.
        soundFX.Value = PlayerPrefs.GetFloat("SoundFXNew", 0.25f);
		// Hands the effects slider to the shared SFX slider handler right after its value is set.
		PGVars.inst.SFXSlider.OnScrollbarChange(soundFX);
	}
	
	public void saveSoundSettings()
	{
		PlayerPrefs.SetFloat("BGMusic", bgMusic.Value);
		PlayerPrefs.SetFloat("SoundFXNew", soundFX.Value);
	}
}
