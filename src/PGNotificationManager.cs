/*
 * Keeps a single daily reminder scheduled under Android notification id 1. On Start it fetches the
 * localized message, cancels any pending reminder and schedules a new one, unless local
 * notifications are turned off in settings.
 */
using UnityEngine;
using System;

public class PGNotificationManager : MonoBehaviour {
	public static PGNotificationManager inst = null;
	private string Message;

	void Awake(){
		inst = this;
	}

	void OnDestroy(){
		inst = null;
	}

	void Start () {
		Message = PGLocalization.inst.GetString("DAILYNOTMSG");
		CancelAllLocalNotifications();
		ScheduleLocalNotification();
	
	}
	
	public void CancelAllLocalNotifications(){
		// Runs before the settings check in ScheduleLocalNotification, so turning notifications
		// off also clears a reminder that was already pending.
		AndroidLocalNotification.CancelNotification(1);
	}

	public void ScheduleLocalNotification(){
		if(!PGSettings.inst.LocalNotifications){
			return;
		}
		var fireDate = DateTime.Now.AddDays(3);
		// Fires three days from now at 19:30 local time; called at 10:00 this gives 3×86400 +
		// 34200 = 293400 seconds.
		fireDate = new DateTime(fireDate.Year, fireDate.Month, fireDate.Day, 19, 30, 0);
		
		Debug.Log("Notification fire date is" + fireDate.ToString());
		
		var secs = (long)(fireDate - DateTime.Now).TotalSeconds;
		Debug.Log("android notification seconds in " + secs);
		
		AndroidLocalNotification.SendNotification(1, secs, "WordPuzzle", Message, Color.white, true, true, true, string.Empty);
	}
}
