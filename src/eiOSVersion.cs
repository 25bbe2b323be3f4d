/// <summary>
/// iOS versions 7 to 11, plus Unknown, the default, and NonIOS.
/// </summary>
public enum eiOSVersion
{
	Unknown,
	NonIOS,
	iOS7,
	iOS8,
	iOS9,
	iOS10,
	iOS11
}
