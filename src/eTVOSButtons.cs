/// <summary>
/// Buttons of the tvOS remote; none is read on this build.
/// </summary>
public enum eTVOSButtons
{
}
