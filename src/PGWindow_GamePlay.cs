/*
 * Gameplay panel that is shown and hidden only through SetActive; it never registers with
 * PGWindowManager, so it leaves the overlay and timer alone.
 */
using UnityEngine;

public class PGWindow_GamePlay : PGWindow {

	public static PGWindow_GamePlay inst = null;
	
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

	
    public override void Open()
    {
        Window.SetActive(true);

    }
    public override void Close()
    {

        Window.SetActive(false);
	}
}
