// Stand-in for the OneSignal push-notification plug-in: logs the tags it is sent.
public static class OneSignal
{
	public static void SendTag(string key, string value)
	{
		UnityEngine.Debug.Log("OneSignal.SendTag " + key + "=" + value);
	}
}
