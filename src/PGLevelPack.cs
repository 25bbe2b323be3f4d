/*
 * Groups one pack's levels with the Size value that Load reads from the JSON.
 */
using CYVOLIO;
using System.Collections.Generic;

#region FAKE_FLOAT_CLASS
public class PGLevelPack
{
    public int Size;
    public int PackID;
    public List<PGLevel> Levels = new List<PGLevel>();


}
#endregion
