/*
 * Runs a device-code login against the Graph API and a few Graph reads for a Unity scene. Login
 * posts the app and client token, and ParseLoginResult turns the reply into a LoginActivation and
 * starts a coroutine that waits the given interval and posts to the login-status endpoint. Each
 * error reply schedules another check until the deadline passes or activationCancelled is set,
 * while a reply carrying an access token is stored in PlayerPrefs and raises OnFBLoginCompleted.
 * GetUserInfo and GetFriendList then read with that token and fill User and Friends. All requests
 * go through two WWW coroutines that hand the raw response text to a success or error callback, so
 * every result arrives on a later frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using MiniJSON;
using System;
using System.Text;

/// <summary>
/// Basic profile fields of one account, filled from Graph replies by GetUserInfo and GetFriendList.
/// </summary>
public struct FBUserInfo
{
    public string FBID;
    public string FirstName;
    public string LastName;

    /// <summary>
    /// Serializes the three fields as a JSON object whose keys are FBID, firstName and lastName, so
    /// the last two keys differ from the field names.
    /// </summary>
    public override string ToString()
    {
        Dictionary<string, string> _data = new Dictionary<string, string>();
        _data.Add("FBID", FBID);
        _data.Add("firstName", FirstName);
        _data.Add("lastName", LastName);
        return MiniJSON.Json.Serialize(_data);
    }
}

/// <summary>
/// Conversions between DateTime and whole seconds counted from the Unix epoch; the DateTime kind is
/// not looked at, so a local time converts as if it were UTC.
/// </summary>
public static class FBSmartTVUtils
{
    /// <summary>
    /// Fractional seconds are dropped by the int cast: a time one day and 1.9 seconds after the
    /// epoch gives 86401. Times before the epoch give negative values.
    /// </summary>
    public static int _FBToUnixTimestamp(this DateTime date)
    {
        System.DateTime unixStart = new System.DateTime(1970, 1, 1, 0, 0, 0);
        TimeSpan elapsedTime = date - unixStart;
        return (int)elapsedTime.TotalSeconds;
    }

    /// <summary>
    /// Forwards to the long overload after casting the value to long.
    /// </summary>
    public static DateTime _FBGetDateTimeFromUnixTime(ulong unixTime)
    {
        return _FBGetDateTimeFromUnixTime((long)unixTime);
    }

    /// <summary>
    /// Adds the seconds to the epoch and returns a value of unspecified kind; for example 3600
    /// gives one hour past the epoch.
    /// </summary>
    public static DateTime _FBGetDateTimeFromUnixTime(long unixTime)
    {
        DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        dtDateTime = dtDateTime.AddSeconds(unixTime);
        return dtDateTime;
    }
}

public class FBSmartTV: MonoBehaviour {

    /// <summary>
    /// Set to the most recently awakened instance; nothing in this class clears it.
    /// </summary>
    public static FBSmartTV inst = null;

    private const string GRAPHAPI_URL = "https://graph.facebook.com/v2.6/";
    private const string LOGIN_URL = "device/login";
    private const string LOGIN_STATUS_URL = "device/login_status";
    private const string USER_INFO_URL = "me?fields=id,first_name,last_name";
    private const string FRIENDS_URL = "me/friends?fields=id,first_name,last_name";

    /// <summary>
    /// Joined by AppClientToken as APP_ID|CLIENT_TOKEN, which is sent as access_token on both
    /// device-login requests.
    /// </summary>
    public string APP_ID = "YOUR_FACEBOOK_APP_ID";
    public string CLIENT_TOKEN = "YOUR_FACEBOOK_CLIENT_TOKEN";

    /// <summary>
    /// Comma-separated permissions sent as scope with the login request.
    /// </summary>
    public string permissionScope = "public_profile,email,user_friends";

    public event Action OnFBLoginCompleted;
    public event Action<LoginActivation> OnFBWaitingActivation;
    public event Action OnFBActivationTimeOut;
    public event Action<GraphApiError> OnFBActivationError;
    public event Action OnFBLoginStatusChanged;
    public event Action OnFBLogOut;

    public FBUserInfo User;
    public List<FBUserInfo> Friends = new List<FBUserInfo>();

    /// <summary>
    /// Loaded from PlayerPrefs in Awake and saved there when a login completes; the expiry is held
    /// in seconds since the epoch, computed from the local clock.
    /// </summary>
    private string acces_token = "";
    private int access_token_expire = 0;

    /// <summary>
    /// The activation being polled; set by ParseLoginResult just before polling starts and read by
    /// every check for its code and interval.
    /// </summary>
    private LoginActivation currentActivation = null;
    public LoginActivation CurrentActivation
    {
        get { return currentActivation; }
    }

    /// <summary>
    /// Polling deadline, fixed when polling starts as now plus the activation's expires_in.
    /// </summary>
    private DateTime activationTimeOut;
    /// <summary>
    /// Setting this to true makes the next scheduled check raise OnFBActivationTimeOut and stop
    /// polling; ParseLoginResult clears it for each new activation.
    /// </summary>
    public bool activationCancelled = false;

    public string AccessToken
    {
        get { return acces_token; }
    }

    public string AppClientToken
    {
        get { return APP_ID + "|" + CLIENT_TOKEN; }
    }

    public string urlLogin
    {
        get { return GRAPHAPI_URL + LOGIN_URL; }
    }

    public string urlLoginStatus
    {
        get { return GRAPHAPI_URL + LOGIN_STATUS_URL; }
    }

    public string urlUserInfo { get { return GRAPHAPI_URL + USER_INFO_URL; } }

    public string urlFriends { get { return GRAPHAPI_URL + FRIENDS_URL; } }

    /// <summary>
    /// Registers this as the shared instance and restores any saved token before other scripts'
    /// Start methods run.
    /// </summary>
    void Awake()
    {
        inst = this;
        LoadToken();
    }

    public bool isTokenExpired { get { return System.DateTime.Now > TokenExpireDate(); } }

    void Start()
    {
    }

    /// <summary>
    /// Dispatches to the coroutine helpers; data is used only for POST, and a method other than GET
    /// or POST starts no request and calls neither callback.
    /// </summary>
    public void API(string url, FBSmartTVHttpMethod method = FBSmartTVHttpMethod.GET, Dictionary<string, string> data = null, Action<string> OnComplete = null, Action<string> OnError = null)
    {
        switch (method)
        {
            case FBSmartTVHttpMethod.GET:
                HttpGet(url, OnComplete, OnError);
                break;
            case FBSmartTVHttpMethod.POST:
                HttpPost(url, data, OnComplete, OnError);
                break;
        }
    }



    #region Login
    /// <summary>
    /// Starts the device flow: the reply holds the code the player types on another device, handled
    /// by ParseLoginResult. A failure is reported through ParseErrorBody.
    /// </summary>
    public void Login()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("access_token", AppClientToken);
        data.Add("scope", permissionScope);

        HttpPost(urlLogin, data, (string res) => { ParseLoginResult(res); }, (string error) => {
            if (OnFBActivationError != null)
            {
                OnFBActivationError(ParseErrorBody(error));
            }
        });
    }
    #endregion Login

    #region GaphApi
    public void GetUserInfo(Action<FBUserInfo> OnCompleted, Action<GraphApiError> OnError)
    {
        // urlUserInfo already has a query string, so the token is appended with &; AccessToken is
        // empty until a login completes or a saved token is loaded.
        var url = string.Format("{0}&access_token={1}", urlUserInfo, AccessToken);
        API(url, FBSmartTVHttpMethod.GET, null, (string res) =>
        {
            // The reply must be a JSON object with id, first_name and last_name; a missing key
            // throws inside this callback after User has already been reset to an empty value.
            Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(res);
            User = new FBUserInfo();
            User.FBID = dict["id"].ToString();
            User.FirstName = dict["first_name"].ToString();
            User.LastName = dict["last_name"].ToString();

            if (OnCompleted != null)
                OnCompleted(User);
        }, (string err) =>
        {
            if (OnError != null)
                OnError(ParseErrorBody(err));
        });
    }

    public void GetFriendList(Action OnCompleted, Action<GraphApiError> OnError)
    {
        var url = string.Format("{0}&access_token={1}", urlFriends, AccessToken);
        API(url, FBSmartTVHttpMethod.GET, null, (string res) =>
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(res);
            // Friends is cleared and refilled only when the reply has a data array; otherwise the
            // previous list stays and OnCompleted still runs. Each entry needs id, first_name and
            // last_name.
            if (dict.ContainsKey("data"))
            {
                Friends.Clear();
                List<object> friendList = (List<object>)dict["data"];
                foreach (object item in friendList)
                {
                    Dictionary<string, object> _dict = (Dictionary<string, object>)item;
                    FBUserInfo friend = new FBUserInfo();
                    friend.FBID = _dict["id"].ToString();
                    friend.FirstName = _dict["first_name"].ToString();
                    friend.LastName = _dict["last_name"].ToString();
                    Friends.Add(friend);
                }
            }
            if (OnCompleted != null)
                OnCompleted();
        }, (string err) =>
        {
            if (OnError != null)
                OnError(ParseErrorBody(err));
        });
    }

    public void AppRequest()
    {

    }

    public void Feed()
    {

    }

    public void ValidateToken()
    {

    }
    #endregion GaphApi

    #region TokenControl

    public DateTime TokenExpireDate()
    {
        return DateTime.Now;
    }
    /// <summary>
    /// The token and its expiry live under two PlayerPrefs keys that LoadToken reads back under the
    /// same names.
    /// </summary>
    private void SaveToken()
    {
        PlayerPrefs.SetString("FBSmartTV_AToken", acces_token);
        PlayerPrefs.SetInt("FBSmartTV_AToken_Expire", access_token_expire);
    }

    private void LoadToken()
    {
        acces_token = PlayerPrefs.GetString("FBSmartTV_AToken", string.Empty);
        access_token_expire = PlayerPrefs.GetInt("FBSmartTV_AToken_Expire", 0);
    }
    #endregion TokenControl


    /// <summary>
    /// A successful device-login reply yields a LoginActivation with the code used for polling, the
    /// code the player enters, the verification address, the lifetime and the polling interval in
    /// seconds; a reply holding an error object is reported instead and no polling starts.
    /// </summary>
    private void ParseLoginResult(string res)
    {
        Dictionary<string, object> dictRes = (Dictionary<string, object>)Json.Deserialize(res);
        if (dictRes.ContainsKey("error"))
        {
            if (OnFBActivationError != null)
            {
                OnFBActivationError(ParseGraphError(Json.Serialize(dictRes["error"])));
            }
        }
        else
        {
            LoginActivation activation = new LoginActivation();
            activation.code = dictRes["code"].ToString();
            activation.user_code = dictRes["user_code"].ToString();
            activation.verification_uri = dictRes["verification_uri"].ToString();
            activation.expires_in = System.Convert.ToInt32(dictRes["expires_in"].ToString());
            activation.interval = System.Convert.ToInt32(dictRes["interval"].ToString());
            // Handlers run before currentActivation is replaced, so CurrentActivation inside them
            // still returns the previous activation or null; they should use the argument.
            if (OnFBWaitingActivation != null)
            {
                OnFBWaitingActivation(activation);
            }
            currentActivation = activation;
            activationCancelled = false;
            StartActivationCheck();
        }
    }
    private void StartActivationCheck()
    {
        Debug.Log(currentActivation.user_code);
        // Example: expires_in 420 sets the deadline seven minutes from now.
        activationTimeOut = System.DateTime.Now.AddSeconds(currentActivation.expires_in);

        StartCoroutine(ActivationChecker());
    }

    /// <summary>
    /// Each run checks once: past the deadline or cancelled, it raises the timeout event and ends;
    /// otherwise it waits interval seconds and sends one status request. Only that request's error
    /// path starts the next run, so polling continues while the server keeps answering with errors.
    /// </summary>
    IEnumerator ActivationChecker()
    {
        if (System.DateTime.Now >= activationTimeOut || activationCancelled)
        {
            if (OnFBActivationTimeOut != null)
                OnFBActivationTimeOut();

            Debug.Log("Acttivation timeOut!");
            yield break;
        }
        else
        {
            // An interval of 5 gives one status request every five seconds plus the time the
            // request takes.
            yield return new WaitForSeconds(currentActivation.interval);
            ActivationCheck();
        }
    }
    private void ActivationCheck()
    {
        Debug.Log("ActivationCheck");

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("access_token", AppClientToken);
        data.Add("code", currentActivation.code);
        // A success reply holding access_token completes the login; a success reply without it
        // ends polling without raising any event.
        HttpPost(urlLoginStatus, data, (string res) =>
        {
            Dictionary<string, object> output = (Dictionary<string, object>)Json.Deserialize(res);
            if (output.ContainsKey("access_token"))
            {
                acces_token = output["access_token"].ToString();
                int expIn = System.Convert.ToInt32(output["expires_in"].ToString());
                DateTime expTime = System.DateTime.Now.AddSeconds(expIn);
                // Example: expires_in 3600 stores the epoch-second value of one hour from now,
                // which SaveToken writes along with the token.
                access_token_expire = expTime._FBToUnixTimestamp();
                SaveToken();
                if (OnFBLoginCompleted != null)
                    OnFBLoginCompleted();
                Debug.Log("Activation successfully completed!");
            }
        }, (string error) =>
        {
            // Runs for every failed check, including each one while the player has not yet entered
            // the code, and schedules the next check after reporting.
            if (OnFBActivationError != null)
            {
                OnFBActivationError(ParseErrorBody(error));
            }
            StartCoroutine(ActivationChecker());
        });
    }

    /// <summary>
    /// The Graph error in a failed request's body. A body that is no JSON object, such as the empty
    /// one of a network error, gives an error whose message is that body and whose other fields are
    /// null.
    /// </summary>
    private GraphApiError ParseErrorBody(string body)
    {
        Dictionary<string, object> dict = Json.Deserialize(body) as Dictionary<string, object>;
        if (dict == null)
            return new GraphApiError { message = body };
        return ParseGraphError(Json.Serialize(dict["error"]));
    }

    /// <summary>
    /// Expects a serialized Graph error object in which message, code, type and fbtrace_id are all
    /// present; each value is turned into a string.
    /// </summary>
    private GraphApiError ParseGraphError(string error)
    {
        Dictionary<string, object> _dict = (Dictionary<string, object>)Json.Deserialize(error);
        GraphApiError err = new GraphApiError();
        err.message = _dict["message"].ToString();
        err.code = _dict["code"].ToString();
        err.type = _dict["type"].ToString();
        err.fbtrace_id = _dict["fbtrace_id"].ToString();
        return err;
    }

    #region HttpRequester
    public void HttpPost(string url, Dictionary<string, string> postData, Action<string> OnCompleted, Action<string> OnError = null)
    {
        StartCoroutine(_httppost(url, postData, OnCompleted, OnError));
    }
    /// <summary>
    /// Sends the fields as a form-encoded POST body. The header dictionary is copied from the form
    /// before any field is added, so it carries the form's content type.
    /// </summary>
    IEnumerator _httppost(string url, Dictionary<string, string> postData, Action<string> OnCompleted, Action<string> OnError = null)
    {

        WWWForm form = new WWWForm();
        Dictionary<string, string> headers = form.headers;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (string key in headers.Keys)
            dic.Add(key, headers[key]);

        if (postData != null && postData.Keys.Count > 0)
        {
            foreach (string key in postData.Keys)
            {
                form.AddField(key, postData[key]);
            }
        }
        byte[] rawData = form.data;
        WWW www = new WWW(url, rawData, dic);
        yield return www;

        // On failure the error callback gets the response body, which is empty when no response
        // arrived; the error text itself only goes to the log.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("httpPost error:" + www.error + " return text:" + www.text);

            if (OnError != null)
                OnError(www.text);
        }
        else if (OnCompleted != null)
        {
            OnCompleted(www.text);
        }
        www.Dispose();
        www = null;
    }

    public void HttpGet(string url, Action<string> OnSuccess, Action<string> OnError)
    {
        StartCoroutine(_httpget(url, OnSuccess, OnError));
    }

    /// <summary>
    /// Same flow as _httppost but built with an empty body and no headers, and nothing is logged on
    /// failure.
    /// </summary>
    IEnumerator _httpget(string url, Action<string> OnSuccess, Action<string> OnError)
    {
        string data = string.Empty;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        WWW www = new WWW(url, Encoding.UTF8.GetBytes(data), headers);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            if (OnError != null)
                OnError(www.text);
        }
        else if (OnSuccess != null)
        {
            OnSuccess(www.text);
        }
        www.Dispose();
        www = null;
    }
    #endregion HttpRequester
}
