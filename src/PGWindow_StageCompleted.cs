/*
 * Stage-completed window that pauses the game timer while it is shown and resumes it after
 * closing. Open disables the collider and pauses the timer one second later. Close re-enables the
 * collider and resumes the timer one second after that. Sharing to Facebook grants the stage
 * reward and closes the window 0.4 s after the share callback fires.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System.Collections.Generic;

public class PGWindow_StageCompleted : PGWindow
{
    public GameObject Window;

	public static PGWindow_StageCompleted inst = null;

	private bool isClosing = false;

	private GameObject _g ;
	private Transform _t;

	public Collider col;

	void Awake ()
	{
		inst = this ;
		_g = gameObject ;
		_t = transform ;
	}

	void OnDestroy ()
	{
		inst = null ;
		_g = null ;
		_t = null ;
	}
	
	public override bool CanCloseByBack
	{
		get
		{
			return true;
		}
	}

	public void ShareOnFB ()
	{
		PGSceneManager.inst.FBShareStageComplete(delegate {
			PGTaskManager.inst.TimedMethod( 0.4f, delegate {
				PGSceneManager.inst.StageCompletedReward () ;
				Close() ;
			}) ;
		}) ;
	}

    public override void Open()
    {

		PGTaskManager.inst.TimedMethod( 1.0f, delegate {
			PGTimer.inst.PauseIfActive () ;
		}) ;

		col.enabled = false ;
        isClosing = false;
        PGWindowManager.inst.Add(this);
        PGSceneManager.inst.IntroWindow(Window.transform);

    }

    public override void Close()
    {
        if (isClosing == true)
            return;

		col.enabled = true ;
        PGWindowManager.inst.Remove(this);
        PGSceneManager.inst.OutroWindow(Window.transform);
        isClosing = true;
		
		// The resume is scheduled through the board's TimedMethod rather than the task manager.
		PGBoard.inst.TimedMethod( 1f, delegate {
			
			PGTimer.inst.ResumeIfActive () ;
		}) ;
		
    }
}
