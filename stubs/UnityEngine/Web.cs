// Stand-in for Unity's WWW, WWWForm and Texture2D: real HTTP through System.Net.Http, with the
// hosts listed in EngineHost.Hosts sent to their local base instead; textures keep PNG bytes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Yielded, it waits (as a nested IEnumerator) until the request is done.
	public class WWW : System.Collections.IEnumerator, IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		internal readonly Task task;
		byte[] body;
		string err;
		bool done;
		Texture2D tex;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		// No post data: GET; post data (even empty): POST.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Rewrite(url);
			task = Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
					if (postData != null) req.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage resp = await client.SendAsync(req))
					{
						body = await resp.Content.ReadAsByteArrayAsync();
						if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				catch (Exception e) { err = e.Message; }
			});
			Engine.web.Add(this);
		}

		static string Rewrite(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || !EngineHost.Hosts.TryGetValue(u.Host, out string baseUrl)) return url;
			return baseUrl.TrimEnd('/') + u.PathAndQuery;
		}

		internal void Complete() { done = true; }

		public string url { get; }
		public bool isDone => done;
		public float progress => done ? 1f : 0f;
		object System.Collections.IEnumerator.Current => null;
		bool System.Collections.IEnumerator.MoveNext() => !done;
		void System.Collections.IEnumerator.Reset() { }
		public string error => done ? err : null;
		public byte[] bytes => done ? body ?? new byte[0] : new byte[0];
		public string text => done && body != null ? Encoding.UTF8.GetString(body).TrimStart('\uFEFF') : "";
		// A body that is not a PNG gives an empty (0x0) texture.
		public Texture2D texture
		{
			get
			{
				if (!done) return null;
				if (tex == null) { tex = new Texture2D(0, 0, TextureFormat.RGB24, false); tex.LoadImage(bytes); }
				return tex;
			}
		}
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly StringBuilder sb = new StringBuilder();
		public void AddField(string fieldName, string value)
		{
			if (sb.Length > 0) sb.Append('&');
			sb.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data => Encoding.UTF8.GetBytes(sb.ToString());
	}

	public enum TextureFormat { RGB24, ETC2_RGBA8 }

	// Keeps PNG bytes; the size is read from the PNG header. A texture made by size encodes as a
	// one-colour PNG of that size (the services stand-in's Png writer).
	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			png = (byte[])data.Clone();
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}
		public byte[] EncodeToPNG() => png != null ? (byte[])png.Clone() : Services.Png.Solid(Math.Max(1, width), Math.Max(1, height), name);
		// Reads nothing; a rectangle outside the screen is reported, as the engine does.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			if (source.x < 0 || source.y < 0 || source.x + source.width > Screen.width || source.y + source.height > Screen.height)
				Debug.LogError("ReadPixels: reading pixels out of bounds of the screen");
		}
		public void Apply() { }

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
	}
}
