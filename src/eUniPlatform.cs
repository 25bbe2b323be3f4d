/// <summary>
/// Platforms UniPlatform tells apart; Custom items are matched by their expressions.
/// </summary>
public enum eUniPlatform
{
	Unknown,
	Editor,
	iOS,
	Android,
	macOS,
	WinClassic,
	WinUniversal,
	Linux,
	Tizen,
	XBOXOne,
	PS4,
	PSVita,
	WebGL,
	Custom
}
