/*
 * Fetches a JSON list of promoted apps when the component wakes. It keeps the entries for this
 * platform other than the running app and downloads each entry's splash and icon PNGs into a disk
 * cache, one at a time. When the queue drains, the list button is enabled and OnAppListReady
 * fires. From then on, callers can show a full-screen promotion (the featured app first, then a
 * rotation) or a scrolling list of cached icons, and tapping an image opens that app's store page.
 * PGTextureExtension stores and finds the cached images under Application.persistentDataPath.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using MiniJSON;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public class BriroTecFramework : MonoBehaviour
{
	public const string PWSServerUrl = "https://cloud.promo.example";
	public const string PWSPath = "/brirotec";
	public const string PWSImagePath = "/imgs/";
	public event Action OnReadytoShow;
	public event Action OnAppListReady;
	public event Action OnAppPageWillShow;
	public event Action OnAppPageWillClose;
		
	public tk2dCamera UICamera;
	public GameObject PolyAppParent;
	public GameObject AppPage;
	public GameObject AppList;
	public Transform AppListContent;
	public tk2dUIScrollableArea AppListScroll;
	public Transform AppPageContent;
	#region  Next Gen UI Components 
	public TMPro.TextMeshPro txDidYouTry;
	#endregion 
	public GameObject AppListButton;
	List<PolyAppListItem> Apps = new List<PolyAppListItem> ();

	public Queue<AppQueueItem> DownloadQueue = new Queue<AppQueueItem> ();
	private int MyAppID;
	public static BriroTecFramework inst = null;

	public bool isInternetAvailable {
		get{ 
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}

	/// <summary>
	/// Sets the static instance and requests the list; CheckApps reads PolyAnalytics.inst, so that
	/// component must already have run its Awake.
	/// </summary>
	void Awake ()
	{
		inst = this;
		CheckApps ();
	}

	void CheckApps ()
	{
		// With no network the list is never requested, so Apps stays empty and both show methods
		// do nothing.
		if (!isInternetAvailable)
			return;
		MyAppID = Convert.ToInt32 (PolyAnalytics.inst.AppID);
		StringBuilder sb = new StringBuilder ();
		sb.Append (PWSServerUrl);
		sb.Append (PWSPath);
		string url = sb.ToString ();
		HttpGet (url, success => {
			ParseList (success);		
		}, error => {
			Debug.Log ("BriroTec: error on checking updates..." + error);
		});
	}

	/// <summary>
	/// Set on the first CreateAppList; after that ShowAppList only reactivates the built list, so
	/// icons cached later are not added to it.
	/// </summary>
	private bool isAppListCreated = false;

	/// <summary>
	/// Only a body starting with "[{", a JSON array of objects, is parsed; anything else is logged
	/// and leaves Apps unchanged. Every key read with the indexer must be present (a missing one
	/// throws KeyNotFoundException), and the ID and OrderID values must be integer text.
	/// </summary>
	void ParseList (string data)
	{
		if (data.StartsWith ("[{")) {
			Apps.Clear ();
			List<object> clist = PGMiniJSON.Json.Deserialize (data) as List<object>;

			for (int i = 0; i < clist.Count; i++) {
				Dictionary<string,object> appitem = (Dictionary<string,object>)clist [i];
				string iSID = appitem ["PolyID_iOS"].ToString ();
				string aSID = appitem ["PolyID_Android"].ToString ();
				// A flag is true only for the text "1"; "0", "true" or any other value gives
				// false.
				bool iOSEnabled = appitem ["iOS"].ToString () == "1" ? true : false;
				bool AndroidEnabled = appitem ["Android"].ToString () == "1" ? true : false;
				bool AmazonEnabled = appitem ["Amazon"].ToString () == "1" ? true : false;
				bool isValid;
				// In the macOS editor isIOS and isAndroid are both true, so an entry there is kept
				// only if both platform flags are set.
				bool isIOS = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor;
				bool isAndroid = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor;
				if (isIOS && !iOSEnabled)
					continue;
				if (isAndroid && !AndroidEnabled)
					continue;
						
				// Drops the running app's own entry by comparing its per-platform ID with the
				// analytics IDs; in the editor the entry is kept if either ID differs.
				isValid = (isIOS && iSID != PolyAnalytics.inst.AppID_IOS) || (isAndroid && aSID != PolyAnalytics.inst.AppID_Android);
				if (isValid) {
					PolyAppListItem item = new PolyAppListItem ();
					item.PolyID_iOS = Convert.ToInt32 (appitem ["PolyID_iOS"].ToString ());
					item.PolyID_Android = Convert.ToInt32 (appitem ["PolyID_Android"].ToString ());
					item.AppName = appitem ["AppName"].ToString ();
					item.Enabled = appitem ["Enabled"].ToString () == "1" ? true : false;
					item.Featured = appitem ["Featured"].ToString () == "1" ? true : false;
					item.New = appitem ["New"].ToString () == "1" ? true : false;
					item.iOSEnabled = iOSEnabled;
					item.AndroidEnabled = AndroidEnabled;
					item.AmazonEnabled = AmazonEnabled;
					item.IconURL = appitem ["IconURL"].ToString ();
					item.Splash = appitem ["Splash"].ToString ();
					item.iOSAppID = appitem ["iOSAppID"].ToString ();
					item.AndroidBundID = !appitem.ContainsKey ("AndroidBundID") || appitem ["AndroidBundID"] == null ? string.Empty : appitem ["AndroidBundID"].ToString ();
					item.OrderID = Convert.ToInt32 (appitem ["OrderID"].ToString ());
					item.isApp = appitem ["isApp"].ToString () == "1" ? true : false;
					Apps.Add (item);
				}
			}
			QueueDownloadTextures ();
		} else {
			Debug.Log ("BriroTec: invalid Json format");
		}
	}


	/// <summary>
	/// True once the stored featured app is AppID and its count has reached 3, that is after
	/// IncFeaturedCount has allowed it three times.
	/// </summary>
	public bool GetFeaturedShowInfo (int AppID)
	{
		bool retval = false;
		int IP = PlayerPrefs.GetInt ("PGA_Featured_APPID", 0);
		if (AppID == IP) {
			int IC = PlayerPrefs.GetInt ("PGA_Featured_Count", 0);
			if (IC >= 3) {
				return true;
			}
		}
		return retval;
	}

	/// <summary>
	/// Counts showings of the featured app in PlayerPrefs and returns whether one more is allowed.
	/// A new AppID replaces the stored one and starts at 1; the same ID then goes to 2 and 3, and
	/// the fourth call computes 4, stores nothing and returns false, as every later call does until
	/// another ID is passed.
	/// </summary>
	public bool IncFeaturedCount (int AppID)
	{
		bool retval = true;
		int IP = PlayerPrefs.GetInt ("PGA_Featured_APPID", 0);
		if (AppID == IP) {
			
			int IC = PlayerPrefs.GetInt ("PGA_Featured_Count", 0);
			IC++;
			if (IC < 4) {
				PlayerPrefs.SetInt ("PGA_Featured_Count", IC);
			} else {
				retval = false;
			}
		} else {
			PlayerPrefs.SetInt ("PGA_Featured_APPID", AppID);
			PlayerPrefs.SetInt ("PGA_Featured_Count", 1);
		}

		return retval;

	}

	/// <summary>
	/// Prefers the first featured entry while IncFeaturedCount allows it, otherwise falls back to
	/// the rotation. If the chosen image is not cached yet nothing appears, but the featured count
	/// has still gone up.
	/// </summary>
	public void ShowFullScreenIfReady ()
	{
		if (Apps.Count > 0) {
			var filter = Apps.PGWhere (app => app.Featured);
			if (filter.Count > 0) {
				var app = filter [0];
				if (IncFeaturedCount (app.PolyID)) {
					if (!string.IsNullOrEmpty (app.Splash)) {
						if (PGTextureExtension.CheckTextureIsCached (app.Splash)) {
							ShowAppPage (app, true, true);
						}
					} else {
						if (PGTextureExtension.CheckTextureIsCached (app.IconURL)) {
							ShowAppPage (app, false, true);
						}
					}
				} else {
					ShowRotationApp ();
				}
			} else {
				ShowRotationApp ();
			}
		}
	}

	/// <summary>
	/// Picks the entry at the stored counter modulo the list size: with a counter of 7 and 3 apps
	/// it shows Apps[1]. The counter advances even when that image is not cached, so the next call
	/// moves on. This private method is called only when Apps is non-empty, which keeps the modulo
	/// from dividing by zero.
	/// </summary>
	void ShowRotationApp ()
	{
		int opc = PlayerPrefs.GetInt ("PGA_AppRotation", 0);
		int rc = opc % Apps.Count;
		if (rc < Apps.Count) {
			var app = Apps [rc];
			if (!string.IsNullOrEmpty (app.Splash)) {
				if (PGTextureExtension.CheckTextureIsCached (app.Splash)) {
					ShowAppPage (app, true, false);
				}
			} else {
				if (PGTextureExtension.CheckTextureIsCached (app.IconURL)) {
					ShowAppPage (app, false, false);
				}
			}
		}
		opc++;
		PlayerPrefs.SetInt ("PGA_AppRotation", opc);
	}

	public void BelnotorWeb ()
	{
		Application.OpenURL ("http://www.promo.example");
	}

	/// <summary>
	/// Queues the splash (when the entry has one) and the icon of each entry whose file is not
	/// cached, keyed by the same string the cache file is named after, then starts draining the
	/// queue.
	/// </summary>
	void QueueDownloadTextures ()
	{
		//queue textures
		for (int i = 0; i < Apps.Count; i++) {
			var app = Apps [i];
			if (!string.IsNullOrEmpty (app.Splash)) {
				if (!PGTextureExtension.CheckTextureIsCached (app.Splash)) {
					DownloadQueue.Enqueue (new AppQueueItem () {
						url = GetUrl (app.Splash),
						key = app.Splash
					});
				}
			}
			if (!PGTextureExtension.CheckTextureIsCached (app.IconURL)) {
				DownloadQueue.Enqueue (new AppQueueItem () {
					url = GetUrl (app.IconURL),
					key = app.IconURL
				});
			}
		}
		ProcessQueue ();
	}

	public string GetUrl (string p)
	{
		return string.Format ("{0}{1}{2}.png", PWSServerUrl, PWSImagePath, p);
	}

	/// <summary>
	/// Downloads one item at a time: the next one starts only from the previous one's completion
	/// callback. When the queue is empty and Apps has entries, the list button is enabled and
	/// OnAppListReady is raised; with nothing to download this happens at once.
	/// </summary>
	void ProcessQueue ()
	{

		if (DownloadQueue.Count > 0) {
			var app = DownloadQueue.Dequeue ();
			DownloadTexture (app.url, app.key, complete => {
				ProcessQueue ();
			}, error => {
				Debug.Log ("error" + error + " "+app.url);
			});
		} else {
			if (Apps.Count > 0) {
				if (AppListButton != null) {
					AppListButton.SetActive (true);
				}
				if (OnAppListReady != null) {
					OnAppListReady ();
				}

			}
		}
	}

	public void ShowAppPage (PolyAppListItem app, bool isFullscreen, bool isNewApp)
	{
		if (OnAppPageWillShow != null)
			OnAppPageWillShow ();

		PolyAppParent.SetActive (true);
		AppPage.SetActive (true);
		txDidYouTry.text = string.Format ("Did you try our new {0}?", app.isApp ? "app" : "game");

		bool isCached = isFullscreen ? PGTextureExtension.CheckTextureIsCached (app.Splash) : PGTextureExtension.CheckTextureIsCached (app.IconURL);

		if (isCached) {
			// The logo of an earlier showing is removed, so AppPageContent holds only this one.
			AppPageContent.PGDestroyAllChilds ();
			GameObject appLogo = new GameObject ("AppLogo");
			appLogo.layer = LayerMask.NameToLayer ("APPLIST");
			appLogo.transform.SetParent (AppPageContent);
			appLogo.transform.localScale = PGVector3.Same (1.3f);
			SpriteRenderer appLogoRenderer = appLogo.AddComponent<SpriteRenderer> ();
			BoxCollider appBoxCollider = appLogo.AddComponent<BoxCollider> ();
			appBoxCollider.size = new Vector3 (5.1f, 2.55f, .06f);
			var tex2 = LoadTexture (isFullscreen ? app.Splash : app.IconURL);
			// Centre pivot at 100 pixels per unit, so a 510-pixel-wide image is 5.1 units wide
			// before the 1.3 scale.
			Sprite sprite = Sprite.Create (tex2, new Rect (0, 0, tex2.width, tex2.height), new Vector2 (.5f, .5f), 100);
			appLogoRenderer.sprite = sprite;
			appLogo.transform.PGResetPosition ();
			appLogo.transform.PGSetLocalPosZ (-0.3f);
			tk2dUIItem lItem = appLogo.AddComponent<tk2dUIItem> ();
			tk2dUITweenItem tweenItemLogo = appLogo.AddComponent<tk2dUITweenItem> ();
			tweenItemLogo.onDownScale = PGVector3.Same (1.25f);
			// Tapping opens the store page for the current platform and closes the panel; on any
			// other platform the URL stays empty.
			lItem.OnClick += () => {
				string url = string.Empty;
				if (Application.platform == RuntimePlatform.Android) {
					url = "https://play.google.com/store/apps/details?id=" + app.AndroidBundID;
				} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor) {
					url = "https://itunes.apple.com/app/id" + app.iOSAppID;
				}
				Application.OpenURL (url);
				CloseAppFullScreen ();
			};
		}
	}

	public void ShowAppList ()
	{
		if (Apps.Count <= 0)
			return;

		if (OnAppPageWillShow != null)
			OnAppPageWillShow ();
		PolyAppParent.SetActive (true);

		if (isAppListCreated) {
			AppList.SetActive (true);
		} else {
			CreateAppList ();
		}
		
	}


	/// <summary>
	/// Stacks one tappable icon per cached entry down the scroll content, starting at y = -1.52 and
	/// stepping -3.75, so icons sit at -1.52, -5.27, -9.02 and so on. Entries without a cached icon
	/// are skipped without leaving a gap.
	/// </summary>
	void CreateAppList ()
	{
		isAppListCreated = true;
		float START_POS = -1.52f;

		float CurrentY = START_POS;

		float StepY = -3.75f;


		int itemCount = 0;
		AppList.SetActive (true);
		Apps.PGEach (app => {
			if (PGTextureExtension.CheckTextureIsCached (app.IconURL)) {
				itemCount++;
				GameObject appLogo = new GameObject ("AppLogo");
				appLogo.transform.localScale = PGVector3.Same (1.3f);
				SpriteRenderer appLogoRenderer = appLogo.AddComponent<SpriteRenderer> ();
				BoxCollider appBoxCollider = appLogo.AddComponent<BoxCollider> ();
				appBoxCollider.size = new Vector3 (5.1f, 2.55f, .06f);
				var tex2 = LoadTexture (app.IconURL);
				Sprite sprite = Sprite.Create (tex2, new Rect (0, 0, tex2.width, tex2.height), new Vector2 (.5f, .5f), 100);
				appLogoRenderer.sprite = sprite;
				appLogoRenderer.transform.SetParent (AppListContent);
				appLogoRenderer.transform.localPosition = new Vector3 (0f, CurrentY, -0.3f);
				CurrentY += StepY;
				tk2dUIItem lItem = appLogo.AddComponent<tk2dUIItem> ();
				lItem.InternalSetIsChildOfAnotherUIItem (true);
				tk2dUITweenItem tweenItemLogo = appLogo.AddComponent<tk2dUITweenItem> ();
				tweenItemLogo.onDownScale = PGVector3.Same (1.25f);
				tweenItemLogo.uiItem = lItem;
				lItem.OnClick += () => {
					string url = string.Empty;
					if (Application.platform == RuntimePlatform.Android) {
						url = "https://play.google.com/store/apps/details?id=" + app.AndroidBundID;
					} else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor) {
						url = "https://itunes.apple.com/app/id" + app.iOSAppID;
					}
					// Unlike the full-screen page, the list stays open, and the store URL opens
					// after the 0.3-second delay in OpenURL.
					OpenURL (url);
				};
			}
		});
		// CurrentY has already stepped once past the last icon, so with two icons the length is
		// |-1.52 - 7.5| = 9.02 units.
		AppListScroll.ContentLength = Mathf.Abs (CurrentY);
	}

	/// <summary>
	/// Throws FileNotFoundException when the key is not cached. The check goes through GetCachePath
	/// first, so only keys that stay inside persistentDataPath reach the file read. LoadImage
	/// replaces the 2x2 starting size with the image's own size.
	/// </summary>
	public Texture2D LoadTexture (string key)
	{
		if (!PGTextureExtension.CheckTextureIsCached (key)) {
			throw new FileNotFoundException ("Texture is not cached: " + key);
		}
		byte[] bytes = File.ReadAllBytes (Path.Combine (Application.persistentDataPath, key + ".png"));
		Texture2D texture = new Texture2D (2, 2, TextureFormat.ETC2_RGBA8, false);
		texture.LoadImage (bytes);
		return texture;
	}

	public void CloseAppFullScreen ()
	{
		if (OnAppPageWillClose != null)
			OnAppPageWillClose ();

		AppPage.SetActive (false);
		PolyAppParent.SetActive (false);
	}

	public void CloseAppList ()
	{
		if (OnAppPageWillClose != null)
			OnAppPageWillClose ();

		AppList.SetActive (false);
		PolyAppParent.SetActive (false);
		_D.Log ("CloseAppList");

	}

	/// <summary>
	/// Waits 0.3 s of scaled time through PGTaskManager, so PGTaskManager.inst must exist, and
	/// while Time.timeScale is 0 the wait does not finish.
	/// </summary>
	public void OpenURL (string URL)
	{

		PGTaskManager.inst.TimedMethod (0.3f, () => {
			Application.OpenURL (URL);
		});
	}




	/// <summary>
	/// Runs the request as a coroutine on this component; when it finishes, on a later frame,
	/// OnError or OnSuccess runs if it is not null.
	/// </summary>
	public void HttpGet (string url, Action<string> OnSuccess, Action<string> OnError)
	{

		StartCoroutine (_httpget (url, OnSuccess, OnError));
	}

	IEnumerator _httpget (string url, Action<string> OnSuccess, Action<string> OnError)
	{

		WWW www = new WWW (url);
		yield return www;
		string responseText = www.text;
		if (!string.IsNullOrEmpty (www.error)) {
			if (OnError != null) {
				OnError (www.error);
			}
		} else {
			if (OnSuccess != null) {
				OnSuccess (responseText);
			}
		}

		
		www.Dispose ();
		www = null;

	}

	/// <summary>
	/// OnComplete receives the written file path, or null when CacheTexture rejects the key; the
	/// in-memory texture is destroyed after writing because display code reloads it from disk.
	/// </summary>
	public void DownloadTexture (string url, string cacheKey, Action<string> OnComplete = null, Action<string> OnError = null)
	{

		StartCoroutine (_downloadtexture (url, cacheKey, OnComplete, OnError));

	}

	IEnumerator _downloadtexture (string url, string cacheKey, Action<string> OnComplete = null, Action<string> OnError = null)
	{
		WWW www = new WWW (url);
		Debug.Log ("Downloading " + url);
		yield return www;
		Texture2D texture = www.texture;
		if (string.IsNullOrEmpty (www.error) && texture != null) {
			var path = texture.CacheTexture (cacheKey);
			Destroy (texture);
			if (OnComplete != null) {
				OnComplete (path);
			}
		} else {
			if (OnError != null) {
				OnError (www.error);
			}
		}
		www.Dispose ();
		www = null;
	}
}

[EditorBrowsable(EditorBrowsableState.Never)]
public static class PGTextureExtension
{
	/// <summary>
	/// Maps a key to &lt;persistentDataPath&gt;/&lt;key&gt;.png as a full path, or null when it
	/// resolves outside that folder: "../x" lands in the parent folder and fails the prefix test.
	/// The prefix ends with a separator so that a sibling folder whose name merely starts with the
	/// base name also fails.
	/// </summary>
	private static string GetCachePath (string key)
	{
		string baseDir = Path.GetFullPath (Application.persistentDataPath);
		string filepath = Path.GetFullPath (Path.Combine (baseDir, key + ".png"));
		string prefix = baseDir.EndsWith (Path.DirectorySeparatorChar.ToString ()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
		return filepath.StartsWith (prefix, StringComparison.Ordinal) ? filepath : null;
	}

	/// <summary>
	/// Writes the texture as PNG over any earlier file for the key and returns the path; for a key
	/// GetCachePath rejects it returns null without writing.
	/// </summary>
	public static string CacheTexture (this Texture2D texture, string key)
	{
		string filepath = GetCachePath (key);
		if (filepath == null) {
			return null;
		}
		var bytes = texture.EncodeToPNG ();
		if (File.Exists (filepath)) {
			File.Delete (filepath);
		}
		File.WriteAllBytes (filepath, bytes);
		return filepath;
	}

	public static bool CheckTextureIsCached (string key)
	{
		string filepath = GetCachePath (key);
		return filepath != null && File.Exists (filepath);
	}

}



/// <summary>
/// A value type, so entries read from Apps or captured by click handlers are copies; PolyID returns
/// the Android ID on every platform.
/// </summary>
public struct PolyAppListItem
{
	public int PolyID_iOS;
	public int PolyID_Android;
	public int PolyID_WebGL;
	public int PolyID {
		get{ 
			return PolyID_Android;
		}
	}

	public bool isApp;
	public string AppName;
	public bool Enabled;
	public bool Featured;
	public bool New;
	public bool iOSEnabled;
	public bool AndroidEnabled;
	public bool AmazonEnabled;
	public string IconURL;
	public string Splash;
	public string iOSAppID;
	public string AndroidBundID;
	public int OrderID;
}
