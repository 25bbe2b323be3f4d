/*
 * Shop window that offers rewarded video ads and plays a coin particle effect when one completes.
 * Awake subscribes to the platform's V4VC completion event and OnDestroy unsubscribes. Open and
 * Close register with the window manager and animate the window, and isOpened stops the effect
 * from spawning while the window is closed.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System.Collections.Generic;

public class PGWindow_Shop : PGWindow
{
	public GameObject Window ;
	public GameObject Window_WEBGL ;
	
	public static PGWindow_Shop inst = null;
	
	public override bool CanCloseByBack
	{
		get
		{
			return true;
		}
	}
	private bool isClosing = false;
	private bool isOpened = false;

	void Awake ()
	{
		inst = this ;
		
		PolyPlatform.inst.OnV4VC_Completed += OnV4VC_Completed;
	}

	private void OnV4VC_Completed (bool arg1, int arg2)
	{
		CoinAddedEffect();
	}

	void OnDestroy ()
	{
		inst = null ;

		PolyPlatform.inst.OnV4VC_Completed -= OnV4VC_Completed;
	}

	public override void Open ()
	{
		
		isClosing = false;
		isOpened = true;
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}

	public override void Close ()
	{
		if ( isClosing )
			return ;

		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isOpened = false;
		isClosing = true ;

	}
	
	public GameObject goWatchClip;
	
	public Transform trCoinAmount;
	public void CoinAddedEffect ()
	{
		if(isOpened) {
			Instantiate(PGVars.inst.pfSolvedParticle,trCoinAmount.position, Quaternion.identity);
		}
	}
	
	private int WatchedADs = 0;
	public void WatchVideoClip ()
	{
		if ( PGSceneManager.inst.CheckInternet() == true ) 
		{
			if(PolyPlatform.inst.isV4VCAvailable()){
			    WatchedADs++;
				// The counter only ever increases, so on the third accepted request WatchedADs
				// reaches 3 and the button is hidden for the rest of this component's life, though
				// that ad still shows.
				if(WatchedADs>=3){
					goWatchClip.SetActive(false);
				}
				PolyPlatform.inst.Show_V4VC_AD();
				
			}else{
				PGMessageBoxManager.inst.ShowMessage("Word Puzzle", PGLocalization.inst.GetString("NOADSAVAIL"),true,false,false, "OK", "Cancel", null,null) ;
			}
		} else {
			PGMessageBoxManager.inst.ShowMessage("Word Puzzle", PGLocalization.inst.GetString("NOINT"),true,false,false, "OK", "Cancel", null,null) ;
		}
	}
}
