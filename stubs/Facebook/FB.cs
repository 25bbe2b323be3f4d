// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in gives the local test user of the
// Graph API stand-in (POST /stub/login); FB.API sends its query there over HTTP (UnityEngine.WWW,
// whose host mapping points graph.facebook.com at the local server). Every callback is delivered
// on a later frame of the engine loop (UnityEngine.EngineHost.OnFrame). The login is kept on the
// device as the SDK keeps it: the token and user id in persistentDataPath/FacebookLogin.txt, stored
// at login, brought back by Init, forgotten by LogOut. Host API: FB.Unload() clears what a run of
// the app holds in memory (for a new launch in the same process).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppInviteResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}

	public static class FB
	{
		const string GraphUrl = "https://graph.facebook.com";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static string LoginFile => Path.Combine(Application.persistentDataPath, "FacebookLogin.txt");

		public static void Unload()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
		}

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			string[] kept = File.Exists(LoginFile) ? File.ReadAllLines(LoginFile) : new string[0];
			if (kept.Length == 2)
				AccessToken.CurrentAccessToken = new AccessToken { TokenString = kept[0], UserId = kept[1] };
			Later(() => true, () => { if (onInitComplete != null) onInitComplete(); });
		}

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var form = new WWWForm();
			form.AddField("permissions", string.Join(",", permissions));
			Send(GraphUrl + "/stub/login", form, r =>
			{
				object token, user;
				if (r.Error == null && r.ResultDictionary != null && r.ResultDictionary.TryGetValue("access_token", out token) && r.ResultDictionary.TryGetValue("user_id", out user))
				{
					AccessToken.CurrentAccessToken = new AccessToken { TokenString = token.ToString(), UserId = user.ToString() };
					File.WriteAllLines(LoginFile, new[] { token.ToString(), user.ToString() });
				}
				else if (r.Error == null)
					r.Error = "login failed";
				if (callback != null) callback(r);
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			File.Delete(LoginFile);
		}

		// Sends the query with the access token as access_token; formData makes it a POST form.
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string url = GraphUrl + (query.StartsWith("/") ? "" : "/") + query;
			if (IsLoggedIn)
				url += (url.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(AccessToken.CurrentAccessToken.TokenString);
			WWWForm form = null;
			if (method == HttpMethod.POST)
			{
				form = new WWWForm();
				if (formData != null)
					foreach (var kv in formData) form.AddField(kv.Key, kv.Value);
			}
			Send(url, form, r => { if (callback != null) callback(r); });
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Dialog("AppRequest: " + title + ": " + message, r => { if (callback != null) callback(r); });
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Dialog("AppInvite: " + appLinkUrl, r => { if (callback != null) callback(r); });
			}
		}

		// Dialogs (app requests, app invites) are logged and answered as cancelled.
		static void Dialog(string what, Action<Result> done)
		{
			Debug.Log("FB dialog " + what);
			Later(() => true, () => done(new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" }));
		}

		static void Send(string url, WWWForm form, Action<Result> done)
		{
			WWW www = form == null ? new WWW(url) : new WWW(url, form);
			Later(() => www.isDone, () =>
			{
				var r = new Result { RawResult = www.text, Error = string.IsNullOrEmpty(www.error) ? null : www.error };
				r.ResultDictionary = MiniJSON.Json.Deserialize(r.RawResult) as IDictionary<string, object>;
				done(r);
			});
		}

		// Callbacks run on the first frame after queuing at which ready() is true.
		class Step { public int frame; public Func<bool> ready; public Action run; }
		static readonly List<Step> pending = new List<Step>();

		static void Later(Func<bool> ready, Action run)
		{
			if (pending.Count == 0) EngineHost.OnFrame += OnFrame;
			pending.Add(new Step { frame = Time.frameCount, ready = ready, run = run });
		}

		static void OnFrame()
		{
			foreach (Step s in pending.ToArray())
			{
				if (s.frame == Time.frameCount || !s.ready()) continue;
				pending.Remove(s);
				if (pending.Count == 0) EngineHost.OnFrame -= OnFrame;
				try { s.run(); }
				catch (Exception e) { Debug.LogException(e); } // as Unity logs a callback's exception
			}
		}
	}
}
