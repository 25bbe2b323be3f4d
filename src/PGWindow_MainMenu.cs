/*
 * Main menu panel. It shows the player's progress text and refreshes it when level progress or the
 * language changes. Open activates the menu and closes the daily puzzle popup and the gameplay
 * panel. Close hides the menu and resets the hourly reward parent's rotation.
 */
using UnityEngine;

public class PGWindow_MainMenu : PGWindow {
	
	public static PGWindow_MainMenu inst = null;
	
	public override bool CanCloseByBack {
		get {
			return false;
		}
	}

	public GameObject Window;

	public TMPro.TextMeshPro tmProgress;

	void Awake ()
	{
		inst = this;


		// These subscriptions need PGLocalization.inst to exist when Awake runs; OnDestroy removes
		// them.
		PGEvents.OnLevelProgressChanged +=	OnLevelProgressChanged;
		PGLocalization.inst.OnLanguageChange +=OnLanguageChange;
	}

	void Start ()
	{

	}

	void OnLanguageChange (eLanguage obj)
	{
		_D.Log ("OnGameLanguageChange");
		UpdateProgress();
	}

	void OnDestroy ()
	{
		PGEvents.OnLevelProgressChanged -=	OnLevelProgressChanged;


		// The null check lets teardown succeed when the localization instance is already gone.
		if ( PGLocalization.inst != null ) {
			PGLocalization.inst.OnLanguageChange -=OnLanguageChange;
		}
	}

	void OnLevelProgressChanged (int arg1, int arg2)
	{
		_D.Log( "OnLevelProgressChanged");
		UpdateProgress();
	}

	public void UpdateProgress ()
	{
		string progress = string.Empty;

		// The game counts as completed only on the last pack with a level ID past LastLevelID.
		if ( PGUserProgress.inst.UserProgressPackID.Value == PGLevelDB.inst.LastPackID && PGUserProgress.inst.UserProgressLevelID.Value > PGLevelDB.inst.LastLevelID )
		{
			progress = PGLocalization.inst.GetString( "COMPLETED");
		}
		else
		{
			// The pack ID is shown plus one and repeated on both sides of a small x. Level 4 in
			// pack 0 gives the localized LEVEL text, then ": 4 - (1<size=3>x</size>1)".
			progress = string.Format( "{0}: {1} - ({2}<size=3>x</size>{2})", PGLocalization.inst.GetString("LEVEL") ,PGUserProgress.inst.UserProgressLevelID.Value, PGUserProgress.inst.UserProgressPackID.Value + 1  );
		}

		tmProgress.text = progress;
	}

    public override void Open()
    {
        Window.SetActive(true);
        // Uses the other windows' inst fields, so their Awake must already have run.
        PGWindow_DailyPuzzle.inst.Close();
        PGWindow_GamePlay.inst.Close();
    }
    public override void Close()
    {
        Window.SetActive(false);
		PGVars.inst.goHourlyRewardParent.transform.PGResetEulerAngles();
    }
}
