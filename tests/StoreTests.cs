/*
 * Tests the save store and the level line parser directly, without starting the game. The store
 * tests write through one PGDataStore and read back through another on the same folder.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

// The game's save file and level lines, through the game's own classes.
public class StoreTests
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DataStoreKeepsProgressAcrossSaveAndLoad(bool encrypted)
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// The file is named after the first argument and gets a ".pds" extension inside the
		// folder.
		var store = new PGDataStore("progress", dir, encrypted, "a-test-pass");
		store.SetInt("UserProgressPackID_EN", 2);
		store.SetLong("UserScore_EN", 1234UL);
		store.SetBool("WP_Completed", true);
		store.SetObject("LastGameHints_EN", new Dictionary<int, List<int>> { { 0, new List<int> { 1, 2 } }, { 2, new List<int> { 0 } } });
		store.Save();

		string file = File.ReadAllText(Path.Combine(dir, "progress.pds"));
		// Key names appear in the file only when it is stored unencrypted.
		Assert.Equal(!encrypted, file.Contains("UserScore_EN"));

		var loaded = new PGDataStore("progress", dir, encrypted, "a-test-pass");
		loaded.Load();
		Assert.True(loaded.dbLoaded);
		Assert.Equal(2, loaded.GetInt("UserProgressPackID_EN"));
		Assert.Equal(1234UL, loaded.GetLong("UserScore_EN"));
		Assert.True(loaded.GetBool("WP_Completed"));
		// PGSession.Setup reads saved hints back as string keys with object lists.
		var hints = Assert.IsType<Dictionary<string, object>>(loaded.GetObject("LastGameHints_EN"));
		Assert.Equal(new[] { "1", "2" }, ((List<object>)hints["0"]).ConvertAll(o => o.ToString()));
		Assert.Equal("0", ((List<object>)hints["2"])[0].ToString());
	}

	[Theory]
	[InlineData(null)]
	[InlineData("[1, 2, 3, 4, 5, 6]")]
	public void MissingOrUnreadableSaveFileLoadsEmpty(string text)
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// A null text means no file is written at all.
		if (text != null)
			File.WriteAllText(Path.Combine(dir, "none.pds"), text);
		var store = new PGDataStore("none", dir);
		store.Load();
		Assert.True(store.dbLoaded);
		// A missing key gives back the default passed in, 7 here, both when there is no file and
		// when the file cannot be read as a store.
		Assert.Equal(7, store.GetInt("UserProgressPackID_EN", 7));
	}

	[Fact]
	public void LevelLineGivesCellsRowByRow()
	{
		var level = new PGLevel();
		// The empty entry adds no cell, and of "Oxx" only the O is kept, so four cells come out,
		// in the order of the entries.
		level.Generate("1:0=U;;0:1=Oxx;0:0=G;1:1=P;");
		Assert.Equal(4, level.cells.Count);
		Assert.Equal("UOGP", new string(level.cells.ConvertAll(c => c.letter).ToArray()));
		// "1:0" gives X = 1 and Y = 0.
		Assert.Equal(1, level.cells[0].pos.X);
		Assert.Equal(0, level.cells[0].pos.Y);
		Assert.Equal(1, level.cells[1].pos.Y);
	}
}
