/*
 * Checks cross-promotion, analytics posts, calls into the platform layer, the window stack and
 * small UI helpers by driving the game with commands and reading its screen dumps, log and server
 * requests. After waits and then dumps the screen; Since returns the platform calls made after a
 * recorded count, so a test can read the count, act, and look only at the new calls. Tests that
 * restart on one save directory check what is cached or counted across launches.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Cross-promotion, analytics, platform services, windows, the loader's fade.
public class PlatformTests
{
	static string After(Game g, float seconds)
	{
		g.Do("wait " + seconds);
		return g.Do("screen");
	}

	static string[] Since(int n)
	{
		// Skips the n calls recorded before the action under test.
		return PolyPlatform.inst.Calls.Skip(n).ToArray();
	}

	[Fact]
	public void PromoImagesAreCachedAndTheListButtonOpensAStorePage()
	{
		string save = Play.NewSave();
		using (Game g = Game.Start(save))
		{
			// The server may leave an entry's Android bundle id out.
			g.Server.Apps[2].Remove("AndroidBundID");
			g.Do("wait 5");
			// Four image downloads are expected, and the splash image is written into the save
			// directory that the next launch reads.
			Assert.Equal(4, g.Server.Requests.Count(r => r.Path.StartsWith("/imgs/")));
			Assert.True(File.Exists(Path.Combine(save, "splash_801.png")));
			g.Do("send BriroTecFramework CloseAppFullScreen");
			Assert.Null(Game.Find("AppPage"));
			// Shown again, the page holds only its new logo.
			g.Do("send BriroTecFramework ShowFullScreenIfReady");
			g.Do("wait 0.1");
			// The first logo exists and no second one does, so the reshown page did not keep its
			// earlier logo.
			Assert.NotNull(Game.Find("AppLogo"));
			Assert.Null(Game.Find("AppLogo#1"));
			g.Do("send BriroTecFramework CloseAppFullScreen");
			// The button opens the app list, whose logos take the next suffixes; tapping the
			// second logo opens that app's store page.
			g.Do("tap BriroTecButton");
			Assert.NotNull(Game.Find("AppLogo#2"));
			g.Do("tap AppLogo#1");
			Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.numbertowers", g.Do("wait 1"));
		}
		// The next launch finds the images cached and shows the button at once.
		using (Game g = Play.Start(save))
		{
			// Nothing under /imgs/ is requested on this launch.
			Assert.DoesNotContain(g.Server.Requests, r => r.Path.StartsWith("/imgs/"));
			Assert.NotNull(Game.Find("BriroTecButton"));
		}
	}

	[Fact]
	public void FeaturedAppShowsAtStartThreeTimesThenTheAppsRotateAndNotOffline()
	{
		string save = Play.NewSave();
		string[] opened = new string[6];
		// Six launches on one save; each shows the page at start, the logo is tapped and the last
		// dot-separated segment of the opened store id is recorded.
		for (int i = 0; i < 6; i++)
			using (Game g = Play.Start(save))
			{
				Assert.Contains("AppPage/txDidYouTry: Did you try our new " + (i == 5 ? "app?" : "game?"), g.Do("screen"));
				g.Do("tap AppLogo");
				// Single also asserts that exactly one URL was opened during this launch.
				opened[i] = EngineHost.OpenedURLs.Single().Substring(EngineHost.OpenedURLs[0].LastIndexOf('.') + 1);
				Assert.Null(Game.Find("AppPage"));
			}
		// The same app is opened on the first four launches, then each of the next two opens a
		// different one; only the sixth asks about an app rather than a game.
		Assert.Equal(new[] { "lettergarden", "lettergarden", "lettergarden", "lettergarden", "numbertowers", "colornotes" }, opened);
		using (Game g = Game.Start(save))
		{
			// With no network the page does not appear even after 5 s.
			EngineHost.Reachability = NetworkReachability.NotReachable;
			g.Do("wait 5");
			Assert.Null(Game.Find("AppPage"));
		}
	}

	[Fact]
	public void SessionEventAndGamePlayedArePostedPacked()
	{
		using (Game g = Play.Start())
		{
			// One session, one event and one played-game post are expected, each on its own path.
			PolyAnalytics.inst.RecordEvent("LevelSolved", "1-1");
			PolyAnalytics.inst.RecordGamePlayed(120);
			g.Do("wait 1");
			var session = g.Server.Requests.Single(r => r.Path == "/pga/r").Fields;
			var ev = g.Server.Requests.Single(r => r.Path == "/pga/e").Fields;
			var played = g.Server.Requests.Single(r => r.Path == "/pga/s").Fields;
			// On a first launch the count is 1, the resolution is the test screen's, and no
			// _custom2 field is sent.
			Assert.Equal(("800", "1", "1080x1920"), (session["_appid"], session["_app_launch"], session["_resolution"]));
			Assert.False(session.ContainsKey("_custom2"));
			// The event carries the same device id as the session.
			Assert.Equal((session["_did"], "LevelSolved", "1-1"), (ev["_did"], ev["EventName"], ev["EventValue"]));
			Assert.Equal(("120", "Android"), (played["score"], played["platform"]));
		}
	}

	[Fact]
	public void NextLaunchCountsUpAndKeepAliveResendsTheSessionAfterThreeMinutes()
	{
		string save = Play.NewSave(), did;
		using (Game g = Play.Start(save))
			did = g.Server.Requests.Single(r => r.Path == "/pga/r").Fields["_did"];
		using (Game g = Play.Start(save))
		{
			var session = g.Server.Requests.Single(r => r.Path == "/pga/r").Fields;
			// The second launch keeps the device id, counts launch 2 and now sends a positive
			// _custom2.
			Assert.Equal((did, "2"), (session["_did"], session["_app_launch"]));
			Assert.True(long.Parse(session["_custom2"]) > 0);
			// The ping wakes every 300 s but resends only once 3 real minutes have passed.
			g.Do("wait 300");
			Assert.Single(g.Server.Requests, r => r.Path == "/pga/r");
			// Moving the last ping four minutes back lets the next wake find more than three
			// minutes passed, so it resends.
			PolyAnalytics.inst.lastping = DateTime.Now.AddMinutes(-4);
			g.Do("wait 300");
			Assert.Equal(2, g.Server.Requests.Count(r => r.Path == "/pga/r"));
		}
	}

	[Fact]
	public void GameCompletedWindowRemindsRatesSharesAndLikes()
	{
		using (Game g = Play.Start())
		{
			// Remote notifications start off so RemindMe has something to turn on.
			PGSettings.inst.RemoteNotifications = false;
			int n = PolyPlatform.inst.Calls.Count;
			g.Do("send PGWindow_GameCompleted Open");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_GameCompleted\n", After(g, 1));
			foreach (string button in new[] { "RemindMe_Click", "RateUS_Click", "ShareFB_Click", "LikeUS_Click" })
				g.Do("send PGWindow_GameCompleted " + button);
			// RemindMe makes no platform call and only stores RemoteNot as 1; the other three
			// buttons make one call each, in this order.
			Assert.Equal(new[] { "OpenStoreForRating()", "SocialAppShare()", "OpenBelnotorFacebook()" }, Since(n));
			Assert.Equal(1, PlayerPrefs.GetInt("RemoteNot", 0));
			// Escape closes the completed window back to the main menu.
			g.Do("key escape");
			Assert.Contains("windows: PGWindow_MainMenu\n", After(g, 1));
		}
	}

	[Fact]
	public void PlayingAPackAsksForAdsScoresTheAchievementAndARating()
	{
		using (Game g = Play.Start())
		{
			int n = PolyPlatform.inst.Calls.Count;
			// Pack 1 (2x2, four levels), then pack 2's first level after its 5 s tutorial.
			string moves = "send PGSceneManager PlayGame;wait 1;drag 3 0 1 2;wait 4;drag 3 2 1 0;wait 4;drag 2 3 1 0;wait 4;"
				+ "drag 2 1;wait 1;drag 2 3;wait 10;drag 2 5 8;drag 0 3 6;drag 1 4 7;wait 4";
			// Each semicolon-separated command runs in turn, waits included, so the timing comes
			// from the string.
			foreach (string line in moves.Split(';'))
				g.Do(line);
			string[] calls = Since(n);
			// ReportScore calls are filtered out, and the remaining calls must come in exactly
			// this order.
			Assert.Equal(new[] { "FullScreenAdController(1, 1)", "FullScreenAdController(1, 2)", "FullScreenAdController(1, 3)",
				"UnlockAchievement(YOUR_ACHIEVEMENT_ID_EASY)", "FullScreenAdController(1, 4)", "FullScreenAdController(2, 1)",
				"OpenStoreForRating()" }, calls.Where(c => !c.StartsWith("ReportScore")));
			// The leaderboard hears the score at each level's start: six levels.
			Assert.Equal(6, calls.Count(c => c.StartsWith("ReportScoreWithID(YOUR_LEADERBOARD_ID_EN, ")));
			Assert.Contains("Level: 2 - (3x3)", g.Do("screen"));
		}
	}

	[Fact]
	public void ShopWatchVideoPlaysThreeTimesThenAnswersNoAdOrNoInternet()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGWindow_Shop Open");
			// Three videos are allowed; each ends with the coin particle, and after the third the
			// WatchClip button is gone.
			for (int i = 0; i < 3; i++)
			{
				Assert.NotNull(Game.Find("WatchClip"));
				g.Do("send PGWindow_Shop WatchVideoClip");
				// The video plays to its end: the coin effect.
				g.Do("wait 0.1");
				Assert.NotNull(Game.Find("SolvedParticle"));
				g.Do("wait 1.5");
			}
			Assert.Null(Game.Find("WatchClip"));
			// With no video ready, the shop answers with a message box.
			PolyPlatform.inst.VideoReady = false;
			g.Do("send PGWindow_Shop WatchVideoClip");
			Assert.Contains("tmBody: No ads are available right now.", After(g, 1));
			PolyPlatform.inst.VideoReady = true;
			g.Do("send PGMessageBox OKButton_Click");
			// Offline, the answer is the no-internet message instead of the no-ads one, and the
			// shop stays open under it.
			EngineHost.Reachability = NetworkReachability.NotReachable;
			g.Do("send PGWindow_Shop WatchVideoClip");
			string s = After(g, 1);
			Assert.Contains("tmBody: No internet connection.", s);
			Assert.DoesNotContain("No ads", s);
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_Shop\n", s);
		}
	}

	[Fact]
	public void BackClosesTheTopWindowAndTheOverlayFollowsTheStack()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGWindow_Settings Open");
			g.Do("send PGWindow_Mosaica Open");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_Settings PGWindow_Mosaica\n", After(g, 1));
			// The overlay is on while windows sit above the main menu and off once only the main
			// menu is left; these backs do not end the game.
			Assert.True(PGWindowManager.inst.Overlay.gameObject.activeSelf);
			g.Do("key escape");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_Settings\n", After(g, 1));
			g.Do("key escape");
			Assert.Contains("windows: PGWindow_MainMenu\n", After(g, 1));
			Assert.False(PGWindowManager.inst.Overlay.gameObject.activeSelf);
			Assert.False(g.Ended);
		}
	}

	[Fact]
	public void PremiumIgnoresBackAndTwoQuickBacksQuit()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGWindow_WPPremium Open");
			// Back is ignored while the premium window is open.
			g.Do("key escape");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_WPPremium\n", After(g, 1));
			g.Do("send PGWindow_WPPremium Close");
			g.Do("send PGWindow_FBConnectReminder Open");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_FBConnectReminder\n", After(g, 1));
			g.Do("send PGWindow_FBConnectReminder Close");
			Assert.Contains("windows: PGWindow_MainMenu\n", After(g, 1));
			// A first back with only the main menu open does not quit; a second within 0.5 s does.
			g.Do("key escape");
			g.Do("wait 0.5");
			Assert.Contains("Application.Quit", g.Do("key escape"));
		}
	}

	[Fact]
	public void ToastsShowOneAfterAnotherClosedByTapOrByTime()
	{
		using (Game g = Play.Start())
		{
			bool tapped = false;
			// Both toasts are queued; the second waits until the first is closed.
			PGToastNotification.inst.addNotification(new PGToastNotItem { text = "Gift ready.", tapToText = "collect", action = () => tapped = true });
			PGToastNotification.inst.addNotification(new PGToastNotItem { text = "New pack.", tapToText = "play" });
			Assert.Contains("NotPanel/tmText: Gift ready. Tap to collect.", After(g, 1));
			// Tapping runs the first toast's action and brings up the next, which, left alone, is
			// gone within 9 s.
			g.Do("send PGToastNotification NotificationTap");
			Assert.Contains("NotPanel/tmText: New pack. Tap to play.", After(g, 1));
			Assert.True(tapped);
			Assert.DoesNotContain("NotPanel", After(g, 9));
		}
	}

	[Fact]
	public void LoadingOverlayShowsTheTimeoutUnlessAStatusCameFirst()
	{
		using (Game g = Play.Start())
		{
			// With a 3 s timeout, no status is shown at 2 s, and by 4 s the timeout message and
			// continue button are.
			PGOverlayManager.inst.ShowOverlay(true, 3f);
			Assert.DoesNotContain("tmStatus", After(g, 2));
			Assert.Contains("OverlayParent/tmStatus: The connection timed out. Please try again.", After(g, 2));
			Assert.True(PGOverlayManager.inst.ContinueButton.activeSelf);
			PGOverlayManager.inst.ShowOverlay(true, 3f);
			// A status set before the timeout is kept past it instead of the timeout message.
			PGOverlayManager.inst.UpdateStatus("Saved.", false);
			Assert.Contains("OverlayParent/tmStatus: Saved.", After(g, 4));
		}
	}

	[Fact]
	public void TipShowsAndHidesByItselfOrByASecondTap()
	{
		using (Game g = Play.Start())
		{
			PGTips tips = new GameObject("PGTips").AddComponent<PGTips>();
			GameObject tip = new GameObject("Tip");
			tip.transform.parent = tips.transform;
			tip.AddComponent<TMPro.TextMeshPro>().text = "Drag over the letters.";
			tip.SetActive(false);
			// Tips holds the child object to show; Show is sent to the object by name.
			tips.Tips = tip;
			g.Do("send PGTips Show");
			Assert.Contains("PGTips/Tip: Drag over the letters.", After(g, 1));
			// The tip hides itself within 3 s of showing.
			Assert.DoesNotContain("PGTips/Tip", After(g, 2));
			g.Do("send PGTips Show");
			// A second Show right after the first hides the tip again.
			g.Do("send PGTips Show");
			Assert.DoesNotContain("PGTips/Tip", g.Do("screen"));
		}
	}

	[Fact]
	public void LoaderFadesIntoTheMainScene()
	{
		using (Game g = Game.Start(Play.NewSave()))
		{
			// At 1 s no window is open and the loader's text shows; by 5 s the main menu is up,
			// the loader text is gone and the BG object has been removed.
			string s = After(g, 1);
			Assert.Contains("windows: \n", s);
			Assert.Contains("PGDBUpdater/LoadingText: Loading...", s);
			s = After(g, 4);
			Assert.Contains("windows: PGWindow_MainMenu\n", s);
			Assert.DoesNotContain("Loading...", s);
			Assert.Null(Game.Find("BG"));
		}
	}
}
