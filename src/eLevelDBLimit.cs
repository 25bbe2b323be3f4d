/// <summary>
/// Last pack and last level of a language's level file (PGLevelDB.LevelDBLimit).
/// </summary>
public class eLevelDBLimit
{
	public int MaxPackID;
	public int MaxLevelID;
}
