/*
 * Checks adventure play inside a level and between levels: words on the board, the selection path,
 * scoring, moving to the next level or pack, completing the game and hints. At sets the progress
 * through PGUserProgress and opens that level with the play button. Hover sends OnFingerHover to
 * cells so that a selection is built without lifting the finger, and a bare "drag" afterwards
 * lifts it. Solve drags each word, given as space-separated cell indices, then waits 1.2 s. Cells
 * are numbered row by row from the top left.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Adventure play, words on the board, a level solved, hints.
public class AdventureTests
{
	// A launch with the progress on the given level (as the game server's progress is taken in),
	// that level opened by the play button.
	static Game At(int pack, int level, string save = null)
	{
		Game g = Play.Start(save);
		// Pack and level go in as the first and third arguments; the other arguments are fixed.
		PGUserProgress.inst.UpdateProgress(pack, 1, level, 1, 0, 0);
		g.Do("send PGSceneManager PlayGame");
		g.Do("wait 1");
		return g;
	}

	// A finger over the cells, not lifted yet.
	static void Hover(params int[] cells)
	{
		foreach (int c in cells)
			PGBoard.inst.Board[c].Letter.SendMessage("OnFingerHover");
	}

	static void Solve(Game g, params string[] words)
	{
		foreach (string w in words)
		{
			// Given "6 3 0", this sends "drag 6 3 0", so the finger passes over cells 6, 3 and 0
			// in that order.
			g.Do("drag " + w);
			g.Do("wait 1.2");
		}
	}

	[Fact]
	public void PlayOpensTheLevelInProgress()
	{
		using (Game g = Play.Start())
		{
			g.Do("send PGSceneManager PlayGame");
			string screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("windows: PGWindow_GamePlay\n", screen);
			Assert.Contains("tmGamePlay_Level: Level: 1 - (2x2)", screen);
			Assert.Contains("tmWords: ••••\n", screen);
			// On the 2x2 board, cells 0 to 3 hold O, R, D and W. "drag 3 0 1 2" in the other tests
			// spells WORD.
			Assert.Contains("board:\n  O R\n  D W\nwords: ••••\n", screen);
		}
	}

	[Fact]
	public void RightWordOpensItsDotsAndTheLettersAboveFall()
	{
		using (Game g = At(1, 4))
		{
			Assert.Contains("board:\n  U O\n  G P\nwords: •• ••\n", g.Do("screen"));
			// Cells 2 and 1 hold G and O. After GO clears, U falls from cell 0 to cell 2, and P
			// stays in cell 3.
			g.Do("drag 2 1");
			g.Do("wait 1");
			Assert.True(PGVars.inst.SuccessAS.isPlaying);
			Assert.Contains("board:\n  . .\n  U P\nwords: GO ••\n", g.Do("screen"));
		}
	}

	[Fact]
	public void WrongWordShakesItsLettersAndClearsTheSelection()
	{
		using (Game g = At(1, 1))
		{
			Hover(3, 0, 1);
			Assert.Contains("tmSelectedLetters: WOR\n", g.Do("screen"));
			// With no cells given, the finger lifts over the hovered W, O, R, which is not a word.
			g.Do("drag");
			g.Do("wait 0.1");
			Assert.True(PGVars.inst.WrongAS.isPlaying);
			Assert.Equal("Wrong", PGBoard.inst.Board[1].Letter.GetComponent<Animation>().playing);
			string screen = g.Do("screen");
			Assert.DoesNotContain("tmSelectedLetters", screen);
			Assert.Contains("words: ••••\n", screen);
		}
	}

	[Fact]
	public void DraggingBackCutsThePathAndLettersOffItsEndAreIgnored()
	{
		using (Game g = At(2, 2))
		{
			Assert.Contains("board:\n  H O T\n  S U R\n  E E E\n", g.Do("screen"));
			// T, H (not touching T), R, U, back over R, E, E.
			Hover(2, 0, 5, 4);
			Assert.Contains("tmSelectedLetters: TRU\n", g.Do("screen"));
			g.Do("drag 5 8 7");
			g.Do("wait 1");
			Assert.Contains("words: TREE •••••\n", g.Do("screen"));

			// A 6x6 board: A, C (two cells off), H (beside A).
			PGLevel big = new PGLevel();
			// Thirty-six cells are lettered A to Z and then A to J. On the 6-wide board, cell 2
			// (C) is two columns from A and is ignored, while cell 7 (H) is diagonal to A and is
			// taken.
			big.Generate(string.Concat(Enumerable.Range(0, 36).Select(i => "0:0=" + (char)('A' + i % 26) + ";")));
			PGBoard.inst.SetupTile(eBoardSize.Board6x6);
			PGBoard.inst.FillBoard(big.cells);
			Hover(0, 2, 7);
			Assert.Contains("tmSelectedLetters: AH\n", g.Do("screen"));
		}
	}

	[Fact]
	public void SolvedLevelCountsScoreBonusAndCoinsAndLoadsTheNext()
	{
		using (Game g = At(1, 1))
		{
			g.Do("drag 3 0 1 2");
			string shown = g.Do("wait 1") + g.Do("screen");
			// 4 letters x PPL 1 x 5, plus PPL 1 x the seconds left.
			int bonus = int.Parse(Regex.Match(shown, @"tmBonusText: \+(\d+) Time Bonus").Groups[1].Value);
			Assert.InRange(bonus, 17, 19);
			Assert.Matches(@"ScoreText\(Clone\)/tmText#\d+: " + (20 + bonus) + "\n", shown);
			Assert.Matches(@"CoinText\(Clone\)/tmText#\d+: 5\n", shown);
			string screen = g.Do("wait 4") + g.Do("screen");
			Assert.Contains("tmGamePlay_Level: Level: 2 - (2x2)", screen);
			Assert.Contains("tmGamePlayScore: " + (20 + bonus) + "\n", screen);
			// 200 coins at the start plus the 5 won.
			Assert.Contains("tmGamePlay_CoinCount: 205\n", screen);
			Assert.Equal(1002, PGSceneManager.inst.DataStorage.GetInt("UserLevel_EN", 0));
			Assert.Equal((ulong)(20 + bonus), PGSceneManager.inst.DataStorage.GetLong("UserScore_EN", 0));
		}
	}

	[Theory]
	[InlineData(1, "2 1|2 3", false)]
	[InlineData(2, "6 3 0|8 5 7|8 4 7", true)]
	public void LastLevelOfAPackMovesToTheNextPack(int pack, string words, bool stageWindow)
	{
		using (Game g = At(pack, 4))
		{
			Solve(g, words.Split('|'));
			string screen = g.Do("wait 3") + g.Do("screen");
			// After the last level of pack 1 comes a 3x3 board, and after pack 2 a 4x4 board. Only
			// the second case shows the stage window.
			Assert.Contains("tmGamePlay_Level: Level: 1 - (" + (pack + 2) + "x" + (pack + 2) + ")", screen);
			Assert.Equal(stageWindow, screen.Contains("PGWindow_StageCompleted"));
		}
	}

	[Fact]
	public void LastLevelOfTheLastPackCompletesTheGame()
	{
		using (Game g = At(4, 3))
		{
			// Cell numbers up to 24 are for the 5x5 board of pack 4.
			Solve(g, "6 5 11 15 10", "16 15 21 20", "18 23 17 21", "19 13 18 24 23", "7 12 17 22", "14 19 24");
			string screen = g.Do("wait 3") + g.Do("screen");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_GameCompleted\n", screen);
			Assert.Contains("tmProgress: All levels completed!", screen);
			g.Do("send PGWindow_GameCompleted Close");
			g.Do("wait 1");
			// Play after the end opens the completed window again instead of a level.
			g.Do("send PGSceneManager PlayGame");
			screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("windows: PGWindow_MainMenu PGWindow_GameCompleted\n", screen);
		}
	}

	[Fact]
	public void HintOpensTheNextLetterForItsCostAndCountsIt()
	{
		string save = Play.NewSave();
		using (Game g = At(1, 1, save))
		{
			g.Do("send PGSceneManager Hint_Click");
			string screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("words: W•••\n", screen);
			// One hint costs 20 coins: 200 becomes 180.
			Assert.Contains("tmGamePlay_CoinCount: 180\n", screen);
		}
		// The count is saved with the hint.
		using (Game g = Play.Start(save))
			Assert.Equal(1, PGStatManager.inst.HintUsed);
	}

	[Fact]
	public void HintsOpeningEveryLetterCompleteTheLevel()
	{
		using (Game g = At(1, 1))
		{
			for (int i = 0; i < 4; i++)
				g.Do("send PGSceneManager Hint_Click");
			Assert.Contains("words: WORD\n", g.Do("wait 2") + g.Do("screen"));
			// A y below -10 shows that the letters of the solved word were moved off the board.
			Assert.True(PGBoard.inst.Board[0].Letter.transform.localPosition.y < -10);
			Assert.Contains("tmGamePlay_Level: Level: 2 - (2x2)", g.Do("wait 3") + g.Do("screen"));
		}
	}

	[Fact]
	public void WithoutEnoughCoinsHintOpensGetMoreHints()
	{
		using (Game g = At(1, 1))
		{
			// This leaves 10 coins, below the 20 a hint costs. The window opens, and neither the
			// coins nor the dots change.
			PGUserProgress.inst.DecCoin(190);
			g.Do("send PGSceneManager Hint_Click");
			string screen = g.Do("wait 1") + g.Do("screen");
			Assert.Contains("windows: PGWindow_GamePlay PGWindow_GetMoreHints\n", screen);
			Assert.Contains("tmGamePlay_CoinCount: 10\n", screen);
			Assert.Contains("words: ••••\n", screen);
		}
	}
}
