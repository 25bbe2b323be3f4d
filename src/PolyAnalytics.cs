/*
 * Sends usage data to an HTTP endpoint. On Awake it updates launch counters and the last-run time
 * in PlayerPrefs, then posts a session record, and a coroutine re-posts the session every 300 s
 * when the last ping is over three minutes old. Callers can also post events and played games.
 * Each payload is JSON text packed by Pack (Base64, then ROT13) and sent as form field "d" to
 * SERVER_URL plus "r" for sessions, "e" for events or "s" for games.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using MiniJSON;
using UnityEngine;
using System.Security.Cryptography;
public class PolyAnalytics : MonoBehaviour
{

	public string AppID_Android;
	public string AppID_IOS;
	public string AppID_FB;
	public int AppVer_Android;
	public int AppVer_IOS;
	public int AppVer_FB;
	public readonly string SDKVer = "101";
	public readonly string Client = "Unity";
	public readonly string SERVER_URL = "https://cloud.promo.example/pga";
	public static PolyAnalytics inst = null;


	public ulong lastSession;
	public int CurrentVer_AppLaunch;
	public DateTime lastping;
	public int ti;

	public int AppVer {
		get{ 
			return AppVer_Android;
		}
	}
	public string AppID {
		get{ 
			return AppID_Android;
		}
	}

	public bool isConnectionAvailable {
		get{ 
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}


	/// <summary>
	/// A GUID kept in PlayerPrefs; a missing value or one shorter than 10 characters is replaced by
	/// a new GUID and saved.
	/// </summary>
	public string dID {
		get{
			string d_id = PlayerPrefs.GetString ("PGA_dID", string.Empty);
			if (string.IsNullOrEmpty (d_id)) {
				d_id = Guid.NewGuid ().ToString ();
				PlayerPrefs.SetString ("PGA_dID", d_id);

			} else {
				if (d_id.Length < 10) {
					d_id = Guid.NewGuid ().ToString ();
					PlayerPrefs.SetString ("PGA_dID", d_id);
				}
			}
			return d_id;
		}

	}

	/// <summary>
	/// Each read increments and saves the launch count, so Awake reads it once and keeps the result
	/// in appLaunch.
	/// </summary>
	public int AppLaunch {
		get{
			int lc = PlayerPrefs.GetInt ("PGA_AppLaunch", 0);
			lc++;
			PlayerPrefs.SetInt ("PGA_AppLaunch", lc);
			return lc;
		}
	}

	public string Device {
		get{ 
			return SystemInfo.deviceModel;
		}
	}

	public string OSName {
		get{ 
			return "Android";
		}
	}

	public string OSVer {
		get{ 
			return SystemInfo.operatingSystem;
		}
	}

	public string Carrier {
		get{ 
			return string.Empty;
		}
	}

	public string Locale {
		get{ 
			return Application.systemLanguage.ToString ();
		}
	}

	public string Resolution {
		get{ 
			return string.Format ("{0}x{1}", Screen.width, Screen.height);
		}
	}

	public int appLaunch;

	/// <summary>
	/// "WP_"+version counts launches of this version. ti takes the previous run's Unix time (0 on
	/// the first run) before the current time overwrites it, and inst is set before Init posts
	/// anything.
	/// </summary>
	void Awake ()
	{
		CurrentVer_AppLaunch = PlayerPrefs.GetInt ("WP_" + AppVer, 0);
		CurrentVer_AppLaunch++;
		PlayerPrefs.SetInt ("WP_" + AppVer, CurrentVer_AppLaunch);

		ti = PlayerPrefs.GetInt ("LastRunTime", 0);
		PlayerPrefs.SetInt ("LastRunTime", DateTime.UtcNow.ToUnixTimestamp ());

		inst = this;

		lastping = DateTime.Now;

		appLaunch = AppLaunch;
		Init ();

		KeepAlive ();
	}

	public void Init ()
	{
		if (String.IsNullOrEmpty (AppID)) {
			Debug.LogError ("PolyAnalytics: AppID is not assigned!!!");
			return;
		}

		StartSession ();

	}

	public void StartSession ()
	{

		if (isConnectionAvailable) {
			string dp = GetData ();
			string spath = GetURL ("r");
			HttpPost (dp, spath);
		}
	}

	public void RecordEvent (string EventName, string value)
	{
		// Offline calls are dropped, not queued; the same holds for RecordGamePlayed and
		// StartSession.
		if (isConnectionAvailable) {
			Dictionary<string,object> dic = new Dictionary<string, object> ();

			dic.Add ("_appid", AppID);
			dic.Add ("_did", dID);
			dic.Add ("EventName", EventName);
			dic.Add ("EventValue", value);
			dic.Add ("_device", Device);

			string dataPack = Json.Serialize (dic);
			dataPack = Pack (dataPack);
			dic.Clear ();
			dic = null;
			string spath = GetURL ("e");

			HttpPost (dataPack, spath);
		}
	}

	public void RecordGamePlayed (int score = 0)
	{
		if (isConnectionAvailable) {
			Dictionary<string,object> dic = new Dictionary<string, object> ();

			dic.Add ("_appid", AppID);
			dic.Add ("_did", dID);
			dic.Add ("score", score.ToString ());
			dic.Add ("platform", OSName);

			string dataPack = PGMiniJSON.Json.Serialize (dic);

			dataPack = Pack (dataPack);
			dic.Clear ();
			dic = null;
			string spath = GetURL ("s");

			HttpPost (dataPack, spath);
		}
	}

	public string GetURL (string path)
	{
		return string.Format ("{0}/{1}", SERVER_URL, path);
	}

	public string GetData ()
	{
		Dictionary<string,string> dic = new Dictionary<string, string> ();
		dic.Add ("_appid", AppID);
		dic.Add ("_did", dID);
		dic.Add ("_app_launch", appLaunch.ToString ());
		dic.Add ("_device", Device);
		dic.Add ("_os", OSName);
		dic.Add ("_os_version", OSVer);
		dic.Add ("_carrier", Carrier);
		dic.Add ("_resolution", Resolution);
		dic.Add ("_locale", Locale);
		dic.Add ("_timezone", string.Empty);
		dic.Add ("_version", AppVer.ToString ());
		if (ti > 0) {
			dic.Add ("_custom2", ti.ToString ());
		}

		string dataPack = PGMiniJSON.Json.Serialize (dic);

		dataPack = Pack (dataPack);
		dic.Clear ();
		dic = null;
		return dataPack;
	}

	/// <summary>
	/// The loop runs while the component lives; the session is re-posted only when lastping is over
	/// three minutes old.
	/// </summary>
	IEnumerator _keepalive ()
	{
		while (true) {
			yield return new WaitForSeconds (300f);
			if ((DateTime.Now - lastping).TotalMinutes > 3.0) {
				ping ();
			}
		}
	}

	public void KeepAlive ()
	{
		StartCoroutine ("_keepalive");
	}


	public void ping ()
	{
		if (isConnectionAvailable) {
			Init ();
		}

	}


	/// <summary>
	/// ROT13 is its own inverse, so rot undoes the letter rotation before Base64 decoding reverses
	/// Pack.
	/// </summary>
	public static string UnPack (string s)
	{
		s = rot (s);
		return base64_decode (s);
	}

	/// <summary>
	/// "Hi" encodes to "SGk=" and rotates to "FTx="; digits, '+', '/' and '=' pass through
	/// unchanged.
	/// </summary>
	public static string Pack (string s)
	{
		s = base64_encode (s);
		return rot (s);
	}

	public static string rot (string input)
	{

		StringBuilder Result = new StringBuilder ();
		Regex rx = new Regex ("[A-Za-z]");

		foreach (char c in input.ToCharArray()) {
			if (rx.IsMatch (c.ToString ())) {
				// c & 223 gives the upper-case code, and minus 52 is the letter index plus 13
				// ('A': 65 - 52 = 13). Modulo 26 wraps it, and adding the case bit (c & 32) plus
				// 65 restores the case, so 'a' (97) becomes 'n' (110).
				int i = (c & 223) - 52;
				i %= 26;
				i = i + (c & 32) + 65;
				Result.Append ((char)i);
			} else {
				Result.Append (c);
			}
		}
		return Result.ToString ();
	}

	public static string base64_decode (string s)
	{
		var decbuff = System.Convert.FromBase64String (s);
		return System.Text.Encoding.UTF8.GetString (decbuff);
	}

	public static string base64_encode (string s)
	{
		var ue = System.Text.Encoding.UTF8;
		var bytes = ue.GetBytes (s);
		return System.Convert.ToBase64String (bytes);
	}




	public void HttpPost (string data, string url)
	{
		StartCoroutine (_httppost (data, url));
	}

	IEnumerator _httppost (string jData, string url)
	{
		WWWForm form = new WWWForm ();

		// The form's headers are copied into a string dictionary with a User-Agent added, and the
		// form body carrying field "d" is sent as a POST; the response text is not returned to the
		// caller.
		Dictionary<string,string> headers = form.headers;
		headers.Add ("User-Agent", "PWSClient");

		Dictionary<string,string> dic = new Dictionary<string, string> ();
		foreach (var key in headers.Keys) {
			dic.Add (key.ToString (), headers [key].ToString ());
		}

		form.AddField ("d", jData);
		byte[] rawData = form.data;
		_D.Log ("_httppost: " + url);

		WWW www = new WWW (url, rawData, dic);

		yield return www;
		_D.Log ("www res:" + www.text);
		www.Dispose ();
		www = null;

	}
}
