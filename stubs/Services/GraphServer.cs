// Stand-in for the Facebook Graph API (graph.facebook.com, with or without a /vX.Y prefix): device
// login and its status, /me, /me/friends, /me/scores (a posted score is kept per user),
// /{id}/picture, and /stub/login for the Facebook SDK stand-in. An access_token (query, form or
// Bearer header) names the user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Services
{
	public partial class ServicesServer
	{
		class ServicesUser
		{
			public string Id, First, Last;
			public long? Score;
			public HashSet<string> Friends = new HashSet<string>();
			public string ShortName { get { return First + " " + (Last.Length > 0 ? Last.Substring(0, 1) : "") + "."; } }
			public object Json() { return new { id = Id, name = First + " " + Last, first_name = First, last_name = Last }; }
		}

		// The first user added is the one who logs in (device login, /stub/login).
		readonly List<ServicesUser> users = new List<ServicesUser>();
		readonly Dictionary<string, int> devicePolls = new Dictionary<string, int>();

		/// <summary>Adds a Graph user; friendship goes both ways, friends may be added later.</summary>
		public void AddUser(string id, string firstName, string lastName, params string[] friendIds)
		{
			lock (gate)
			{
				var u = new ServicesUser { Id = id, First = firstName, Last = lastName };
				users.Add(u);
				foreach (string f in friendIds)
				{
					u.Friends.Add(f);
					UserOf(f)?.Friends.Add(id);
				}
				foreach (var o in users.Where(o => o.Friends.Contains(id)))
					u.Friends.Add(o.Id);
			}
		}

		/// <summary>The score the user last posted to /me/scores, null when none.</summary>
		public long? GraphScoreOf(string id)
		{
			lock (gate)
				return UserOf(id)?.Score;
		}

		public string TokenOf(string id)
		{
			return "token-" + id;
		}

		ServicesUser UserOf(string id)
		{
			return users.Find(u => u.Id == id);
		}

		static Answer GraphError(int code, string message)
		{
			return Json(new { error = new { message, type = "OAuthException", code, fbtrace_id = "stub" } }, 400);
		}

		Answer StubLogin()
		{
			if (users.Count == 0)
				return GraphError(190, "No user");
			return Json(new { access_token = TokenOf(users[0].Id), user_id = users[0].Id });
		}

		Answer Graph(string path, Dictionary<string, string> f)
		{
			if (path == "/device/login")
			{
				string code = "device" + (devicePolls.Count + 1);
				devicePolls[code] = 0;
				return Json(new { code, user_code = code.ToUpperInvariant(), verification_uri = "https://www.facebook.com/device", expires_in = 420, interval = 5 });
			}
			if (path == "/device/login_status")
			{
				// Pending on the first poll, then the first user's token.
				if (!devicePolls.TryGetValue(f["code"], out int polls))
					return GraphError(100, "Invalid code");
				devicePolls[f["code"]] = polls + 1;
				if (polls == 0 || users.Count == 0)
					return GraphError(31, "authorization pending");
				return Json(new { access_token = TokenOf(users[0].Id), expires_in = 5184000 });
			}
			f.TryGetValue("access_token", out string token);
			var me = users.Find(u => TokenOf(u.Id) == token);
			string[] parts = path.Trim('/').Split('/');
			if (parts.Length == 2 && parts[1] == "picture")
			{
				string id = parts[0] == "me" && me != null ? me.Id : parts[0];
				int w = f.TryGetValue("width", out string ws) ? Math.Clamp(int.Parse(ws), 1, 512) : 50;
				int h = f.TryGetValue("height", out string hs) ? Math.Clamp(int.Parse(hs), 1, 512) : w;
				return new Answer { Type = "image/png", Bytes = Png.Solid(w, h, id) };
			}
			if (me == null)
				return GraphError(190, "Invalid OAuth access token.");
			var friends = me.Friends.Select(UserOf).Where(u => u != null);
			switch (path)
			{
				case "/me":
					return Json(me.Json());
				case "/me/friends":
					return Json(new { data = friends.Select(u => u.Json()) });
				case "/me/scores": // the game only posts its score
					if (!f.TryGetValue("score", out string score) || !long.TryParse(score, out long value))
						return GraphError(100, "(#100) Param score must be an integer");
					me.Score = value;
					return Json(new { success = true });
			}
			return GraphError(100, "Unknown path " + path);
		}
	}
}
