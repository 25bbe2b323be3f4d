/*
 * Checks the daily puzzle: the day strip, tapping letters into answer slots, the Turkish line, the
 * reward, staying solved across launches, and the run of days. The run of days is driven by moving
 * the test server's clock. TodaysLine reads the same data file the game uses, indexed by today's
 * day of the year; its field 0 is the word and field 1 the offered letters. DayItems opens the
 * daily window and turns its five day items into a one-line summary. Spell taps the offered
 * letters in the order of a word.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The daily puzzle.
public class DailyTests
{
	// A launch on the save with the game server's clock the given days on.
	static Game StartOn(string save, int days)
	{
		Game g = Game.Start(save);
		// The server's clock is shifted after the launch, and five seconds then pass before any
		// check.
		g.Server.TimeOffset = TimeSpan.FromDays(days);
		g.Do("wait 5");
		return g;
	}

	static string DayItems(Game g)
	{
		string s = g.Do("send PGWindow_DailyPuzzle Open") + g.Do("wait 1") + g.Do("screen");
		// Day 1 current with days 2 to 5 future gives "current future future future future". An
		// item in none of the three states gives "-", and " solved" is appended when today is
		// solved.
		return string.Join(" ", Enumerable.Range(1, 5).Select(d => s.Contains("Day" + d + "/Past") ? "past" : s.Contains("Day" + d + "/Current") ? "current" : s.Contains("Day" + d + "/Future") ? "future" : "-"))
			+ (s.Contains("TodaySolved: Today solved") ? " solved" : "");
	}

	// Taps the offered letters in the order of the given word (each letter once).
	static string Spell(Game g, string word)
	{
		string letters = PGSession.inst.DailyPuzzles[PGSettings.inst.GameLanguage].letters;
		bool[] used = new bool[letters.Length];
		foreach (char c in word)
		{
			// The lowest unused index with that letter is taken, so a word with a repeated letter
			// taps two different tiles. A letter that is not offered throws.
			int i = Enumerable.Range(0, letters.Length).First(j => !used[j] && letters[j] == c);
			used[i] = true;
			g.Do("tap DailyLetter#" + i);
			g.Do("wait 0.1");
		}
		return g.Do("screen");
	}

	static string[] TodaysLine(string lang)
	{
		return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Data", "daily_" + lang + ".txt"))[DateTime.Now.DayOfYear - 1].Split(',');
	}

	[Fact]
	public void AtStartTodaysPuzzleIsUnlockedAndTheWindowShowsTheDays()
	{
		using (Game g = Play.Start())
		{
			string menu = g.Do("screen");
			Assert.Contains("tmDay: " + DateTime.Now.Day + "\n", menu);
			Assert.Contains("tmDayName: " + DateTime.Now.DayOfWeek + "\n", menu);
			Assert.Equal("current future future future future", DayItems(g));
			Assert.Contains("PGWindow_DailyPuzzle/Window/Play: Play", g.Do("screen"));
		}
	}

	[Fact]
	public void PlayShowsTodaysLettersAndATapMovesALetterToTheFirstFreeSlotAndBack()
	{
		using (Game g = Play.Start())
		{
			string[] line = TodaysLine("en");
			// A Turkish file with fewer lines than the day of the year leaves the English puzzle be.
			PGLevelDB.inst.DailyTR = new TextAsset("KAR,RAK");
			string s = g.Do("send PGWindow_DailyPuzzle PlayDailyPuzzle") + g.Do("wait 1") + g.Do("screen");
			Assert.Contains("windows: PGWindow_GamePlayDaily\n", s);
			for (int i = 0; i < line[1].Length; i++)
				Assert.Contains("DailyLetter(Clone)#" + i + ": " + line[1][i] + "\n", s);
			Assert.Contains("answer: " + new string('_', line[0].Length) + "\n", s);

			// Tile 1 fills the first free slot, and a second tap on it empties that slot again.
			g.Do("tap DailyLetter#1");
			Assert.Contains("answer: " + line[1][1] + new string('_', line[0].Length - 1) + "\n", g.Do("wait 1") + g.Do("screen"));
			g.Do("tap DailyLetter#1");
			Assert.Contains("answer: " + new string('_', line[0].Length) + "\n", g.Do("wait 1") + g.Do("screen"));
		}
	}

	[Fact]
	public void TheTurkishGameGetsTheTurkishLine()
	{
		using (Game g = Play.Start())
		{
			// Switches the game to Turkish before the daily puzzle opens.
			g.Do("send PGWindow_Settings GameLanguage_Click");
			g.Do("send PGWindow_DailyPuzzle PlayDailyPuzzle");
			g.Do("wait 1");
			string word = TodaysLine("tr")[0];
			Assert.Contains("answer: " + word + "\n", Spell(g, word));
			Assert.Contains("PGWindow_DailyPuzzleCompleted", g.Do("wait 2") + g.Do("screen"));
		}
	}

	[Fact]
	public void TheRightWordRewardsOnceAndTodayStaysSolvedAfterARestart()
	{
		string save = Play.NewSave();
		using (Game g = Play.Start(save))
		{
			PGVars.inst.DailySolved_AS.clip = new AudioClip();
			g.Do("send PGWindow_DailyPuzzle PlayDailyPuzzle");
			g.Do("wait 1");
			Spell(g, TodaysLine("en")[0]);
			g.Do("wait 0.3");
			Assert.True(PGVars.inst.DailySolved_AS.isPlaying);
			string s = g.Do("wait 2") + g.Do("screen");
			Assert.Contains("windows: PGWindow_GamePlayDaily PGWindow_DailyPuzzleCompleted\n", s);
			// The daily reward raises the coins from 200 to 300. The later checks show it is not
			// paid a second time.
			Assert.Contains("tmGamePlay_CoinCount: 300\n", s);
			g.Do("send PGWindow_DailyPuzzleCompleted OKButton_Click");
			s = g.Do("wait 2") + g.Do("screen");
			Assert.Contains("windows: PGWindow_MainMenu\n", s);
			Assert.Contains("tmGamePlay_CoinCount: 300\n", s);
			Assert.Equal("- - - - - solved", DayItems(g));
		}
		using (Game g = Play.Start(save))
		{
			Assert.Equal("- - - - - solved", DayItems(g));
			string s = g.Do("screen");
			// A day already solved offers no Play button after the restart.
			Assert.DoesNotContain("Window/Play: Play", s);
			Assert.Contains("tmGamePlay_CoinCount: 300\n", s);
		}
	}

	[Fact]
	public void AWrongWordPlaysTheWrongSoundAndSendsTheLettersBack()
	{
		using (Game g = Play.Start())
		{
			PGVars.inst.WrongAS.clip = new AudioClip();
			g.Do("send PGWindow_DailyPuzzle PlayDailyPuzzle");
			g.Do("wait 1");
			string letters = TodaysLine("en")[1];
			// Spelling the offered letters in their shown order is used here as a word that is not
			// the answer.
			Assert.Contains("answer: " + letters + "\n", Spell(g, letters));
			g.Do("wait 0.6");
			Assert.True(PGVars.inst.WrongAS.isPlaying);
			string s = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("windows: PGWindow_GamePlayDaily\n", s);
			Assert.Contains("answer: " + new string('_', letters.Length) + "\n", s);
			Assert.Contains("tmGamePlay_CoinCount: 200\n", s);
			// Each tile must be back at its owner's x, to three decimal places.
			Assert.All(PGBoard.inst.DLettersB, l => Assert.Equal(l.Owner.position.x, l.transform.position.x, 3));
		}
	}

	static void SolveToday(Game g)
	{
		g.Do("send PGWindow_DailyPuzzle PlayDailyPuzzle");
		g.Do("wait 1");
		// Takes the word from the session, so it holds for any language and day.
		Spell(g, PGSession.inst.DailyPuzzles[PGSettings.inst.GameLanguage].word);
		g.Do("wait 2");
		g.Do("send PGWindow_DailyPuzzleCompleted OKButton_Click");
		g.Do("wait 1");
	}

	[Fact]
	public void TheNextDayUnlocksAgainAndCountsOnAndAMissedDayStartsAgain()
	{
		string save = Play.NewSave();
		using (Game g = StartOn(save, 0))
			SolveToday(g);
		using (Game g = StartOn(save, 1))
		{
			// Day 1 after a solve shows the first day past and the second current.
			Assert.Equal("past current future future future", DayItems(g));
			g.Do("send PGWindow_DailyPuzzle Close");
			SolveToday(g);
		}
		using (Game g = StartOn(save, 3))
			Assert.Equal("current future future future future", DayItems(g));
	}

	[Fact]
	public void AfterTheFifthDayTheCountStartsAgain()
	{
		string save = Play.NewSave();
		for (int day = 0; day < 5; day++)
			using (Game g = StartOn(save, day))
				SolveToday(g);
		// Five solved days in a row fill the strip, and day six starts it over.
		using (Game g = StartOn(save, 5))
			Assert.Equal("current future future future future", DayItems(g));
	}
}
