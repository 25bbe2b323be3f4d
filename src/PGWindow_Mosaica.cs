/*
 * Popup that follows the common pattern: Open disables the collider, registers with
 * PGWindowManager and plays the intro. Close re-enables the collider, unregisters and plays the
 * outro, guarded by isClosing so it runs once per opening.
 */
using UnityEngine;
using Facebook.Unity;

public class PGWindow_Mosaica : PGWindow {
	
	public static PGWindow_Mosaica inst = null;
	
	public GameObject Window;

	void Awake ()
	{
		inst = this;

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
	
}
