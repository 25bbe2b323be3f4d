// Stand-in for the studio's platform-services plug-in (ads, store, leaderboards, achievements,
// sharing, rating): records and logs every request. A rewarded video is ready unless VideoReady is
// set off, and plays to its end on the next frame; nothing is ever paid.
using System;
using System.Collections.Generic;

public class PolyPlatform
{
	static PolyPlatform _inst;
	public static PolyPlatform inst { get { return _inst ?? (_inst = new PolyPlatform()); } }

	// Every request, in order, e.g. "ReportScoreWithID(board, 120)".
	public readonly List<string> Calls = new List<string>();

	public string FBShare_SmartURL = "https://wordgame.example";

	// A rewarded video finished (watched, coins).
	public event Action<bool, int> OnV4VC_Completed;

	// Whether the ad network has a rewarded video to show (off: the game's no-ads answer).
	public bool VideoReady = true;
	const int VideoCoins = 10;

	void Record(string call)
	{
		Calls.Add(call);
		UnityEngine.Debug.Log("PolyPlatform." + call);
	}

	public bool isV4VCAvailable() { Record("isV4VCAvailable()"); return VideoReady; }

	public void Show_V4VC_AD()
	{
		Record("Show_V4VC_AD()");
		Action completed = null;
		completed = () =>
		{
			UnityEngine.EngineHost.OnFrame -= completed;
			UnityEngine.Debug.Log("PolyPlatform: the rewarded video played to its end");
			if (OnV4VC_Completed != null) OnV4VC_Completed(true, VideoCoins);
		};
		UnityEngine.EngineHost.OnFrame += completed;
	}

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
