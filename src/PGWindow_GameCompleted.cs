/*
 * End-of-game popup. It opens and closes like the other popups, with the same isClosing guard and
 * collider toggle. Its buttons set the remote notification setting or call PolyPlatform for
 * rating, sharing and the social page.
 */
using UnityEngine;
using Facebook.Unity;

public class PGWindow_GameCompleted : PGWindow {

	public static PGWindow_GameCompleted inst = null;

	public GameObject Window;
	public GameObject WindowAndroid;

	void Awake ()
	{
		inst = this;
		// Awake overwrites Window with WindowAndroid, so the intro and outro always animate
		// WindowAndroid.
		Window = WindowAndroid;

		_g = gameObject;
		_t = transform;
	}

	void OnDestroy ()
	{
		inst = null;
		_g = null;
		_t = null;
	}


	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	bool isClosing;

	public Collider col;

	public override void Open ()
	{
		col.enabled = false;
		isClosing = false;

		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}
	

	
	public override void Close ()
	{
		if (isClosing) return;
		
		col.enabled = true;
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true;
	}

	private GameObject _g;
	private Transform _t;

	public void RemindMe_Click ()
	{
		// Only turns the setting on; nothing else is triggered here.
		PGSettings.inst.RemoteNotifications = true;
	}
	
	public void RateUS_Click ()
	{
		PolyPlatform.inst.OpenStoreForRating();
	}
	
	public void ShareFB_Click ()
	{
		PolyPlatform.inst.SocialAppShare ( null );
	}
	
	public void LikeUS_Click ()
	{
		PolyPlatform.inst.OpenBelnotorFacebook();
	}
}
