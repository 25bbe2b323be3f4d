/*
 * Reward popup shown after a daily puzzle. Open registers with the window manager and plays the
 * intro. One second later a timer adds the DAILYPUZZLEREWARD coins, spawns a particle at
 * trCoinTarget, plays a sound if effects are on and reveals the OK button. OK closes the window
 * and returns from the daily level 0.6 s later.
 */
using UnityEngine;

public class PGWindow_DailyPuzzleCompleted : PGWindow {

	public Collider col;

	public static PGWindow_DailyPuzzleCompleted inst = null;

	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	
	public GameObject Window;

	public DailyPuzzleCompletedItem dayItem;

	public Transform trCoinTarget;
	public GameObject OKButton;
	public Transform DummyCoinPos;

	int coinReward;

	void Awake ()
	{
		inst = this;
	}

	bool isClosing;

	public override void Open ()
	{

		UpdateDayItem();
		col.enabled = false;
		isClosing = false;
		
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );

		PGBoard.inst.TimedMethod( 1, ()=>{
			AnimateCoinReward();
		});
		// OK stays hidden until AnimateCoinReward shows it, so the OK path cannot run before the
		// coins are added.
		OKButton.SetActive( false );
	}

	void UpdateDayItem ()
	{
	}

	

	public void AnimateCoinReward (  )
	{
		if ( PGSettings.inst.SoundFX )
		{
			PGSceneManager.inst.AAAA_AS_Play();
		}
		
		PGUserProgress.inst.AddCoin(PGVars.inst.DAILYPUZZLEREWARD, true );

		Instantiate(PGVars.inst.pfSolvedParticle , trCoinTarget.position , Quaternion.identity );

		OKButton.SetActive( true );
	}

	public override void Close ()
	{
		if (isClosing) return;
		
		col.enabled = true;
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true;
	}

	public void OKButton_Click ()
	{
		Close ();
		// The 0.6 s delay lets the outro play before the daily level is quit.
		PGBoard.inst.TimedMethod ( 0.6f, ()=>{ PGSceneManager.inst.QuitDailyLevel();	} );
	}
}
