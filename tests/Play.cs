using System.IO;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's game on a save folder, as `dotnet run --project example` does.</summary>
static class Play
{
	public static string NewSave()
	{
		return Directory.CreateTempSubdirectory("wp").FullName;
	}

	/// <summary>A launch on the save folder (a fresh one when none is given), run until the main menu is up.</summary>
	public static Game Start(string save = null)
	{
		Game g = Game.Start(save ?? NewSave());
		g.Do("wait 5");
		return g;
	}
}
