using UnityEngine;
using System;

public static class PGStringExt
{
	public static void PGPrint(this string s){
		Debug.Log( string.Format("[{0:HH:mm:ss:fff}]: {1}", DateTime.Now, s));
	}

	/// <summary>
	/// r of 0 or less returns an empty string, e.g. "ab" with 3 gives "ababab".
	/// </summary>
	public static string PGRepeat(this string s, int r){
		string ret = string.Empty;
		for(int i=0; i<r; i++) ret += s;
		return ret;
	}
}
