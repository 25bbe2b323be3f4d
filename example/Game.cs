// The start: does Unity's part for the game. It starts the services stand-in, points the code's hosts
// at it, loads the loader scene and plays the player's actions, one a line (see Do).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class Game : IDisposable
{
	public Services.ServicesServer Server;
	public bool Ended { get { return quit || EngineHost.QuitRequested; } }
	readonly StringBuilder output = new StringBuilder();
	bool quit;

	/// <summary>A fresh launch on the save folder: the stand-in users, the services, the loader scene.</summary>
	public static Game Start(string saveFolder)
	{
		Game g = new Game();
		EngineHost.Reset();
		Facebook.Unity.FB.Unload();
		EngineHost.Log = line => g.output.AppendLine(line);
		string save = Path.GetFullPath(saveFolder);
		EngineHost.PersistentDataPath = save;

		g.Server = new Services.ServicesServer();
		g.Server.Start();
		g.Server.AddUser("1001", "Alex", "Morgan");
		g.Server.AddUser("1002", "Bora", "Yilmaz", "1001");
		g.Server.AddUser("1003", "Cem", "Kaya", "1001");
		g.Server.AddUser("1004", "Dana", "Smith");
		g.Server.SetProgress("1002", "EN", 420, 2, 3);
		g.Server.SetProgress("1003", "EN", 150, 1, 4);
		g.Server.SetProgress("1004", "EN", 900, 3, 2);
		g.Server.SetProgress("1002", "TR", 80, 1, 3);
		foreach (string host in new[] { "server.example", "cloud.promo.example", "graph.facebook.com" })
			EngineHost.Hosts[host] = g.Server.BaseUrl;

		Scenes.Register();
		EngineHost.LoadScene("Loader");
		return g;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Stop();
	}

	/// <summary>Runs one action line and returns what it printed, log lines included.</summary>
	public string Do(string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string cmd = a.Length > 0 ? a[0] : "";
		switch (cmd)
		{
			case "":
				break;
			case "wait":
				float s;
				if (a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s))
					EngineHost.Run(s);
				else
					Print("error: wait <seconds>");
				break;
			case "send":
			case "tap":
				GameObject go = a.Length == (cmd == "send" ? 3 : 2) ? Find(a[1]) : null;
				if (go == null)
					Print(a.Length > 1 ? "error: no active object " + a[1] : "error: " + cmd + " <object>" + (cmd == "send" ? " <method>" : ""));
				else
					go.SendMessage(cmd == "send" ? a[2] : "OnTap");
				break;
			case "drag":
				Drag(a.Skip(1));
				break;
			case "key":
				if (a.Length == 2 && a[1] == "escape")
				{
					Input.SetKeyDown(KeyCode.Escape);
					EngineHost.Frame();
				}
				else
					Print("error: key escape");
				break;
			case "screen":
				Screen();
				break;
			case "quit":
				quit = true;
				break;
			default:
				Print("error: unknown action " + cmd);
				break;
		}
		return Flush();
	}

	/// <summary>What was printed since the last call (the loader's log before the first action).</summary>
	public string Flush()
	{
		string s = output.ToString();
		output.Clear();
		return s;
	}

	void Print(string s)
	{
		output.AppendLine(s);
	}

	// A finger drawn over the board: each cell is hovered as the touch plug-in would, then lifted.
	void Drag(IEnumerable<string> cells)
	{
		if (PGBoard.inst == null)
		{
			Print("error: no board");
			return;
		}
		foreach (string c in cells)
		{
			int i;
			if (!int.TryParse(c, out i) || i < 0 || i >= PGBoard.inst.Board.Count)
				Print("error: no cell " + c);
			else if (PGBoard.inst.Board[i].Letter != null)
				PGBoard.inst.Board[i].Letter.SendMessage("OnFingerHover");
		}
		Input.SetMouseButtonUp(0);
		EngineHost.Frame();
	}

	// Active objects, parents before children, in scene order.
	static IEnumerable<GameObject> Active()
	{
		Stack<Transform> todo = new Stack<Transform>();
		foreach (GameObject g in EngineHost.AllObjects().Where(g => g.transform.parent == null).Reverse())
			todo.Push(g.transform);
		while (todo.Count > 0)
		{
			Transform t = todo.Pop();
			if (!t.gameObject.activeSelf)
				continue;
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--)
				todo.Push(t.GetChild(i));
		}
	}

	static string Key(string name)
	{
		return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;
	}

	/// <summary>An active object by name ("(Clone)" may be left out); "name#2" is the third of that name.</summary>
	public static GameObject Find(string spec)
	{
		int n = 0, hash = spec.LastIndexOf('#');
		if (hash > 0 && int.TryParse(spec.Substring(hash + 1), out n))
			spec = spec.Substring(0, hash);
		return Active().Where(g => Key(g.name) == Key(spec)).Skip(n).FirstOrDefault();
	}

	// Open windows, every readable text (path: text; "#i" where names repeat), the board and words.
	void Screen()
	{
		Print("windows: " + string.Join(" ", Scenes.Windows.Where(w => w.Value && w.Value.activeInHierarchy).Select(w => w.Key)));
		List<GameObject> all = Active().ToList();
		Dictionary<string, int> count = all.GroupBy(g => Key(g.name)).ToDictionary(k => k.Key, k => k.Count()), seen = new Dictionary<string, int>();
		Transform board = PGVars.inst != null ? PGVars.inst.BoardContainer : null;
		foreach (GameObject g in all)
		{
			string k = Key(g.name);
			int i = seen.TryGetValue(k, out i) ? i + 1 : 0;
			seen[k] = i;
			TextMeshPro tm = g.GetComponent<TextMeshPro>();
			TextMesh mesh = g.GetComponent<TextMesh>();
			string text = tm != null && tm.color.a > 0 ? tm.text : mesh != null ? mesh.text : null;
			text = Regex.Replace(text ?? "", "<[^>]*>", "").Trim();
			if (text.Length == 0 || (board != null && g.transform.IsChildOf(board)) || (PGSolverManager.inst != null && g.transform.IsChildOf(PGSolverManager.inst.transform)))
				continue;
			string path = g.name + (count[k] > 1 ? "#" + i : "");
			for (Transform p = g.transform.parent; p != null; p = p.parent)
				path = p.name + "/" + path;
			Print(path + ": " + text);
		}
		PGDailyLetterB[] answer = PGBoard.inst != null ? PGBoard.inst.DailySuggestList : null;
		if (answer != null && PGVars.inst.trDailyContainer.gameObject.activeInHierarchy)
			Print("answer: " + new string(answer.Select(l => l ? l.Letter : '_').ToArray()));
		if (board == null || !board.gameObject.activeInHierarchy || PGBoard.inst.Board.Count == 0)
			return;
		Print("board:");
		int size = (int)PGBoard.inst.BoardSize;
		for (int r = 0; r < PGBoard.inst.Board.Count / size; r++)
			Print("  " + string.Join(" ", PGBoard.inst.Board.Skip(r * size).Take(size).Select(c => c.Letter != null ? c.Letter.cube.letter : '.')));
		PGSolverManager s = PGSolverManager.inst;
		Print("words: " + string.Join(" ", s.words.Select((w, wi) => new string(w.Select((ch, li) => s.isLetterOpened(wi, li) ? ch : '•').ToArray()))));
	}
}
