/*
 * Daily puzzle popup. Open marks the row of day items from PGSceneManager's daily count and solved
 * flag, registers with PGWindowManager and plays the scene manager's window intro. Close undoes
 * this once per opening, and PlayDailyPuzzle hands control to the scene manager.
 */
using UnityEngine;

public class PGWindow_DailyPuzzle : PGWindow {

	public Collider col;

	public static PGWindow_DailyPuzzle inst = null;

	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	public GameObject Window;

	public GameObject Container;
	public DailyPuzzleDayItem[] DayItems;
	public GameObject TodaySolved;
	public GameObject btnPlay;

	void Awake ()
	{
		inst = this;
	}

	/// <summary>
	/// Stops a second Close (for example from Back and a button) from removing and animating twice;
	/// Open clears it.
	/// </summary>
	bool isClosing;

	public override void Open ()
	{
		// The collider stays disabled while the window is open and is re-enabled in Close.
		col.enabled = false;
		isClosing = false;
		UpdateDailyItems ();

		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}

	void DisableAllItems ()
	{
		DayItems.PGEach ( (item)=>{item.SetFuture();} );
	}

	void UpdateDailyItems ()
	{
		DisableAllItems ();

		bool isTodaySolved = PGSceneManager.inst.DailyTodaySolved.Value == 1;
		TodaySolved.SetActive ( isTodaySolved ); 
		Container.SetActive ( !isTodaySolved );
		btnPlay.SetActive ( ! isTodaySolved );

		// When today is solved or the count is 0, every item keeps the future state set by
		// DisableAllItems.
		if ( !isTodaySolved && PGSceneManager.inst.DailyCnt > 0) 
		{
			// With DailyCnt 3 the index is 2, so items 0 and 1 are past, item 2 is current and the
			// rest are future.
			PGInt index = PGSceneManager.inst.DailyCnt - 1;

			for (int i = 0; i < DayItems.Length; i++) 
			{
				if ( i < index )
				{
					DayItems[i].SetPast();
				}
				else if( i == index )
				{
					DayItems[i].SetCurrent();
				}
				else{
					DayItems[i].SetFuture();
				}
			}
		}
	}


	public override void Close ()
	{
		if (isClosing) return;
		col.enabled = true;
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true;
	}

	public void PlayDailyPuzzle ()
	{
		PGSceneManager.inst.StartDailyPuzzle();
	}

}
