// Stand-in for the game's web services: one local HTTP server (HttpListener on 127.0.0.1, a free port)
// that serves, by path, the game server (PWS), the promo server (BriroTec, PolyAnalytics) and the
// Graph API, for a few seeded users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Services
{
	/// <summary>One logged request: Fields holds the query and form fields, a packed "d" unpacked.</summary>
	public class ServicesRequest
	{
		public string Path;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
	}

	public partial class ServicesServer
	{
		class Answer
		{
			public int Status = 200;
			public string Type = "application/json";
			public byte[] Bytes;
		}

		readonly object gate = new object();
		readonly List<ServicesRequest> log = new List<ServicesRequest>();
		HttpListener listener;
		TimeSpan timeOffset;

		public string BaseUrl { get; private set; }
		/// <summary>Added to DateTime.UtcNow for the game server's time.</summary>
		public TimeSpan TimeOffset { get { lock (gate) return timeOffset; } set { lock (gate) timeOffset = value; } }
		public List<ServicesRequest> Requests { get { lock (gate) return new List<ServicesRequest>(log); } }

		public void Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			listener.BeginGetContext(OnContext, listener);
		}

		public void Stop()
		{
			listener.Close();
		}

		// Runs on the thread pool: takes the next request and handles this one.
		void OnContext(IAsyncResult ar)
		{
			var l = (HttpListener)ar.AsyncState;
			HttpListenerContext ctx;
			try
			{
				ctx = l.EndGetContext(ar);
				l.BeginGetContext(OnContext, l);
			}
			catch (Exception)
			{
				return; // stopped
			}
			Handle(ctx);
		}

		void Handle(HttpListenerContext ctx)
		{
			var r = new ServicesRequest { Path = ctx.Request.Url.AbsolutePath };
			Answer a;
			try
			{
				string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				ReadForm(ctx.Request.Url.Query.TrimStart('?'), r.Fields);
				var form = new Dictionary<string, string>();
				ReadForm(body, form);
				string d;
				if (form.TryGetValue("d", out d))
				{
					// Packed: base64 of JSON; PolyAnalytics also rot13s the base64.
					string b64 = d.Replace(' ', '+');
					if (IsAnalytics(r.Path))
						b64 = Rot13(b64);
					string json = Encoding.UTF8.GetString(Convert.FromBase64String(b64));
					using (var doc = JsonDocument.Parse(json))
						foreach (var p in doc.RootElement.EnumerateObject())
							r.Fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				}
				else
				{
					foreach (var kv in form)
						r.Fields[kv.Key] = kv.Value;
				}
				string auth = ctx.Request.Headers["Authorization"];
				if (auth != null && auth.StartsWith("Bearer "))
					r.Fields["access_token"] = auth.Substring(7);
				lock (gate)
				{
					log.Add(r);
					a = Route(r);
				}
			}
			catch (Exception e)
			{
				a = Json(new { error = new { code = 500, message = e.Message } }, 500);
			}
			ctx.Response.StatusCode = a.Status;
			ctx.Response.ContentType = a.Type;
			ctx.Response.ContentLength64 = a.Bytes.Length;
			ctx.Response.OutputStream.Write(a.Bytes, 0, a.Bytes.Length);
			ctx.Response.Close();
		}

		Answer Route(ServicesRequest r)
		{
			string p = r.Path;
			if (IsAnalytics(p))
				return Json(new { success = new { response = "ok" } });
			if (p.StartsWith("/pga/"))
				return Game(p.Substring(5), r.Fields);
			if (p == "/brirotec")
				return AppList();
			if (p.StartsWith("/imgs/"))
				return AppImage(p.Substring(6));
			if (p == "/stub/login")
				return StubLogin();
			return Graph(Regex.Replace(p, @"^/v\d+\.\d+", ""), r.Fields);
		}

		static bool IsAnalytics(string path)
		{
			return path == "/pga/r" || path == "/pga/e" || path == "/pga/s";
		}

		static Answer Json(object o, int status = 200)
		{
			return new Answer { Status = status, Bytes = JsonSerializer.SerializeToUtf8Bytes(o) };
		}

		static void ReadForm(string s, Dictionary<string, string> into)
		{
			foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
				into[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
			}
		}

		static string Rot13(string s)
		{
			var sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				char b = char.IsAsciiLetterUpper(c) ? 'A' : char.IsAsciiLetterLower(c) ? 'a' : '\0';
				sb.Append(b == '\0' ? c : (char)(b + (c - b + 13) % 26));
			}
			return sb.ToString();
		}
	}
}
