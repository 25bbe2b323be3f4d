/*
 * Color helpers that copy a color with a new alpha, format RGB as a CSS hex code, and log a color
 * with a millisecond timestamp.
 */
using UnityEngine;
using System;

public static class PGColorExt
{
	public static Color PGColorNewAlpha(this Color c, float a)
	{
		return new Color(c.r, c.g, c.b, a);
	}

	public static string PGGetCSSCode(this Color c)
	{
		Color32 cor = (Color32)c;
		// Alpha is dropped; for example, Color(1, 0, 0) becomes Color32(255, 0, 0), which gives
		// "#FF0000".
		return string.Format("#{0}{1}{2}", cor.r.ToString("X2"), cor.g.ToString("X2"), cor.b.ToString("X2"));
	}

	public static void PGPrint(this Color c)
	{
		Debug.Log( string.Format("[{0:HH:mm:ss:fff}]: {1}", DateTime.Now, c));
	}
}
