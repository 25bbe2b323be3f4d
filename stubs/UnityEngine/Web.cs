// Stand-in for Unity's WWW, WWWForm and Texture2D: real HTTP through System.Net.Http, with the
// hosts listed in EngineHost.Hosts sent to their local base instead; textures keep PNG bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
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
		// A body that is not an image gives Unity's 8x8 placeholder.
		public Texture2D texture
		{
			get
			{
				if (!done) return null;
				if (tex == null) { tex = new Texture2D(8, 8); tex.LoadImage(bytes); }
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

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, ETC2_RGBA8 = 47 }

	// Keeps PNG bytes; the size is read from the PNG header. A texture made by size encodes as a blank PNG.
	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			png = (byte[])data.Clone();
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}
		public byte[] EncodeToPNG() => png != null ? (byte[])png.Clone() : BlankPng(width, height);
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		static byte[] BlankPng(int w, int h)
		{
			w = Math.Max(1, w); h = Math.Max(1, h);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int i = 1; i < row.Length; i++) row[i] = 0xFF;
				for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h);
			ihdr[8] = 8; ihdr[9] = 2; // 8 bits, RGB
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", raw.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] head = new byte[8];
			Put(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			o.Write(head, 0, 8);
			o.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			Put(c, 0, (int)~crc);
			o.Write(c, 0, 4);
		}
	}
}
