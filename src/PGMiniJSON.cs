namespace PGMiniJSON
{
	/// <summary>
	/// The game's JSON entry point, handing on to MiniJSON.
	/// </summary>
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}

		public static object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}
}
