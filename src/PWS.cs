/*
 * Client for the game's web service and file downloads, kept as a single live instance because
 * Awake destroys any later copy. Most public calls build an endpoint from the base address plus
 * "/pga/" and a short suffix, fill a string dictionary and hand it to HttpPost. HttpPost's
 * coroutine serializes the dictionary to JSON, packs it, sends it as form field "d" and passes
 * back a PWSResponse carrying any transport error in ErrorMsg. Plain GET calls and file downloads
 * run their own coroutines. Callbacks fire in a later frame, after the request finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System.IO;
using System.Text;
public class PWS : MonoBehaviour
{
    public const string PWSServerUrl = "https://server.example";
    public const int PWSServerPort = 80;

    public bool isInternetConnectionAvailable
    {
        get
        {
            // True for carrier or local network reachability; it tells only whether the device has
            // a network route, not whether the service answers.
            return !(Application.internetReachability == NetworkReachability.NotReachable);
        }
    }

    public static PWS inst = null;

    /// <summary>
    /// Raised with values between 0 and 1 while _downloadfile runs, and with exactly 1 at the end.
    /// </summary>
    public static event Action<float> OnDownloadProgress;

    [HideInInspector]
    public float DownloadProgress
    {
        set
        {
            if (OnDownloadProgress != null)
                OnDownloadProgress(value);
        }
    }

    [HideInInspector]
    public string sessionID;

    void Awake()
    {
        // A second PWS object destroys its own GameObject and leaves the first one as inst.
        if (inst != null)
        {
            Destroy(gameObject);
            return;
        }

        inst = this;
    }

    public void HttpGet(string url, Action<PWSResponse> OnSuccess, Action<PWSError> OnError)
    {
        // Returns at once; the coroutine runs on this MonoBehaviour, so deactivating or destroying
        // its GameObject stops pending requests.
        StartCoroutine(_httpget(url, OnSuccess, OnError));
    }

    IEnumerator _httpget(string url, Action<PWSResponse> OnSuccess, Action<PWSError> OnError)
    {
        string data = "";

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("User-Agent", "PWSClient");

        WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(data), headers);

        yield return www;

        string responseText = www.text;

        // Only error-free requests reach OnSuccess, and their response is wrapped with its success
        // flag set.
        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnError != null)
                OnError(new PWSError(www.error, www.url));
        }
        else
        {
            if (OnSuccess != null)
                OnSuccess(new PWSResponse(responseText, true));
        }

        // The request is released only after the callbacks have returned.
        www.Dispose();
        www = null;
    }

    public void HttpGetRAW(string url, Action<string> OnSuccess, Action<string> OnError)
    {
        StartCoroutine(_httpgetraw(url, OnSuccess, OnError));
    }
    IEnumerator _httpgetraw(string url, Action<string> OnSuccess, Action<string> OnError)
    {

        // Unlike _httpget, this sends no body or custom headers and passes back the raw response
        // text or the error string.
        WWW www = new WWW(url);

        yield return www;

        string responseText = www.text;

        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnError != null)
                OnError(www.error);
        }
        else
        {
            if (OnSuccess != null)
                OnSuccess(responseText);
        }

        www.Dispose();
        www = null;
    }

    public void HttpPost(string url, Dictionary<string, string> postData, Action<PWSResponse> OnCompleted)
    {
        StartCoroutine(_httppost(url, postData, OnCompleted));
    }

    IEnumerator _httppost(string url, Dictionary<string, string> postData, Action<PWSResponse> OnCompleted)
    {
        // The payload goes from the dictionary to JSON and then through Pack, which here is plain
        // Base64 because this class's rot returns its input. The result is sent as the single form
        // field "d", so {"FBID":"7"} is sent as the Base64 of that JSON text.
        string jStr = Json.Serialize(postData);
        jStr = Pack(jStr);

        WWWForm form = new WWWForm();
        // Copies the form's own headers plus the User-Agent into a new string dictionary, which is
        // sent with the encoded form body.
        Dictionary<string, string> headers = form.headers;
        headers.Add("User-Agent", "PWSClient");

        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (var key in headers.Keys)
        {
            dic.Add(key.ToString(), headers[key].ToString());
        }


        form.AddField("d", jStr);
        var rawData = form.data;

        WWW www = new WWW(url, rawData, dic);
        yield return www;

        string responseText = www.text;
        _D.Log(url);
        _D.Log(www.text);

        // The response is built, and OnCompleted runs, even when the request fails; callers detect
        // failure by a non-empty ErrorMsg.
        PWSResponse res = new PWSResponse(responseText, true);
        if (!string.IsNullOrEmpty(www.error))
        {
            _D.Log("httpPost error:" + www.error);
            res.ErrorMsg = www.error;
        }

        www.Dispose();
        www = null;

        if (OnCompleted != null)
            OnCompleted(res);
    }

    public void DownloadFile(string URL, Action<string> OnSuccess, Action OnError)
    {
        StartCoroutine(_downloadfile(URL, OnSuccess, OnError));
    }

    IEnumerator _downloadfile(string URL, Action<string> OnSuccess, Action OnError)
    {
        // Clears Unity's cache before every download.
        Caching.CleanCache();
        WWW www = new WWW(URL);
        Debug.Log("Requesting file: " + URL);
        // Polls once per frame and reports progress until the request is done; the final value of
        // 1 is sent afterwards even on error.
        while (!www.isDone)
        {
            DownloadProgress = www.progress;
            yield return null;
        }
        DownloadProgress = 1;
        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnError != null)
                OnError();
        }
        else
        {
            //Download file to persistent data path
            string path = Path.Combine(Application.persistentDataPath, "wpd_tmp.pds");
            Debug.Log("download completed and saved at " + path);
            // Saved under a fixed name in the persistent data folder, so each successful download
            // overwrites the last one; OnSuccess receives that path.
            File.WriteAllBytes(path, www.bytes);

            if (OnSuccess != null)
                OnSuccess(path);

        }
        www.Dispose();


    }

    public void WPLevelSolved(string Lang, int Category, int Level, Action success, Action OnError)
    {
        // When the device is offline this returns at once, and neither callback runs.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        string url = PWSGetURL("wps");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("LangID", Lang);
        data.Add("CateID", Category.ToString());
        data.Add("LevelID", Level.ToString());

        // Sends a non-empty ErrorMsg to OnError and everything else to success, the same split the
        // wrappers below repeat.
        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError();
            }
            else
            {
                if (success != null)
                    success();
            }
        });

    }

    public void WPSolvedCounts(Action<PWSResponse> success, Action OnError)
    {
        string url = PWSGetURL("wpsc");

        Dictionary<string, string> data = new Dictionary<string, string>();

        // Sends an empty dictionary, so the packed body is the Base64 of "{}".
        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError();
            }
            else
            {
                if (success != null)
                    success(res);
            }
        });
    }

    public void ServerTime(Action<PWSResponse> success, Action OnError)
    {
        string url = PWSGetURL("wpst");

        Dictionary<string, string> data = new Dictionary<string, string>();

        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError();
            }
            else
            {
                if (success != null)
                    success(res);
            }
        });
    }

    public void VersionCheck(string appID, Action<PWSResponse> success, Action OnError)
    {
        string url = PWSGetURL("wpver");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("appid", appID);

        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError();
            }
            else
            {
                if (success != null)
                    success(res);
            }
        });
    }

    /// <summary>
    /// Uses a plain GET and hands the raw body or the WWW error string to the caller.
    /// </summary>
    public void DBVersionCheck(Action<string> OnSuccess, Action<string> OnError)
    {
        string url = PWSGetURL("wpdbver");

        HttpGetRAW(url, (res) =>
        {
            if (OnSuccess != null)
                OnSuccess(res);
        }, (error) =>
        {
            if (OnError != null)
                OnError(error);
        });
    }

    public void GameLoad(string FBID, Action<PWSResponse> OnSuccess, Action<string> OnError)
    {
        _D.Log("GameLoad");
        string url = PWSGetURL("wpcl");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("FBID", FBID);
        // Reads the player's name and progress from the PGFBManager and PGUserProgress instances,
        // so both must be set up before this runs.
        data.Add("FBName", PGFBManager.inst.Me.Name);
        data.Add("Platform", GetPlatform());
        data.Add("Score_TR", PGUserProgress.inst._P.Score_TR.Value.ToString());
        data.Add("Score_EN", PGUserProgress.inst._P.Score_EN.Value.ToString());
        data.Add("PackID_TR", PGUserProgress.inst._P.PackID_TR.Value.ToString());
        data.Add("PackID_EN", PGUserProgress.inst._P.PackID_EN.Value.ToString());
        data.Add("LevelID_TR", PGUserProgress.inst._P.LevelID_TR.Value.ToString());
        data.Add("LevelID_EN", PGUserProgress.inst._P.LevelID_EN.Value.ToString());

        _D.Log("GameLoad-> " + url);


        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError(res.ErrorMsg);
            }
            else
            {
                if (OnSuccess != null)
                    OnSuccess(res);
            }
        });
    }

    /// <summary>
    /// Sends the same progress fields as GameLoad, but completion is only logged and no caller is
    /// told of a failure.
    /// </summary>
    public void WP_UpdateProgress(string FBID)
    {
        _D.Log("WP_UpdateProgress");

        string url = PWSGetURL("wpsu");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("FBID", FBID);
        data.Add("FBName", PGFBManager.inst.Me.Name);
        data.Add("Score_TR", PGUserProgress.inst._P.Score_TR.Value.ToString());
        data.Add("Score_EN", PGUserProgress.inst._P.Score_EN.Value.ToString());
        data.Add("PackID_TR", PGUserProgress.inst._P.PackID_TR.Value.ToString());
        data.Add("PackID_EN", PGUserProgress.inst._P.PackID_EN.Value.ToString());
        data.Add("LevelID_TR", PGUserProgress.inst._P.LevelID_TR.Value.ToString());
        data.Add("LevelID_EN", PGUserProgress.inst._P.LevelID_EN.Value.ToString());
        data.Add("Platform", GetPlatform());
        _D.Log(string.Format("PackID_TR {0} PackID_EN {1} LevelID_TR {2} LevelID_EN {3}",
            PGUserProgress.inst._P.PackID_TR.Value, PGUserProgress.inst._P.PackID_EN.Value, PGUserProgress.inst._P.LevelID_TR.Value, PGUserProgress.inst._P.LevelID_EN.Value));

        HttpPost(url, data, (res) =>
        {
            if (res.isSuccess)
            {
                Debug.Log("UpdateProgress completed");
            }
        });
    }

    public void SyncCoin(string FBID)
    {
        _D.Log("SyncCoin");

        string url = PWSGetURL("wpca");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("FBID", FBID);
        // Sends the current coin total; the reply only triggers a log entry.
        data.Add("Coin", PGUserProgress.inst.Coin.Value.ToString());
        data.Add("Platform", GetPlatform());

        HttpPost(url, data, (res) =>
        {
            if (res.isSuccess)
            {
                _D.Log("Coin Amount Sync Completed:");
            }
        });
    }

    public void SyncGiftTime(string FBID)
    {
        string url = PWSGetURL("wpgt");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("FBID", FBID);
        // Sends PGSceneManager's GiftTime after converting it with PGDateTimeExt.ToUnixTimestamp.
        data.Add("GiftTime", PGDateTimeExt.ToUnixTimestamp(PGSceneManager.inst.GiftTime).ToString());
        data.Add("Platform", GetPlatform());

        HttpPost(url, data, (res) =>
        {
            if (res.isSuccess)
            {
                _D.Log("GiftTime Sync Completed:");
            }
        });
    }

    /// <summary>
    /// Returns the same platform string on every call, whatever device runs it.
    /// </summary>
    string GetPlatform()
    {
        return "Android";
    }

    public void WP_GetScores(string FBID, string FriendList, Action<PWSResponse> OnComplete, Action<string> OnError)
    {
        string url = PWSGetURL("wpgs");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("FBID", FBID);
        data.Add("Friends", FriendList);
        // The language is sent as its enum's integer value, not its name.
        data.Add("Lang", ((int)PGSettings.inst.GameLanguage).ToString());

        HttpPost(url, data, (res) =>
        {
            if (!string.IsNullOrEmpty(res.ErrorMsg))
            {
                if (OnError != null)
                    OnError(res.ErrorMsg);
            }
            else
            {
                if (OnComplete != null)
                    OnComplete(res);
            }
        });
    }

    /// <summary>
    /// For example, suffix "wps" gives the base address followed by "/pga/wps".
    /// </summary>
    string PWSGetURL(string suffix)
    {
        return string.Format("{0}/pga/{1}", PWSServerUrl, suffix);
    }

    /// <summary>
    /// Follows the same packing scheme as PGUtils, but rot below returns its input unchanged, so
    /// UnPack(Pack(s)) returns s and the packed text is plain Base64.
    /// </summary>
    public static string UnPack(string s)
    {
        s = rot(s);
        return base64_decode(s);
    }

    public static string Pack(string s)
    {
        s = base64_encode(s);
        return rot(s);
    }

    public static string rot(string input)
    {
        return input;
    }

    public static string base64_decode(string s)
    {
        byte[] utf8 = Convert.FromBase64String(s);
        return System.Text.Encoding.UTF8.GetString(utf8);
    }

    public static string base64_encode(string s)
    {

        byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(s);
        return Convert.ToBase64String(utf8);
    }

    /// <summary>
    /// Logs the message together with the request's url and error text.
    /// </summary>
    public static void Log(string message, WWW www)
    {
        _D.Log(string.Format("msg:{0} url:{1} error:{2}", message, www.url, www.error));
    }
}
