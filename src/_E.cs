/*
 * Logging with class and method names prints only the message to Unity's console.
 */
using UnityEngine;

public static class _E
{
	public static void Log (string msg, bool autoClear = false)
	{
	}

	public static void Log (string classname, string methodName, object msg, bool autoClear = false)
	{
		Debug.Log(msg);
	}
}
