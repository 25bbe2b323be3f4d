/*
 * Wraps the Facebook Unity SDK for login, profile and friend reads, score publishing and invites,
 * keeping results in one persistent PGFBManager. FBInit initialises the SDK if needed, activates
 * the app and, for a logged-in user, fetches the profile into Me and fires the login event;
 * LoginFB does the same fetch after a successful login. GetAppFriendList fills FriendList, and
 * PGFBUser picks score and progress values by the current game language. Outcomes are announced
 * through PGEvents as well as callbacks.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PGMiniJSON;
using UnityEngine;

public static class StringFBIDExt
{
    public static bool isMe(this PGFBUser user)
    {
        // Compares the user's FBID with the user id of the current access token, so it needs a
        // logged-in session.
        return user.FBID.Equals(AccessToken.CurrentAccessToken.UserId);
    }
}

[System.Serializable]
public class PGFBUser
{
    public string fName;
    public string lName;
    public string FBID;
    public int Score_TR;
    public int Score_EN;
    public int Progress_Level_TR;
    public int Progress_Level_EN;
    public int Progress_Pack_TR;
    public int Progress_Pack_EN;

    /// <summary>
    /// Each language-split value reads the EN field only when settings exist and the game language
    /// is English; otherwise, including before PGSettings exists, the TR field is used.
    /// </summary>
    public int Progress_Level
    {
        get
        {
            if (PGSettings.inst != null && PGSettings.inst.GameLanguage == eLanguage.English)
                return Progress_Level_EN;
            return Progress_Level_TR;
        }
    }

    public int Progress_Pack
    {
        get
        {
            if (PGSettings.inst != null && PGSettings.inst.GameLanguage == eLanguage.English)
                return Progress_Pack_EN;
            return Progress_Pack_TR;
        }
    }

    public int Score
    {
        get
        {
            if (PGSettings.inst != null && PGSettings.inst.GameLanguage == eLanguage.English)
                return Score_EN;
            return Score_TR;
        }
    }

    string _name = null;

    public string Name
    {
        get
        {
            // Built once and cached: fName "Ab" with lName "Cd" gives "Ab C.", and an empty lName
            // gives "Ab ." with a trailing space. Later changes to fName or lName show only after
            // Name is set to null or empty.
            if (string.IsNullOrEmpty(_name))
            {
                _name = string.Format("{0} {1}.", fName, string.IsNullOrEmpty(lName) ? string.Empty : lName[0].ToString());
            }
            return _name;
        }

        set { _name = value; }
    }
};

public class PGFBManager : MonoBehaviour
{
    public static PGFBManager inst = null;

    /// <summary>
    /// A duplicate removes only its component, and its GameObject is not kept across scene loads.
    /// </summary>
    void Awake()
    {
        if (inst != null)
        {
            //destroy top component only
            Destroy(this);
            return;
        }
        else
        {
            inst = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
    /// <summary>
    /// Highest score accepted for publishing in this session; it starts at 0, so only positive
    /// scores are ever posted.
    /// </summary>
    int cacheScore = 0;


    public PGFBUser Me;
    public List<PGFBUser> FriendList = new List<PGFBUser>();

    public bool FriendListFetched = false;

    public string AppLinkUrl;

    public void FBInit(System.Action callBack)
    {
        // Both branches run the same steps; callBack is called once GetUserInfo has been started,
        // not after its reply, so Me may still be unset inside it.
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
            {
                FB.ActivateApp();
                if (FB.IsLoggedIn)
                {
                    GetUserInfo(() =>
                    {
                        PGEvents.FireOnFBLoginCompleted();
                    });
                }
                if (callBack != null)
                    callBack();
            });
        }
        else
        {
            FB.ActivateApp();
            if (FB.IsLoggedIn)
            {
                GetUserInfo(() =>
                {
                    PGEvents.FireOnFBLoginCompleted();
                });
            }
            if (callBack != null)
                callBack();
        }
    }

    public void GetAppFriendList(Action OnCompleted)
    {
        FB.API("/me/friends?fields=first_name,last_name", HttpMethod.GET, (IGraphResult res) => 
        {
            // The list is emptied and the flag lowered before parsing, and the flag is raised
            // again even when the request failed, so FriendListFetched only means a reply was
            // handled.
            FriendList.Clear();
            FriendListFetched = false;
            if (string.IsNullOrEmpty(res.Error))
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(res.RawResult);
                if (dict.ContainsKey("data"))
                {
                    List<object> friendArr = (List<object>)dict["data"];
                    if (friendArr.Count > 0)
                    {
                        friendArr.PGEach((ofr) =>
                        {
                            Dictionary<string, object> _friend = (Dictionary<string, object>)ofr;
                            // Entries without first_name are skipped; an entry that has first_name
                            // is expected to carry last_name and id as well.
                            if (_friend.ContainsKey("first_name"))
                            {
                                var first_name = _friend["first_name"].ToString().ReplaceNonLatinChars();
                                var last_name = _friend["last_name"].ToString().ReplaceNonLatinChars();
                                var fbID = _friend["id"].ToString();
                                var user = new PGFBUser() { fName = first_name, lName = last_name, FBID = fbID };
                                FriendList.Add(user);

                                _D.Log(user.Name);
                            }
                        });
                    }
                }
            }

            FriendListFetched = true;
            if (OnCompleted != null)
                OnCompleted();
        }, null);
    }

    public void PublishScore(int _score, int ballID = 1)
    {
        if (!FB.IsLoggedIn)
            return;

        // Only a score above the session best is sent. Example: best 40, a call with 57 and ballID
        // 3 posts 57003 and sets the best to 57; if that post fails and no higher score has
        // replaced 57 meanwhile, the best returns to 40 so the score can be sent again.
        int publishedScore = cacheScore;
        if (_score > cacheScore)
            cacheScore = _score;
        else
            return;

        int score = _score * 1000 + ballID;
        Dictionary<string, string> scoreData = new Dictionary<string, string>(){{
                "score", score.ToString()
            }
        };

        FB.API("/me/scores", HttpMethod.POST, (IGraphResult res) =>
            {
                if (!string.IsNullOrEmpty(res.Error))
                {
                    Debug.Log("Facebook score publish error! Error message: " + res.Error);
                    if (cacheScore == _score)
                        cacheScore = publishedScore;
                }
                else
                {
                    Debug.Log("New High Score published. " + score.ToString());
                }
            }, scoreData);
    }

    #region User

    public void GetUserInfo(System.Action CallBack)
    {

        _D.Log("!!!!!!!!!! Starting fetch user info");
            FB.API("/me?fields=id,first_name,last_name,token_for_business", HttpMethod.GET, (IGraphResult _res) =>
            {
                if (string.IsNullOrEmpty(_res.Error))
                {
                    Dictionary<string, object> _dict = (Dictionary<string, object>)Json.Deserialize(_res.RawResult);
                    // CallBack and the user-info event fire only when all three fields are
                    // present; an error or a partial reply leaves Me unchanged and calls neither.
                    if(_dict.ContainsKey("id") && _dict.ContainsKey("first_name") && _dict.ContainsKey("last_name"))
                    {
                        Me = new PGFBUser()
                        {
                            FBID = _dict["id"].ToString(),
                            fName = _dict["first_name"].ToString().ReplaceNonLatinChars(),
                            lName = _dict["last_name"].ToString().ReplaceNonLatinChars()
                        };
                        PGEvents.FireOnFBUserInfoFetched();

                        if (CallBack != null)
                            CallBack();
                    }
                }
                else
                {
                    _D.Log("Error on geting user Info " + _res.Error);
                }
            }, null);
    }
    #endregion

    public void LoginFB(Action<ILoginResult> callback)
    {
        List<string> readPermissions = new List<string>() { "public_profile", "user_friends"};
        FB.LogInWithReadPermissions(readPermissions, (ILoginResult res) =>
        {
            // A failed or cancelled login calls the callback at once, with its result.
            if (string.IsNullOrEmpty(res.Error) && FB.IsLoggedIn && !res.Cancelled)
            {
                GetUserInfo(() => { if(callback != null) callback(res); PGEvents.FireOnFBLoginCompleted(); });
            }
            else if (callback != null)
                callback(res);
        });
    }

    public void LogoutFB()
    {
        // Me and FriendList keep their values after logout.
        FB.LogOut();

        PGEvents.FireOnFBLogout();

    }

    public void InviteFriends(FacebookDelegate<IAppInviteResult> callBack)
    {
        // AppLinkUrl must hold an absolute URI, since System.Uri throws on null or malformed text
        // before any invite is shown.
        FB.Mobile.AppInvite(new System.Uri(AppLinkUrl), null, callBack);
    }
}
