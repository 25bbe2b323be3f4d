// Stand-in for the MiniJSON plug-in (MiniJSON.Json), with System.Text.Json underneath:
// objects are Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Returns null for null or invalid text.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(Read(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? n : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		static readonly JsonWriterOptions Options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static string Serialize(object obj)
		{
			using (var ms = new MemoryStream())
			{
				using (var w = new Utf8JsonWriter(ms, Options)) Write(w, obj);
				return System.Text.Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			switch (v)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary d:
					w.WriteStartObject();
					foreach (DictionaryEntry en in d) { w.WritePropertyName(en.Key.ToString()); Write(w, en.Value); }
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object i in list) Write(w, i);
					w.WriteEndArray();
					break;
				case char c: w.WriteStringValue(c.ToString()); break;
				// A NaN or infinite float or double makes Utf8JsonWriter throw, where MiniJSON
				// writes it out as text.
				case float f: w.WriteNumberValue(f); break;
				case double db: w.WriteNumberValue(db); break;
				case decimal m: w.WriteNumberValue(m); break;
				case ulong ul: w.WriteNumberValue(ul); break;
				case int _: case uint _: case long _: case short _: case ushort _: case byte _: case sbyte _:
					w.WriteNumberValue(System.Convert.ToInt64(v)); break;
				default: w.WriteStringValue(v.ToString()); break;
			}
		}
	}
}
