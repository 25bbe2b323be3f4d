/*
 * Holds one puzzle level and builds its letter grid. Generate parses entries of the form
 * "X:Y=letter", separated by ';', into PGCube objects with PGPos coordinates.
 */
using CYVOLIO;
using System;
using System.Collections.Generic;

#region FAKE_FLOAT_CLASS
public class PGLevel
{
    public int LevelID;
    public int PPL;

    public PGLevelPack pack;
    public List<string> words = new List<string>();
    public List<PGCube> cells = new List<PGCube>();

    public void Generate(string v)
    {
        // Example: "0:1=A;2:0=B" yields A at X 0, Y 1 and B at X 2, Y 0. Only the first character
        // after '=' is kept; an entry missing '=' or ':', or with nothing after '=', throws.
        string[] splitted = v.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        cells.Clear();
        foreach(string s in splitted)
        {
            string[] splitteds = s.Split(new char[] { '=' });
            string[] xypos = splitteds[0].Split(new char[] { ':' });

            cells.Add(new PGCube()
            {
                letter = splitteds[1][0],
                pos = new PGPos()
                {
                    X = int.Parse(xypos[0]),
                    Y = int.Parse(xypos[1])
                }
            });
        }
    }
}
#endregion

public class PGCube
{
    public char letter;
    public PGPos pos;

    public PGCube()
    {
    }

    /// <summary>
    /// Builds a new PGPos, so the copy never shares its position object with the source; a source
    /// with a null pos throws.
    /// </summary>
    public PGCube(PGCube c)
    {
        letter = c.letter;
        pos = new PGPos()
        {
            X = c.pos.X,
            Y = c.pos.Y,
        };
    }
}

public class PGPos
{
    public int X;
    public int Y;
}
