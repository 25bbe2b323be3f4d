/*
 * Converts between DateTime and whole seconds since the Unix epoch, and tests whether a moment
 * lies more than a given number of hours before local now.
 */
using System;

public static class PGDateTimeExt
{
	public static int ToUnixTimestamp(this DateTime date)
	{		
		// The epoch is built without a DateTimeKind, and the subtraction ignores Kind, so local
		// and UTC inputs are both treated as if in the epoch's zone.
		DateTime sTime = new DateTime(1970, 1, 1, 0, 0, 0);
		TimeSpan ts = date - sTime;
		// The fraction is truncated; for example, 90.7 seconds past the epoch returns 90.
		int seconds = (int)ts.TotalSeconds;
		_D.Log("Date: " + date.ToString() + " return:" + seconds.ToString());
		return seconds;
	}	

	public static DateTime GetDateTimeFromUnixTime(ulong unixTime){
		return GetDateTimeFromUnixTime((long)unixTime);
	}

	public static DateTime GetDateTimeFromUnixTime(long unixTime){
		return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(unixTime);
	}

	public static bool isExpired(this DateTime date, int hour){
		TimeSpan elapsed = DateTime.Now.Subtract (date);
		// The comparison is strict; for example, a date 3 hours ago with hour = 2 gives true, and
		// one exactly 2 hours ago gives false.
		return elapsed.TotalHours > hour;
	}
}
