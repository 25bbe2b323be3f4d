/*
 * String helpers that log a string with a millisecond timestamp, repeat it a given number of
 * times, and strip diacritics from letters.
 */
using UnityEngine;
using System;

public static class PGStringExt
{
	public static void PGPrint(this string s){
		Debug.Log( string.Format("[{0:HH:mm:ss:fff}]: {1}", DateTime.Now, s));
	}

	public static string PGRepeat(this string s, int r){
		string ret = string.Empty;
		// A zero or negative r returns an empty result; for example, "ab" with r = 3 gives
		// "ababab".
		for(int i=0; i<r; i++) ret += s;
		return ret;
	}

	/// <summary>
	/// Accented letters become their plain Latin letter (e.g. "Şükrü" gives "Sukru").
	/// </summary>
	public static string ReplaceNonLatinChars(this string s){
		// Dotless ı has no decomposed form, so it is mapped to i first. FormD then splits letters
		// such as é into e plus a combining mark, the loop drops those NonSpacingMark characters,
		// and FormC recomposes what is left.
		string d = s.Replace('ı', 'i').Normalize(System.Text.NormalizationForm.FormD);
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach(char c in d)
			if(System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark) sb.Append(c);
		return sb.ToString().Normalize(System.Text.NormalizationForm.FormC);
	}
}
