/*
 * Returns the world-space centre of one TextMeshPro character by averaging the four transformed
 * corners of its glyph, taken from textInfo.characterInfo at index i.
 */
using UnityEngine;
using TMPro;

public static class PGTextMeshProExt
{
    public static Vector3 GetCharPosition(this TextMeshPro tm, int i)
    {
        Vector3 charGlyphCenter = (tm.transform.TransformPoint(tm.textInfo.characterInfo[i].topLeft) + tm.transform.TransformPoint(tm.textInfo.characterInfo[i].topRight) + tm.transform.TransformPoint(tm.textInfo.characterInfo[i].bottomLeft) + tm.transform.TransformPoint(tm.textInfo.characterInfo[i].bottomRight)) / 4;
        return charGlyphCenter;
    }
}
