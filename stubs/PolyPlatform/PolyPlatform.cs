// Stand-in for the studio's platform-services plug-in (ads, store, leaderboards, achievements,
// sharing, rating): records and logs every request. No ad is ever available; nothing is ever paid.
using System;
using System.Collections.Generic;

public class PolyPlatform
{
	static PolyPlatform _inst;
	public static PolyPlatform inst { get { return _inst ?? (_inst = new PolyPlatform()); } }

	// Every request, in order, e.g. "ReportScoreWithID(board, 120)".
	public readonly List<string> Calls = new List<string>();

	public string FBShare_SmartURL = "https://wordgame.example";

	// A rewarded video finished (watched, coins); never raised, as no ad is available.
	public event Action<bool, int> OnV4VC_Completed;

	void Record(string call)
	{
		Calls.Add(call);
		UnityEngine.Debug.Log("PolyPlatform." + call);
	}

	public bool isV4VCAvailable() { Record("isV4VCAvailable()"); return false; }
	public void Show_V4VC_AD() { Record("Show_V4VC_AD()"); }
	public void FullScreenAdController(int pack, int level) { Record("FullScreenAdController(" + pack + ", " + level + ")"); }
	public void RemoveAdMobBanner() { Record("RemoveAdMobBanner()"); }
	public void ReportScoreWithID(string leaderboardId, long score) { Record("ReportScoreWithID(" + leaderboardId + ", " + score + ")"); }
	public void UnlockAchievement(string achievementId) { Record("UnlockAchievement(" + achievementId + ")"); }
	public void OpenStoreForRating() { Record("OpenStoreForRating()"); }
	public void OpenBelnotorFacebook() { Record("OpenBelnotorFacebook()"); }
	public void SocialShareImage(string text, string imagePath) { Record("SocialShareImage(" + text + ", " + imagePath + ")"); }

	// The share sheet reports it was posted: onShared runs at once.
	public void SocialAppShare(Action onShared)
	{
		Record("SocialAppShare()");
		if (onShared != null) onShared();
	}
}
