/// <summary>
/// Two game kinds, Adventure and Daily; Adventure is value 0 and the default.
/// </summary>
public enum eGameTypes
{
	Adventure,
	Daily
}
