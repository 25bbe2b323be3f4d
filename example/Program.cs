// The example program: `dotnet run --project example [-- --save <folder>]`, then actions on standard
// input, one a line (wait, send, tap, drag, key escape, screen, quit).
using System;

static class Program
{
	static int Main(string[] args)
	{
		string save = "save";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--save")
				save = args[i + 1];

		using (Game game = Game.Start(save))
		{
			Console.Write(game.Flush());
			string line;
			while (!game.Ended && (line = Console.ReadLine()) != null)
				Console.Write(game.Do(line));
		}
		return 0;
	}
}
