/*
 * Plain data holders: a solved-count row per language, category and level, and a level's identity
 * with hint lists keyed by integer.
 */
using System.Collections.Generic;

public class LevelSolvedDB
{
    public string Lang;
    public int Category;
    public int Level;
    public long Count;
}

public class PGLevelInfo
{
    public eLanguage Language;
    public int Category;
    public int Level;
    public Dictionary<int, List<int>> Hints = new Dictionary<int, List<int>>();
}
