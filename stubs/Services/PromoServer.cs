// Stand-in for the studio's promo server (https://cloud.promo.example): BriroTec's app list and app
// images; PolyAnalytics' posts (/pga/r, /pga/e, /pga/s) are answered in ServicesServer and kept in
// its request log.
using System.Collections.Generic;
using System.Linq;

namespace Services
{
	public partial class ServicesServer
	{
		readonly List<Dictionary<string, string>> apps = new List<Dictionary<string, string>>
		{
			App(1, "Letter Garden", "com.example.lettergarden", true, false),
			App(2, "Number Towers", "com.example.numbertowers", false, false),
			App(3, "Color Notes", "com.example.colornotes", false, true),
		};

		// Android ids 801-803, iOS ids 901-903; the featured app also has a splash image.
		static Dictionary<string, string> App(int n, string name, string bundle, bool featured, bool isApp)
		{
			return new Dictionary<string, string>
			{
				{ "PolyID_iOS", (900 + n).ToString() }, { "PolyID_Android", (800 + n).ToString() },
				{ "iOS", "1" }, { "Android", "1" }, { "Amazon", "0" }, { "AppName", name }, { "Enabled", "1" },
				{ "Featured", featured ? "1" : "0" }, { "New", featured ? "1" : "0" },
				{ "IconURL", "icon_" + (800 + n) }, { "Splash", featured ? "splash_" + (800 + n) : "" },
				{ "iOSAppID", (100000000 + n).ToString() }, { "AndroidBundID", bundle },
				{ "OrderID", n.ToString() }, { "isApp", isApp ? "1" : "0" },
			};
		}

		/// <summary>The app list this server answers with (a test may leave a field out of an entry).</summary>
		public List<Dictionary<string, string>> Apps { get { return apps; } }

		Answer AppList()
		{
			return Json(apps);
		}

		Answer AppImage(string file)
		{
			string key = file.EndsWith(".png") ? file.Substring(0, file.Length - 4) : file;
			if (apps.Any(a => a["IconURL"] == key))
				return new Answer { Type = "image/png", Bytes = Png.Solid(64, 64, key) };
			if (apps.Any(a => a["Splash"] == key))
				return new Answer { Type = "image/png", Bytes = Png.Solid(128, 64, key) };
			return Json(new { error = new { code = 404, message = "no image " + key } }, 404);
		}
	}
}
