/*
 * Daily gameplay panel toggled only with SetActive; it stays out of PGWindowManager's list and
 * cannot be closed by Back.
 */
using UnityEngine;

public class PGWindow_GamePlayDaily : PGWindow {
	
	public static PGWindow_GamePlayDaily inst = null;
	
	public override bool CanCloseByBack {
		get {
			return false;
		}
	}
	
	public GameObject Window;
	
	void Awake ()
	{
		inst = this;
	}
	

	public override void Open ()
	{
		Window.SetActive( true );
	}
	
	public override void Close ()
	{
		Window.SetActive( false );
	}
	
	
}
