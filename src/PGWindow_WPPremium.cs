/*
 * Premium offer window that the back action cannot close. Open refreshes prices before registering
 * with the window manager and animating in, and Close uses isClosing to ignore repeat calls until
 * the next Open.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System.Collections.Generic;

public class PGWindow_WPPremium : PGWindow
{
	public GameObject Window;
	
	public static PGWindow_WPPremium inst = null;
	
	public override bool CanCloseByBack
	{
		get
		{
			return false;
		}
	}
	private bool isClosing = false;

	public PGTextMesh oldPrice;
	public PGTextMesh Price;
	
	public string premiumBundleID;
	public string premiumOldPriceBundleID;

	void Awake ()
	{
		inst = this ;
    }

	public override void Open ()
	{
		isClosing = false ;
		UpdatePrices () ;
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}

	public override void Close ()
	{
		if ( isClosing )
			return ;

		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true ;
		
	}
	
	public void UpdatePrices ()
	{

	}

	public void BuyPremium ()
	{

	}

}
