/*
 * Checks adventure play over time and across launches: the countdown and its colours, pauses under
 * windows, what a save keeps when the game is left or restarted, the tutorial, the wrong-order
 * warning and the level details. Each test drives a Game through text commands ("send", "wait",
 * "drag", "screen") and reads named lines out of the screen dump. SaveAt and PlayAt prepare the
 * ground: the first writes progress into a fresh save and saves it, and the second launches on a
 * save and opens the level in progress. A test that needs a restart disposes one Game and starts
 * another on the same save.
 */
using System.Text.RegularExpressions;
using Xunit;

// The timer, resume, the tutorial and the wrong-order message, the level details.
public class AdventureMoreTests
{
	/// <summary>
	/// Checked for both presence and absence, so the text must match the message box exactly.
	/// </summary>
	const string WrongOrder = "Try finding the words in a different order.";

	// A save whose progress stands at the level, stored as the game stores it (pack * 1000 + level).
	static string SaveAt(int pack, int level)
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			// SaveAt(2, 1) stores 2001. AdventureTests reads 1002 for pack 1, level 2, which is
			// the same encoding.
			PGSceneManager.inst.DataStorage.SetInt("UserLevel_EN", pack * 1000 + level);
			// Saving here puts the value on disk before g is disposed, so the next Play.Start on
			// this save loads it.
			PGSceneManager.inst.DataStorage.Save();
		}
		return save;
	}

	static string Line(string screen, string name)
	{
		// ".*" stops at a newline, so only that one line comes back. A name missing from the
		// screen gives "", and two missing lines compare as equal.
		return Regex.Match(screen, name + ": .*").Value;
	}

	static Game PlayAt(string save)
	{
		Game g = Play.Start(save);
		g.Do("send PGSceneManager PlayGame");
		// One second is enough for the level to open and for the timer to appear in the screen
		// dump.
		g.Do("wait 1");
		return g;
	}

	/// <summary>
	/// The readings trace a 20-second level: 19 after 1.5 s, 15 after 4 more with the warning
	/// colour, then 10 s under Settings with no change. Five more seconds bring it to 10 in the
	/// critical colour, and 11 more pass zero, which removes the label and shows the hint
	/// animation.
	/// </summary>
	[Fact]
	public void TimerCountsDownInThreeColoursPausesUnderAWindowAndShowsTheHintTipAtZero()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1.5");
			Assert.Equal("tmGameTimer: 19", Line(g.Do("screen"), "tmGameTimer"));
			Assert.Equal(PGVars.inst.TimerColorNormal, PGVars.inst.tmGameTimer.color);
			g.Do("wait 4");
			Assert.Equal("tmGameTimer: 15", Line(g.Do("screen"), "tmGameTimer"));
			Assert.Equal(PGVars.inst.TimerColorWarning, PGVars.inst.tmGameTimer.color);
			g.Do("send PGWindow_Settings Open");
			g.Do("wait 10");
			Assert.Equal("tmGameTimer: 15", Line(g.Do("screen"), "tmGameTimer"));
			g.Do("send PGWindow_Settings Close");
			g.Do("wait 5");
			Assert.Equal("tmGameTimer: 10", Line(g.Do("screen"), "tmGameTimer"));
			Assert.Equal(PGVars.inst.TimerColorCritical, PGVars.inst.tmGameTimer.color);
			Assert.Null(Game.Find("ShowHintAnim"));
			g.Do("wait 11");
			Assert.DoesNotContain("tmGameTimer", g.Do("screen"));
			Assert.NotNull(Game.Find("ShowHintAnim"));
		}
	}

	[Fact]
	public void EveryPauseIsLeftOutOfTheTime()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1.5");
			// Each round is 5 s under the window and 1 s without it. Only 1.5 + 2 × 1 = 3.5 s
			// count, so 20 drops to 17.
			for (int i = 0; i < 2; i++)
			{
				g.Do("send PGWindow_Settings Open");
				g.Do("wait 5");
				g.Do("send PGWindow_Settings Close");
				g.Do("wait 1");
			}
			Assert.Equal("tmGameTimer: 17", Line(g.Do("screen"), "tmGameTimer"));
		}
	}

	[Fact]
	public void ReplayedLevelHasNoTimer()
	{
		using (Game g = Play.Start())
		{
			// What a level list does for a solved level; no button of the scene does it.
			PGSceneManager.inst.StartGame(1, 1, true, true);
			g.Do("wait 2");
			string screen = g.Do("screen");
			Assert.Contains("board:", screen);
			Assert.DoesNotContain("tmGameTimer", screen);
		}
	}

	[Fact]
	public void HomeAndRestartKeepProgressScoreCoinsHintsAndTimeLeft()
	{
		string save = Play.NewSave();
		string menu;
		using (Game g = PlayAt(save))
		{
			// Solves level 1 (WORD) so that the checks below run on level 2.
			g.Do("drag 3 0 1 2");
			g.Do("wait 4");
			g.Do("send PGSceneManager Hint_Click");
			g.Do("wait 5");
			Assert.Equal("tmGameTimer: 14", Line(g.Do("screen"), "tmGameTimer"));
			g.Do("send PGSceneManager GoHome");
			g.Do("wait 3");
			menu = g.Do("screen");
			Assert.Contains("tmProgress: Level: 2 - (2x2)", menu);
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 1.5");
			string screen = g.Do("screen");
			// 14 at Home and 13 one second later show that the remaining time carried on rather
			// than restarting at 20.
			Assert.Equal("tmGameTimer: 13", Line(screen, "tmGameTimer"));
			Assert.Contains("words: G•••", screen);
			g.Do("wait 1");
		}
		using (Game g = Play.Start(save))
		{
			string again = g.Do("screen");
			// The menu read before the restart must show the same progress, score and coins as the
			// one after it.
			foreach (string name in new[] { "tmProgress", "tmMainScreenScore", "tmGamePlay_CoinCount" })
				Assert.Equal(Line(menu, name), Line(again, name));
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 0.5");
			string screen = g.Do("screen");
			// The time left and the opened G both outlived the restart, and the count went on from
			// 13.
			Assert.Equal("tmGameTimer: 12", Line(screen, "tmGameTimer"));
			Assert.Contains("words: G•••", screen);
		}
	}

	[Fact]
	public void SolvedLevelLeavesNoHintsOrTimeToTheNext()
	{
		using (Game g = PlayAt(Play.NewSave()))
		{
			// The hint is spent on level 1. Level 2 must then open with a full 20 and all its dots
			// closed.
			g.Do("send PGSceneManager Hint_Click");
			g.Do("wait 5");
			g.Do("drag 3 0 1 2");
			g.Do("wait 2.9");
			string screen = g.Do("screen");
			Assert.Contains("tmGamePlay_Level: Level: 2 - (2x2)", screen);
			Assert.Equal("tmGameTimer: 20", Line(screen, "tmGameTimer"));
			Assert.Contains("words: ••••", screen);
		}
	}

	[Fact]
	public void LevelWhoseTimeRanOutResumesWithoutATimer()
	{
		string save = Play.NewSave();
		using (Game g = PlayAt(save))
			g.Do("wait 20");
		using (Game g = Play.Start(save))
		{
			g.Do("send PGSceneManager PlayGame");
			g.Do("wait 0.5");
			string screen = g.Do("screen");
			Assert.Contains("board:", screen);
			Assert.DoesNotContain("tmGameTimer", screen);
		}
	}

	[Fact]
	public void TutorialOnPack2Level1ShowsOnceAndHoldsTheGameFiveSeconds()
	{
		string save = SaveAt(2, 1);
		using (Game g = PlayAt(save))
		{
			Assert.NotNull(Game.Find("Tutorial"));
			// This drag falls while the tutorial holds the game: the dots stay closed and no timer
			// is shown.
			g.Do("drag 2 5 8");
			string screen = g.Do("screen");
			Assert.DoesNotContain("tmGameTimer", screen);
			Assert.Contains("words: ••• ••• •••", screen);
			g.Do("wait 4.5");
			screen = g.Do("screen");
			Assert.Null(Game.Find("Tutorial"));
			// About 5.5 s after the level opened, the tutorial is gone and the full 40 is shown,
			// so the countdown began only then.
			Assert.Equal("tmGameTimer: 40", Line(screen, "tmGameTimer"));
			g.Do("send PGSceneManager GoHome");
		}
		using (Game g = PlayAt(save))
		{
			Assert.Null(Game.Find("Tutorial"));
			Assert.Contains("tmGameTimer: ", g.Do("screen"));
		}
	}

	[Fact]
	public void WrongOrderOn3x3WarnsUntilDontShowAgain()
	{
		string save = SaveAt(2, 2);
		using (Game g = PlayAt(save))
		{
			// TREE with HOUSE's E strands HOUSE.
			g.Do("drag 2 5 7 6");
			g.Do("wait 1.5");
			string screen = g.Do("screen");
			Assert.Contains("words: TREE •••••", screen);
			Assert.Contains(WrongOrder, screen);
			Assert.Contains("tmCancelButton: Don't show again", screen);
			// The cancel button of this box is "Don't show again". The second launch proves the
			// choice was saved.
			g.Do("send PGMessageBox CancelButton_Click");
			g.Do("wait 1");
			Assert.DoesNotContain(WrongOrder, g.Do("screen"));
		}
		using (Game g = PlayAt(save))
		{
			g.Do("drag 2 5 7 6");
			g.Do("wait 1.5");
			string screen = g.Do("screen");
			Assert.Contains("words: TREE •••••", screen);
			Assert.DoesNotContain(WrongOrder, screen);
		}
	}

	[Fact]
	public void RightOrderOn3x3GivesNoWarning()
	{
		using (Game g = PlayAt(SaveAt(2, 4)))
		{
			// ONE then TWO is the order that leaves no stranded word, so no message appears.
			g.Do("drag 6 3 0");
			g.Do("wait 1");
			g.Do("drag 8 5 7");
			g.Do("wait 1.5");
			string screen = g.Do("screen");
			Assert.Contains("words: ONE TWO •••", screen);
			Assert.DoesNotContain(WrongOrder, screen);
		}
	}

	[Fact]
	public void LevelDetailsShowLanguageLevelAndTheServersSolvedCount()
	{
		using (Game g = PlayAt(Play.NewSave()))
		{
			// Two other players have solved level 2.
			PWS.inst.WPLevelSolved("EN", 1, 2, null, null);
			PWS.inst.WPLevelSolved("EN", 1, 2, null, null);
			string screen = g.Do("screen");
			Assert.Contains("tmGamePlay_Language: English", screen);
			Assert.Contains("tmGamePlay_Level: Level: 1 - (2x2)", screen);
			Assert.Contains("tmGamePlay_SolvedCount: 0", screen);
			g.Do("drag 3 0 1 2");
			g.Do("wait 4");
			screen = g.Do("screen");
			Assert.Contains("tmGamePlay_Level: Level: 2 - (2x2)", screen);
			Assert.Contains("tmGamePlay_SolvedCount: 2", screen);
			// Solving level 1 in the game sent exactly one solve to the server.
			Assert.Equal(1, g.Server.SolvedCount("EN", 1, 1));
		}
	}
}
