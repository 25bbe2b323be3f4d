/*
 * Drives the social login, the leaderboards, the smart-TV device login and the game server against
 * the test server behind g.Server, asserting on log output, screen dumps and the requests that
 * server recorded. Login sends the avatar load that signs the player in and returns what the game
 * logged; Calls counts requests to one path. Tests that share one save directory across several
 * Game starts check what survives a restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Facebook, leaderboards and the game server.
public class OnlineTests
{
	static string Login(Game g)
	{
		// Both outputs are concatenated so callers can search the log of the load and of the 3 s
		// after it.
		return g.Do("send PGWindow_Profile LoadFBAvatar") + g.Do("wait 3");
	}

	static Sprite Avatar()
	{
		return Game.Find("PlayerAvatar").GetComponentInChildren<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// Counts every recorded request with exactly this path, so repeated calls to one path add up.
	/// </summary>
	static int Calls(Game g, string path)
	{
		return g.Server.Requests.Count(r => r.Path == path);
	}

	[Fact]
	public void LoginMergesTheServersProgressAndLogoutTurnsTheLabelBack()
	{
		using (Game g = Play.Start())
		{
			// Seeds progress for user 1001 before login; the main screen then shows score 500 and
			// level 3, so login takes the server's progress.
			g.Server.SetProgress("1001", "EN", 500, 2, 3);
			Assert.Contains("OneSignal.SendTag FBID=1001", Login(g));
			Assert.Equal("1001", PGSettings.inst.FBUserID);
			string screen = g.Do("screen");
			Assert.Contains("tmProgress: Level: 3 - (3x3)", screen);
			Assert.Contains("tmMainScreenScore: 500", screen);
			// After login the avatar is the shared social sprite, filled with a picture 200 pixels
			// wide.
			Assert.Same(PGVars.inst.sFacebookSprite, Avatar());
			Assert.Equal(200, PGVars.inst.sFacebookSprite.texture.width);

			g.Do("send PGWindow_Settings Open");
			// The settings label reads Log out while logged in and Log in after LogoutFB, and
			// logout puts the default avatar back.
			Assert.Contains("sFacebook: Log out", g.Do("wait 1") + g.Do("screen"));
			g.Do("send PGFBManager LogoutFB");
			Assert.Contains("sFacebook: Log in", g.Do("wait 1") + g.Do("screen"));
			Assert.Same(PGVars.inst.sDefaultSprite, Avatar());
		}
	}

	[Fact]
	public void LoginSurvivesARestartUntilLogout()
	{
		// One save directory serves all three starts, so login state carries from one to the next.
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
			Login(g);
		using (Game g = Game.Start(save))
		{
			g.Server.SetProgress("1001", "EN", 500, 2, 3);
			// With no login sent, the restarted game signs in by itself within 5 s and sends the
			// same tag.
			Assert.Contains("OneSignal.SendTag FBID=1001", g.Do("wait 5"));
			g.Do("send PGWindow_Settings Open");
			string screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("sFacebook: Log out", screen);
			Assert.Contains("tmProgress: Level: 3 - (3x3)", screen);
			g.Do("send PGWindow_Settings Close");
			g.Do("send PGWindow_Leaderboard Open");
			Assert.Contains("Friends/Content/LeaderboardRow(Clone)/tmName#1: Bora Y.\n", g.Do("wait 3") + g.Do("screen"));
			// This logout is expected to reach the save, so the third start shows Log in.
			g.Do("send PGFBManager LogoutFB");
		}
		using (Game g = Play.Start(save))
		{
			g.Do("send PGWindow_Settings Open");
			Assert.Contains("sFacebook: Log in", g.Do("wait 1") + g.Do("screen"));
		}
	}

	[Fact]
	public void SolvedLevelIsReportedAndSyncedAndCountsComeBack()
	{
		using (Game g = Play.Start())
		{
			Login(g);
			// Another player has solved level 2 already.
			PWS.inst.WPLevelSolved("EN", 1, 2, null, null);
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1");
			// This drag solves the first level; 6 s covers the solve, the reports and the move to
			// level 2.
			g.Do("drag 3 0 1 2");
			string screen = g.Do("wait 6") + g.Do("screen");
			Assert.Contains("tmGamePlay_Level: Level: 2 - (2x2)", screen);
			Assert.Contains("tmGamePlay_SolvedCount: 1", screen);
			Assert.Equal(1, g.Server.SolvedCount("EN", 1, 1));
			Services.ServicesPlayer p = g.Server.GetPlayer("1001");
			Assert.Equal(205, p.Coin);
			Assert.Equal(2, p.Progress["EN"].LevelID);
			// The synced score equals the local progress score and is above zero.
			Assert.Equal((long)PGUserProgress.inst._P.Score_EN.Value, p.Progress["EN"].Score);
			Assert.True(p.Progress["EN"].Score > 0);
		}
	}

	[Fact]
	public void LoggedOutPlayerSendsNoProgressAndGetsNoScores()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1");
			g.Do("drag 3 0 1 2");
			g.Do("wait 6");
			Assert.Equal(1, g.Server.SolvedCount("EN", 1, 1));
			// Without login the solve is still counted, but neither progress path is called and no
			// player record is made.
			Assert.Equal(0, Calls(g, "/pga/wpsu") + Calls(g, "/pga/wpca"));
			Assert.Null(g.Server.GetPlayer("1001"));

			g.Do("send PGSceneManager GoHome");
			g.Do("send PGWindow_Leaderboard Open");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_Leaderboard\n", g.Do("wait 2") + g.Do("screen"));
			// The board opens without asking the server for scores, and its Loading object stays
			// in place.
			Assert.Equal(0, Calls(g, "/pga/wpgs"));
			Assert.Same(PGWindow_Leaderboard.inst.Loading, Game.Find("Loading"));
		}
	}

	[Fact]
	public void TurkishLeaderboardShowsTheTurkishScores()
	{
		using (Game g = Play.Start())
		{
			Login(g);
			// The language is switched before the board opens, so the scores shown are the Turkish
			// ones rather than the English ones other tests see.
			g.Do("send PGWindow_Settings GameLanguage_Click");
			g.Do("send PGWindow_Leaderboard Open");
			string screen = g.Do("wait 3") + g.Do("screen");
			Assert.Contains("tmName#0: Bora Y.\n", screen);
			Assert.Contains("tmScore#0: 80\n", screen);
			Assert.Contains("tmScore#1: 0\n", screen);
		}
	}

	[Fact]
	public void LeaderboardRanksFriendsAndEveryoneAndSwitchesTabs()
	{
		using (Game g = Play.Start())
		{
			// Known only as a friend of 1001 on the social side; the board is expected to list
			// this friend with score 0.
			g.Server.AddUser("1005", "Eda", "Tas", "1001"); // a friend the game server has never seen
			Login(g);
			g.Do("send PGWindow_Leaderboard Open");
			string screen = g.Do("wait 3") + g.Do("screen");
			string[] friends = { "Bora Y.", "Cem K.", "Alex M.", "Eda T." }, scores = { "420", "150", "0", "0" };
			// Rows are expected in descending score order, with the zero scores after the scored
			// ones.
			for (int i = 0; i < 4; i++)
			{
				Assert.Contains("Friends/Content/LeaderboardRow(Clone)/tmName#" + i + ": " + friends[i] + "\n", screen);
				Assert.Contains("Friends/Content/LeaderboardRow(Clone)/tmScore#" + i + ": " + scores[i] + "\n", screen);
			}
			Assert.DoesNotContain("Global/Content", screen);
			// The crown sits only on the first row: its parent is the first LeaderboardRow and no
			// second crown exists.
			Assert.Same(Game.Find("LeaderboardRow").transform, Game.Find("Crown").transform.parent);
			Assert.Null(Game.Find("Crown#1"));
			Assert.Null(Game.Find("Loading"));

			// Switching tabs replaces the friends list with the global list and turns the global
			// tab label white.
			g.Do("send PGLeaderboardTabController GlobalClick");
			screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("Global/Content/LeaderboardRow(Clone)/tmName#0: Dana S.\n", screen);
			Assert.Contains("Global/Content/LeaderboardRow(Clone)/tmScore#0: 900\n", screen);
			Assert.DoesNotContain("Friends/Content", screen);
			Assert.Equal(Color.white, PGWindow_Leaderboard.inst.GetComponentInChildren<PGLeaderboardTabController>().tmGlobal.color);
			// Every row of both lists has its picture.
			foreach (string id in new[] { "1001", "1002", "1003", "1004", "1005" })
				Assert.Contains(g.Server.Requests, r => r.Path == "/" + id + "/picture");
			// Every row, inactive ones included, holds exactly one avatar child, so no picture was
			// attached twice.
			Assert.All(PGWindow_Leaderboard.inst.GetComponentsInChildren<PGFBUserItem>(true), row => Assert.Equal(1, row.AvatarParent.childCount));

			Assert.Contains("FB dialog AppRequest: Word Puzzle", g.Do("send PGWindow_Leaderboard InviteFriends") + g.Do("wait 1"));
		}
	}

	[Fact]
	public void FacebookManagerFetchesMeAndFriendsAndPublishesOnlyBetterScores()
	{
		using (Game g = Play.Start())
		{
			// Published before login, this score is expected to post nothing; no value from it
			// appears among the posted scores.
			PGFBManager.inst.PublishScore(10);
			Login(g);
			Assert.Equal("Alex M.", PGFBManager.inst.Me.Name);
			PGFBManager.inst.GetAppFriendList(null);
			g.Do("wait 1");
			// Sorted here because the friend order is not what is asserted.
			Assert.Equal(new[] { "1002", "1003" }, PGFBManager.inst.FriendList.Select(f => f.FBID).OrderBy(s => s));
			Assert.True(PGFBManager.inst.FriendListFetched);

			string log = "";
			// 42 is posted, 30 is not since it is below 42, and 50 is posted; the posted values
			// are 42001 and 50001.
			foreach (int score in new[] { 42, 30, 50 })
			{
				PGFBManager.inst.PublishScore(score);
				log += g.Do("wait 1");
			}
			Assert.Equal(new[] { "42001", "50001" }, g.Server.Requests.Where(r => r.Path == "/me/scores").Select(r => r.Fields["score"]).OrderBy(s => s));
			Assert.Contains("New High Score published. 50001", log);
			Assert.Equal(50001, g.Server.GraphScoreOf("1001"));
		}
	}

	[Fact]
	public void SmartTVDeviceLoginPollsForTheTokenAndKeepsIt()
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			FBSmartTV tv = new GameObject("FBSmartTV").AddComponent<FBSmartTV>();
			string code = null;
			bool done = false;
			// The activation handler receives the user code to show; the completion handler sets
			// done.
			tv.OnFBWaitingActivation += a => code = a.user_code;
			tv.OnFBLoginCompleted += () => done = true;
			tv.Login();
			g.Do("wait 1");
			Assert.Equal("DEVICE1", code);
			// Until a status poll succeeds the token is an empty string.
			Assert.Equal("", tv.AccessToken);
			g.Do("wait 10");
			Assert.True(done);
			// During the 10 s wait the status endpoint is asked twice before login completes with
			// user 1001's token.
			Assert.Equal(2, Calls(g, "/v2.6/device/login_status"));
			Assert.Equal(g.Server.TokenOf("1001"), tv.AccessToken);

			tv.GetUserInfo(null, null);
			tv.GetFriendList(null, null);
			g.Do("wait 1");
			Assert.Equal("Alex", tv.User.FirstName);
			Assert.Equal(new[] { "Bora", "Cem" }, tv.Friends.Select(f => f.FirstName).OrderBy(s => s));
		}
		// The token is kept in the save, so a new component in the next start has it at once.
		using (Game g = Play.Start(save))
			Assert.Equal(g.Server.TokenOf("1001"), new GameObject("FBSmartTV").AddComponent<FBSmartTV>().AccessToken);
	}

	[Fact]
	public void SmartTVGraphErrorsReachOnErrorWithTheirMessageAndCode()
	{
		using (Game g = Play.Start())
		{
			FBSmartTV tv = new GameObject("FBSmartTV").AddComponent<FBSmartTV>();
			var errors = new System.Collections.Generic.List<GraphApiError>();
			// Both calls fail at the graph with code 190 and its message, each reaching the error
			// callback once.
			tv.GetUserInfo(null, errors.Add);
			tv.GetFriendList(null, errors.Add);
			g.Do("wait 1");
			Assert.Equal(2, errors.Count);
			Assert.All(errors, e => Assert.Equal("190 Invalid OAuth access token.", e.code + " " + e.message));

			// A network error leaves the body empty: still an error each, and the status checks go on.
			tv.OnFBActivationError += errors.Add;
			tv.Login();
			g.Do("wait 1");
			// After a second of polling, the graph host is pointed at a closed port, so the status
			// checks fail; over 11 s two more errors arrive, making 4.
			EngineHost.Hosts["graph.facebook.com"] = ClosedPort();
			g.Do("wait 11");
			Assert.Equal(4, errors.Count);
			// A new login plus two requests against the closed port add three errors, making 7,
			// and every error after the first two carries no code.
			tv.Login();
			tv.GetUserInfo(null, errors.Add);
			tv.GetFriendList(null, errors.Add);
			g.Do("wait 1");
			Assert.Equal(7, errors.Count);
			Assert.All(errors.Skip(2), e => Assert.Null(e.code));
		}
	}

	// A local address nothing answers on: a services stand-in, started and stopped.
	static string ClosedPort()
	{
		// Starting gives the server an address; stopping it leaves that address with no listener,
		// so requests sent there fail at the network level.
		var server = new Services.ServicesServer();
		server.Start();
		server.Stop();
		return server.BaseUrl;
	}

	[Fact]
	public void AvatarManagerDownloadsFriendsPicturesOnceAndAttachesThemFromTheCache()
	{
		using (Game g = Play.Start())
		{
			PGFBAvatarManager avatars = new GameObject("PGFBAvatarManager").AddComponent<PGFBAvatarManager>();
			// Each queued user's picture is fetched once within the second.
			avatars.QueueUser(new PGFBUser { FBID = "1002" });
			avatars.QueueUser(new PGFBUser { FBID = "1003" });
			g.Do("wait 1");
			Assert.Equal(1, Calls(g, "/1002/picture"));
			Assert.Equal(1, Calls(g, "/1003/picture"));

			Transform row = new GameObject("Row").transform;
			// Attaching from the cache makes no new request and parents the new renderer under the
			// row.
			SpriteRenderer sr = avatars.AttachSpriteTo(row, "1003", true);
			Assert.Same(row, sr.transform.parent);
			Assert.Equal(200, sr.sprite.texture.width);
			Assert.Equal(1, Calls(g, "/1003/picture"));
			// A user whose picture is not downloaded gets none, and the row keeps the one it has.
			Assert.Null(avatars.AttachSpriteTo(row, "1004", true));
			// A frame later the row's first child is still the sprite attached before.
			g.Do("wait 0.1");
			Assert.Same(sr.transform, row.GetChild(0));
		}
	}
}
