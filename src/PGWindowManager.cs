/*
 * Tracks which popup windows are open and dims the scene behind them. Windows call Add when they
 * open and Remove when they close, and each call ends in CheckOverlay. CheckOverlay pauses PGTimer
 * and fades the overlay in while any window is open. Once the list is empty it fades the overlay
 * out and resumes the timer. Escape calls Back, which closes the newest window if that window
 * allows it; a second press within 0.8 s saves PlayerPrefs and quits.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PGWindowManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it must run before any window calls Add or Remove through it.
	/// </summary>
	public static PGWindowManager inst = null;

	public PGWindow ActiveWindow;
	public tk2dBaseSprite Overlay;

	/// <summary>
	/// Kept in the order windows were added, so the last entry is the topmost window that Back acts
	/// on.
	/// </summary>
	List<PGWindow> Windows = new List<PGWindow>();

	public void SendSwipeEvent ( eUIDirection dir)
	{
	}

	internal void SendClickEvent ( eTVOSButtons button )
	{
	}
	
	void Awake ()
	{
		inst = this;
	}

	public void Add ( PGWindow win)
	{
		// The Contains check keeps duplicates out. Re-adding a listed window leaves ActiveWindow
		// unchanged but still replays the overlay intro.
		if ( !Windows.Contains(win)) {
			Windows.Add (win);
			ActiveWindow = win;
		}

		CheckOverlay();
		PrintWindows();
	}

	/// <summary>
	/// Counts Escape presses; a timer resets it to 0 0.8 s after a first press.
	/// </summary>
	int cnt;
	public void Back ()
	{

		// Closing a window here normally runs its Close, which calls Remove and so CheckOverlay;
		// the later CheckOverlay covers the case where nothing was closed.
		PGWindow lastWin = Windows.PGLastOrDefault();

		if ( lastWin != null )
		{
			if (lastWin.CanCloseByBack )
				lastWin.Close();
		}

        CheckOverlay();
    }

	public void Remove( PGWindow win)
	{
		if ( Windows.Contains(win)){
			Windows.Remove(win);
		}

		CheckOverlay();
		PrintWindows();
	}

	public void CheckOverlay()
	{
		if ( Windows.Count >0 )
		{
			PGTimer.inst.PauseIfActive();
			// Runs on every Add and Remove while windows remain, so the overlay fades in again
			// from zero each time.
			Overlay_Intro();
		}
		else
		{
			Overlay_Outro();
			PGTimer.inst.ResumeIfActive();
		}
	}
	
	public void Overlay_Intro()
	{
		Overlay.gameObject.SetActive(true);
		// Alpha is forced to 0 first, so the tween always fades from transparent to 0.75 over 0.5
		// s.
		Overlay.color = Overlay.color.PGColorNewAlpha ( 0 );
		
		DOTween.ToAlpha ( ()=> Overlay.color, x=> Overlay.color = x, 0.75f, 0.5f );
	}
	
	public void Overlay_Outro()
	{
		// Waits 0.25 s, fades to transparent over 0.5 s, then deactivates the overlay.
		DOTween.ToAlpha ( ()=> Overlay.color, x=> Overlay.color = x, 0f, 0.5f )
			.SetDelay(0.25f)
				.OnComplete( ()=>{
					Overlay.gameObject.SetActive(false);
				});
	}

	void Update ()
	{
		if ( Input.GetKeyDown (KeyCode.Escape) )
		{
			Back();
			cnt++;
			// First press makes cnt 1 and schedules the reset. A second press before that reset
			// makes cnt 2 and quits, after Back has already run once more.
			if(cnt>=2)
			{
				PlayerPrefs.Save();
				Application.Quit();
			}
			else
			{
				PGBoard.inst.TimedMethod( 0.8f,()=>{
					cnt = 0;
				} );
			}
		}
	}
	public void PrintWindows()
	{
	}
}
