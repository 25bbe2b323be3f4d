/// <summary>
/// Game and UI language; the number is saved (0 means none chosen) and used in ids and keys.
/// </summary>
public enum eLanguage
{
	English = 1,
	Turkish = 2
}
