/*
 * Leaderboard popup. Open shows Loading and asks PGFBManager for the app friend list. Its callback
 * sends the friend ids to PWS.WP_GetScores, which returns a "Friends" and a "Global" array. Both
 * arrays are parsed into PGFBUser lists, and ShowFriendScores builds the two scrollable row lists
 * and hides Loading. ShowFriends and ShowGlobal only switch which list is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class PGWindow_Leaderboard : PGWindow {

	public static PGWindow_Leaderboard inst = null;
	
	public override bool CanCloseByBack {
		get {
			return true;
		}
	}

	
	public GameObject Window;
	
	void Awake ()
	{
		inst = this;
	}

	void OnDestroy ()
	{
		inst = null;
	}


	bool isClosing;

	public override void Open ()
	{
		isClosing = false;
		
		PGWindowManager.inst.Add( this );
		PGSceneManager.inst.IntroWindow( Window.transform );

		// Loading stays visible until ShowFriendScores finishes or the score request reports an
		// error.
		Loading.SetActive( true );
		// Hidden while loading; ShowFriendScores turns it back on.
		FBConnect.SetActive( false );




		UpdateList ();
	}
	
	
	
	public override void Close ()
	{
		if (isClosing) return;
		
		PGWindowManager.inst.Remove( this );
		PGSceneManager.inst.OutroWindow( Window.transform );
		isClosing = true;
	}

	public GameObject goFriends;
	public GameObject goGlobal;
	public tk2dUIScrollableArea FriendScroll;
	public Transform FriendContentParent;
	public tk2dUIScrollableArea GlobalScroll;
	public Transform GlobalContentParent;
	public GameObject FBConnect;
	public GameObject Loading;

	public void ShowFriends ()
	{
		goFriends.SetActive(true);
		goGlobal.SetActive (false);
		// 0 scrolls the list back to its top.
		FriendScroll.Value = 0;
	}

	public void ShowGlobal ()
	{
		goFriends.SetActive(false);
		goGlobal.SetActive (true);
		GlobalScroll.Value = 0;
	}

	public void InviteFriends ()
	{
		Facebook.Unity.FB.AppRequest("Come and play with me! https://wordgame.example", null, null, null, null, "", "Word Puzzle", null );
	}

	bool listLoaded;
	
	public void UpdateList ()
	{
		PGFBManager.inst.GetAppFriendList( () => {
			
			_D.Log("friendList fetched.");
			ParseFriendScores();
		});
	}

	void ParseFriendScores ()
	{
		string fbids = string.Empty;

		// Every id gets a trailing semicolon, so ids a and b give "a;b;". An empty friend list
		// sends an empty string.
		if (PGFBManager.inst.FriendList.Count > 0) {
			PGFBManager.inst.FriendList.PGEach( (p)=>{
				fbids += p.FBID + ";";
			} );
		}

		_D.Log ("ToSemiColonString: " + fbids);

		// On an error callback the error is logged and Loading hidden.
		PWS.inst.WP_GetScores( Facebook.Unity.AccessToken.CurrentAccessToken.UserId, fbids, ( res )=>{

			_D.Log(res.innerText);

			// Both lists are replaced only on success. The casts below expect "Friends" and
			// "Global" to be lists of string-keyed dictionaries, and a different shape throws.
			if ( res.isSuccess )
			{
				var fs = (List<object>)res.data["Friends"];

				listLoaded = true;
				// Cleared first so reopening the window does not duplicate entries.
				dFriendList.Clear();
				
				fs.PGEach( (f)=>{
					var d = (Dictionary<string, object>)f;
					
					string _fbid = d["FBID"].ToString();
					
					string _name = d["Name"].ToString();
					// Each number goes through ToString and then Convert.ToInt32, so any value
					// that is not an integer string throws a FormatException.
					int _score_TR = System.Convert.ToInt32( d["Score_TR"].ToString() );
					int _score_EN = System.Convert.ToInt32( d["Score_EN"].ToString() );
					
					int _pID_TR = System.Convert.ToInt32( d["PackID_TR"].ToString() );
					int _pID_EN = System.Convert.ToInt32( d["PackID_EN"].ToString() );
					
					int _lID_TR = System.Convert.ToInt32( d["LevelID_TR"].ToString() );
					int _lID_EN = System.Convert.ToInt32( d["LevelID_EN"].ToString() );
					
					dFriendList.Add( new PGFBUser(){ Name=  _name, FBID=_fbid,
						
						Score_EN = _score_EN,
						Score_TR = _score_TR,
						
						Progress_Level_TR = _lID_TR,
						Progress_Level_EN = _lID_EN,
						Progress_Pack_EN = _pID_EN,
						Progress_Pack_TR = _pID_TR	} );
				
				});

				// Parsed with the same keys and conversions as the friend entries.
				var gs = (List<object>)res.data["Global"];
				
				dGlobalList.Clear();
			
				gs.PGEach( (f)=>{
					var d = (Dictionary<string, object>)f;
					
					string _fbid = d["FBID"].ToString();
					
					string _name = d["Name"].ToString();
					int _score_TR = System.Convert.ToInt32( d["Score_TR"].ToString() );
					int _score_EN = System.Convert.ToInt32( d["Score_EN"].ToString() );
					
					int _pID_TR = System.Convert.ToInt32( d["PackID_TR"].ToString() );
					int _pID_EN = System.Convert.ToInt32( d["PackID_EN"].ToString() );
					
					int _lID_TR = System.Convert.ToInt32( d["LevelID_TR"].ToString() );
					int _lID_EN = System.Convert.ToInt32( d["LevelID_EN"].ToString() );
					
					dGlobalList.Add( new PGFBUser(){ Name=  _name, FBID=_fbid,
						
						Score_EN = _score_EN,
						Score_TR = _score_TR,
						
						Progress_Level_TR = _lID_TR,
						Progress_Level_EN = _lID_EN,
						Progress_Pack_EN = _pID_EN,
						Progress_Pack_TR = _pID_TR	} );
					
				});



				ShowFriendScores();
			}
			else
			{
				ShowNoFriendList();
			}

		}, (err)=>{

			_D.Log(err);
			Loading.SetActive( false );
		} );
	}

	List<PGFBUser> dFriendList = new List<PGFBUser>();
	List<PGFBUser> dGlobalList = new List<PGFBUser>();

	/// <summary>
	/// Linear scan of dFriendList comparing FBID strings; the merge below does one scan per friend.
	/// </summary>
	public bool isContainInScoreList ( string fbid )
	{
		bool res = false;
		
		dFriendList.PGEach ( (f)=>{ if ( f.FBID.Equals( fbid ) ) res = true; });
		
		return res;
	}

	public void ShowFriendScores ()
	{

		// Friends the server did not return are appended with TR and EN scores set to 0, so they
		// still appear at the end of the list.
		PGFBManager.inst.FriendList.PGEach ((fr) => {
			if(!isContainInScoreList( fr.FBID ))
			{
				fr.Score_TR = 0;
				fr.Score_EN = 0;

				dFriendList.Add( fr );
			}
		} );

		// Rows sit at x 3.76, starting at y -1.17 and going down 2.2 each. Three rows land at
		// -1.17, -3.37 and -5.57, CurrentY ends at -7.77, and the scroll length becomes 7.77.
		float startX = 3.76f;
		float startY = -1.17f;
		float stepY = 2.2f;
		
		float CurrentY = startY;
		
		FBConnect.SetActive(true);

		// Old rows are destroyed before rebuilding so repeated loads do not stack rows.
		FriendContentParent.PGDestroyAllChilds ();

		dFriendList.PGEach ((fr, index) =>
		{
			GameObject newLeaderboardItem = GameObject.Instantiate( PGVars.inst.pfLeaderboardItem );
			PGFBUserItem fbUserItem = newLeaderboardItem.GetComponent<PGFBUserItem>();
			newLeaderboardItem.transform.parent = FriendContentParent;

			// The rank is the list position plus one; no sorting happens here, so the order is the
			// server order followed by the appended friends.
			fbUserItem.Setup ( fr.FBID , fr.Name, fr.Score, index+1, fr.Progress_Level, fr.Progress_Pack );
			
			// The position is set after parenting, so these coordinates are relative to
			// FriendContentParent.
			newLeaderboardItem.transform.PGSetLocalPos( startX, CurrentY, -0.5f );
			
			CurrentY -= stepY;
		});
		
		FriendScroll.ContentLength = Mathf.Abs( CurrentY );
		FriendScroll.Value = 0;


		//Global
		
		float gStartX = 3.76f;
		float gStartY = -1.17f;
		float gStepY = 2.2f;
		
		float gCurrentY = gStartY;
		
		FBConnect.SetActive(true);
		
		// The global list uses the same layout and rank rules as the friend list.
		GlobalContentParent.PGDestroyAllChilds();

		dGlobalList.PGEach ( (f, index)=>{

				GameObject globalItem = GameObject.Instantiate( PGVars.inst.pfLeaderboardItem );
			PGFBUserItem fbUserItem = globalItem.GetComponent<PGFBUserItem>();
			globalItem.transform.parent = GlobalContentParent;
				fbUserItem.Setup ( f.FBID , f.Name, f.Score, index + 1, f.Progress_Level, f.Progress_Pack );
				
				globalItem.transform.PGSetLocalPos( gStartX, gCurrentY, -0.5f );
				
				gCurrentY -= gStepY;
		});
		
		GlobalScroll.ContentLength = Mathf.Abs( gCurrentY ) ;
		GlobalScroll.Value = 0;


		// Hidden only after both lists are built.
		Loading.SetActive( false );
	}
	
	void ShowNoFriendList ()
	{ _D.Log ("No friends are available"); }
	
}
