/*
 * Profile popup. Open fills the stat texts from PGStatManager and registers with PGWindowManager.
 * TakeScreenShot hides the close and share buttons, waits for the post-render callback and reads
 * the screen region between TLeft and BRight. It restores the buttons, saves the region as a PNG
 * in persistent data, plays a white flash and shares the file 1.5 s later.
 */
using UnityEngine;
using System.IO;
using DG.Tweening;
using Facebook.Unity;

public class PGWindow_Profile : PGWindow {

	public static PGWindow_Profile inst = null;

	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	public GameObject Window;

	public TMPro.TextMeshPro tmScore;
	public TMPro.TextMeshPro tmTotalScore;
	public TMPro.TextMeshPro tmHintUsed;
	public TMPro.TextMeshPro tmPlayed;

	public GameObject GOTapToChange;

	public GameObject PhotoSelectContainer;

	public Transform TLeft;
	public Transform BRight;

	public GameObject goClose;
	public GameObject goShare;
	public GameObject goBeyazBG;
	public tk2dBaseSprite SSFlash;



	bool isClosing;
	bool takeSS;

	public override void Close ()
	{
		if (isClosing) return;
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true;
	}

	public override void Open ()
	{
		isClosing = false;
		UpdateStats ();

		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );
	}


	void Awake ()
	{
		inst = this;
	}

	void OnDestroy ()
	{
		inst = null;
	}

	public void AnimSSFlash ()
	{
		
		SSFlash.gameObject.SetActive ( true );
		
		// Fades SSFlash from its current color to transparent white over 0.8 s. It then hides the
		// flash and restores opaque white so the next flash starts fully visible.
		DOTween.To(	()=>SSFlash.color, x=> SSFlash.color = x, new Color ( 1f, 1f, 1f, 0f ), 0.8f  ).OnComplete( ()=> {

			SSFlash.gameObject.SetActive ( false );
			SSFlash.color = new Color( 1f, 1f, 1f, 1f );
		} );
	}

	public void ShowNonScreenShotGOs () 
	{
		goClose.SetActive(true);
		goShare.SetActive(true);
	}

	public void HideNonScreenShotGOs () 
	{
		goClose.SetActive(false);
		goShare.SetActive(false);
	}

	public void PictureSelector ()
	{
	}

	public void LoadDefaultAvatar ()
	{
		PGSettings.inst.LoadPlayerAvatar();
	}

	public void LoadFBAvatar (  )
	{
		// Only starts a login when the user is not logged in; no avatar is loaded here.
		if ( !FB.IsLoggedIn ) PGFBManager.inst.LoginFB( null );
	}

	public void UpdateStats ()
	{
		// The score shown is the one for the current game language; the total covers all languages
		// PGStatManager reports.
		tmScore.text		= PGStatManager.inst.GetLangScore( PGSettings.inst.GameLanguage ).ToString();
		tmTotalScore.text	= PGStatManager.inst.GetTotalScore().ToString();
		tmHintUsed.text		= PGStatManager.inst.HintUsed.ToString ();
		tmPlayed.text		= PGStatManager.inst.GetPlayedStr();
	}

	void TakeScreenShot ()
	{
		HideNonScreenShotGOs ();
		// ReadPixels reads the rendered frame, so capturing in the post-render callback means the
		// frame that is read was drawn with the buttons hidden.
		PGPostRenderCaller.inst.PostRenderMethod ( ()=>{
			_takeScreenShot ();
			AnimSSFlash ();
		});
	}

	void _takeScreenShot ()
	{
		Vector3 tempLeft = Camera.main.WorldToScreenPoint ( TLeft.position );
		Vector3 tempRight = Camera.main.WorldToScreenPoint ( BRight.position );

		// The region runs between the TLeft and BRight markers in screen space, rounded up to
		// whole pixels; screen y grows upward, so it starts at BRight's y.
		int startX = Mathf.CeilToInt ( tempLeft.x );
		// With TLeft at screen (100, 800) and BRight at (500, 200), the read starts at (100, 200)
		// and is 400 wide and 600 high.
		int startY = Mathf.CeilToInt ( tempRight.y );

		int width = Mathf.CeilToInt ( Mathf.Abs ( tempRight.x - tempLeft.x ) );
		int height = Mathf.CeilToInt ( Mathf.Abs ( tempLeft.y - tempRight.y ) );

		Texture2D screenTexture = new Texture2D( width, height, TextureFormat.RGB24, false );
		
		screenTexture.ReadPixels( new Rect ( startX, startY , width, height), 0, 0);

		// The buttons come back as soon as the pixels are read; the encoding below does not need
		// the screen.
		ShowNonScreenShotGOs ();

		screenTexture.Apply ();
		
		byte[] dataToSave = screenTexture.EncodeToPNG();

		// The texture is destroyed once its PNG bytes exist.
		GameObject.Destroy ( screenTexture ); 

		// The file name is fixed, so each capture overwrites the previous one.
		string destination = Path.Combine( Application.persistentDataPath, "MyWPProfile" + ".png");

		File.WriteAllBytes ( destination, dataToSave );

		// The share runs 1.5 s later with a fixed message plus the platform's share URL and the
		// saved image path.
		PGBoard.inst.TimedMethod ( 1.5f, ()=> {
			_D.Log ( "share image path is :" + destination );
			PolyPlatform.inst.SocialShareImage ( "My #WordPuzzle profile! Check out:"+ PolyPlatform.inst.FBShare_SmartURL, destination );
		} );
	}

}
