/*
 * Popup offering hint rewards. Open first refreshes which reward markers show from counters in the
 * scene manager's DataStorage. It then registers with PGWindowManager and plays the intro. Close
 * runs once per opening.
 */
using UnityEngine;

public class PGWindow_GetMoreHints : PGWindow {

	public static PGWindow_GetMoreHints inst = null;

	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	public GameObject window;

	void Awake ()
	{
		inst = this;
	}

	void OnDestroy ()
	{
		inst = null;
	}



	bool isClosing;
	bool isOpened;

	public override void Open ()
	{
		// Markers are refreshed on every Open, so counter changes made while the window was closed
		// appear the next time it opens.
		UpdateGifts ();
		isClosing = false;
		isOpened = true;
		
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( window.transform );
	}
	
	
	
	public override void Close ()
	{
		if (isClosing) return;
		
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( window.transform );
		isOpened = false;
		isClosing = true;
	}

	public GameObject _ginvFriends;
	public GameObject _gLikeUS;
	public GameObject _gShareFB;
	public GameObject _gInstNokta;

	public void UpdateGifts ()
	{
		var ds = PGSceneManager.inst.DataStorage;
		int invites = ds.GetInt( "InvFBFriends", 0 );
		int likes = ds.GetInt( "LikeUsFB", 0 );
		int shares = ds.GetInt( "ShareOnFB", 0 );

		// Friend invites and shares need 3 or more (a count of 2 keeps the marker hidden); a like
		// needs at least 1.
		_ginvFriends.SetActive( invites > 2 );
		_gLikeUS.SetActive( likes > 0 );
		_gShareFB.SetActive( shares > 2 );
	}
	
	public void CoinAddedEffect ()
	{


	} 
}
