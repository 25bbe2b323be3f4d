/*
 * Checks that a fresh launch reaches the main menu at level 1 with 200 coins and no exception
 * text.
 */
using Xunit;

// The start.
public class StartTests
{
	[Fact]
	public void FreshSaveStartsOnTheMainMenuWithTheFirstTimeCoins()
	{
		using (Game g = Play.Start())
		{
			string screen = g.Do("screen");
			Assert.Contains("windows: PGWindow_MainMenu\n", screen);
			Assert.Contains("tmProgress: Level: 1 - (2x2)", screen);
			Assert.Contains("tmGamePlay_CoinCount: 200", screen);
			Assert.DoesNotContain("Exception", screen);
		}
	}
}
