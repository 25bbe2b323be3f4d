/// <summary>
/// iOS device values: Unknown, which is the default, and NonIOSDevice.
/// </summary>
public enum eiOSDevice
{
	Unknown,
	NonIOSDevice
}
