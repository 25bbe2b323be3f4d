// Stand-in for the game's own web server (PWS, https://server.example/pga/*): players' progress,
// coins, gift time, per-level solved counts, friends' and global scores, server time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Services
{
	public class ServicesProgress
	{
		public long Score;
		public int PackID, LevelID;
	}

	public class ServicesPlayer
	{
		public string FBID, Name;
		public long? Coin, GiftTime;
		/// <summary>Keyed "EN" and "TR".</summary>
		public Dictionary<string, ServicesProgress> Progress = new Dictionary<string, ServicesProgress>
		{
			{ "EN", new ServicesProgress() }, { "TR", new ServicesProgress() }
		};

		public ServicesPlayer Copy()
		{
			var c = (ServicesPlayer)MemberwiseClone();
			c.Progress = Progress.ToDictionary(kv => kv.Key, kv => new ServicesProgress { Score = kv.Value.Score, PackID = kv.Value.PackID, LevelID = kv.Value.LevelID });
			return c;
		}
	}

	public partial class ServicesServer
	{
		readonly Dictionary<string, ServicesPlayer> players = new Dictionary<string, ServicesPlayer>();
		readonly Dictionary<(string, int, int), long> solved = new Dictionary<(string, int, int), long>();

		/// <summary>Seeds a player's progress in one language ("EN" or "TR"), as if they had sent it.</summary>
		public void SetProgress(string fbid, string lang, long score, int packID, int levelID)
		{
			lock (gate)
			{
				var p = PlayerOf(fbid).Progress[lang];
				p.Score = score;
				p.PackID = packID;
				p.LevelID = levelID;
			}
		}

		/// <summary>A copy of what the server keeps for the player, or null.</summary>
		public ServicesPlayer GetPlayer(string fbid)
		{
			lock (gate)
				return players.TryGetValue(fbid, out var p) ? p.Copy() : null;
		}

		public long SolvedCount(string lang, int category, int level)
		{
			lock (gate)
				return solved.GetValueOrDefault((lang, category, level));
		}

		ServicesPlayer PlayerOf(string fbid)
		{
			if (!players.TryGetValue(fbid, out var p))
			{
				var u = UserOf(fbid);
				players[fbid] = p = new ServicesPlayer { FBID = fbid, Name = u == null ? "" : u.ShortName };
			}
			return p;
		}

		static Answer Ok(object data)
		{
			return Json(new { success = new { data = Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(data)) } });
		}

		Answer Game(string call, Dictionary<string, string> f)
		{
			ServicesPlayer p;
			switch (call)
			{
				case "wpst":
					return Ok(new { Time = (long)(DateTime.UtcNow + timeOffset - DateTime.UnixEpoch).TotalSeconds });
				case "wps":
					var key = (f["LangID"], int.Parse(f["CateID"]), int.Parse(f["LevelID"]));
					solved[key] = solved.GetValueOrDefault(key) + 1;
					return Ok(new { });
				case "wpsc":
					return Ok(new { Data = solved.Select(kv => new { LangID = kv.Key.Item1, Category = kv.Key.Item2, Level = kv.Key.Item3, Count = kv.Value }) });
				case "wpcl":
					// A known player keeps the further progress and the higher score of the two.
					bool known = players.TryGetValue(f["FBID"], out p);
					p = PlayerOf(f["FBID"]);
					p.Name = f["FBName"];
					TakeProgress(p, f, known);
					var row = Row(p);
					if (p.Coin.HasValue)
						row["Coin"] = p.Coin.Value;
					if (p.GiftTime.HasValue)
						row["GiftTime"] = p.GiftTime.Value;
					return Ok(row);
				case "wpsu":
					p = PlayerOf(f["FBID"]);
					p.Name = f["FBName"];
					TakeProgress(p, f, false);
					return Ok(new { });
				case "wpca":
					PlayerOf(f["FBID"]).Coin = long.Parse(f["Coin"]);
					return Ok(new { });
				case "wpgt":
					PlayerOf(f["FBID"]).GiftTime = long.Parse(f["GiftTime"]);
					return Ok(new { });
				case "wpgs":
					// Friends: "12;34;" plus the player; Lang 2 is Turkish, else English. Best first.
					string lang = f["Lang"] == "2" ? "TR" : "EN";
					var ids = new HashSet<string>(f["Friends"].Split(';', StringSplitOptions.RemoveEmptyEntries)) { f["FBID"] };
					Func<IEnumerable<ServicesPlayer>, object> rank = ps => ps.OrderByDescending(x => x.Progress[lang].Score).Take(50).Select(Row).ToList();
					return Ok(new { Friends = rank(players.Values.Where(x => ids.Contains(x.FBID))), Global = rank(players.Values) });
			}
			return Json(new { error = new { code = 404, message = "unknown call " + call } });
		}

		static void TakeProgress(ServicesPlayer p, Dictionary<string, string> f, bool keepBest)
		{
			foreach (var kv in p.Progress)
			{
				var o = kv.Value;
				long score = long.Parse(f["Score_" + kv.Key]);
				int pack = int.Parse(f["PackID_" + kv.Key]), level = int.Parse(f["LevelID_" + kv.Key]);
				if (!keepBest || pack > o.PackID || pack == o.PackID && level > o.LevelID)
				{
					o.PackID = pack;
					o.LevelID = level;
				}
				o.Score = keepBest ? Math.Max(o.Score, score) : score;
			}
		}

		static Dictionary<string, object> Row(ServicesPlayer p)
		{
			var r = new Dictionary<string, object> { { "FBID", p.FBID }, { "Name", p.Name } };
			foreach (var kv in p.Progress)
			{
				r["Score_" + kv.Key] = kv.Value.Score;
				r["PackID_" + kv.Key] = kv.Value.PackID;
				r["LevelID_" + kv.Key] = kv.Value.LevelID;
			}
			return r;
		}
	}
}
