/// <summary>
/// Swipe direction of the tvOS remote; no direction is read on this build.
/// </summary>
public enum eUIDirection
{
}
