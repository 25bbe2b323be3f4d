/// <summary>
/// The device property a custom expression compares against its value.
/// </summary>
public enum eUPProperty
{
	Platform,
	iOSDevice,
	iOSVersion,
	iOSOrientation,
	AspectRatio
}
