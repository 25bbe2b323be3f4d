/*
 * Popup that only registers with PGWindowManager and plays the intro on Open, and unregisters and
 * plays the outro on Close.
 */
using UnityEngine;

public class PGWindow_FBConnectReminder : PGWindow {

	public static PGWindow_FBConnectReminder inst = null;

	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	public GameObject Window;

	void Awake ()
	{
		inst = this;
	}


	public override void Open ()
	{
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}

	public override void Close ()
	{
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
	}

}
