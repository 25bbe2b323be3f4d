/*
 * Adds float extension methods for squaring, negating, adding, inclusive and exclusive range
 * tests, list membership and timestamped logging to the Unity console.
 */
using System;
using UnityEngine;
using PGExtension;

public static class PGFloatExt
{
    public static float PGPower(this float i)
    {
        return i * i;
    }

    public static float PGReverse(this float i)
    {
        return i * -1;
    }

    public static float PGAdd(this float i, float x)
    {
        return i + x;
    }

    public static bool PGBetween(this float i, float min, float max)
    {
        return i >= min && i <= max;
    }

    public static bool PGBetweenExclude(this float i, float min, float max)
    {
        return i > min && i < max;
    }

    public static bool PGIn(this float i, params float[] list)
    {
        // Uses exact equality, so a value off by rounding doesn't match, NaN never matches, and an
        // empty list gives false.
        foreach (float f in list)
        {
            if (f == i)
            {
                return true;
            }
        }

        return false;
    }


    public static void PGPrint(this float f)
    {
        Debug.Log(string.Format("[{0:HH:mm:ss:fff}]: {1}", DateTime.Now, f));
    }
}
