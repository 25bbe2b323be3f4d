// Stand-in for the Android local-notification plug-in: records the scheduled notifications.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidLocalNotification
{
	public class Scheduled
	{
		public int id;
		public long delaySeconds;
		public string title, message;
	}

	// Pending notifications by id.
	public static readonly Dictionary<int, Scheduled> Pending = new Dictionary<int, Scheduled>();

	public static void SendNotification(int id, long delay, string title, string message, Color bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		// Only records and logs the request; unlike the plug-in, no Android notification is
		// posted.
		Pending[id] = new Scheduled { id = id, delaySeconds = delay, title = title, message = message };
		Debug.Log("AndroidLocalNotification.SendNotification " + id + " in " + delay + "s: " + message);
	}

	public static void CancelNotification(int id)
	{
		Pending.Remove(id);
	}
}
