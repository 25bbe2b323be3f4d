using System;
using UnityEngine;
using PGExtension;

public static class PGIntExt
{
    public static int PGPower(this int i)
    {
        return i * i;
    }

    public static int PGReverse(this int i)
    {
        return i * -1;
    }

    public static int PGAdd(this int i, int x)
    {
        return i + x;
    }

    public static bool PGBetween(this int i, int min, int max)
    {
        return i >= min && i <= max;
    }

    public static bool PGBetweenExclude(this int i, int min, int max)
    {
        return i > min && i < max;
    }

    public static bool PGIn(this int i, params int[] list)
    {
        foreach (int j in list)
        {
            if (j == i)
            {
                return true;
            }
        }

        return false;
    }

    public static void PGPrint(this int i)
    {
        PGPrint(i, string.Empty);
    }

    public static void PGPrint(this int i, string m)
    {
        Debug.Log(string.Format("[{0:HH:mm:ss:fff}]: {1}{2}", DateTime.Now, m, i));
    }

    public static void PGPrintDebug(this int i, string m = "")
    {
#if PGDEBUG
        PGPrint(i, m);
#endif
    }
}
