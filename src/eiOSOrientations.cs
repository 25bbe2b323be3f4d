/// <summary>
/// iOS screen orientations, from Unknown, the default, to AutoRotation.
/// </summary>
public enum eiOSOrientations
{
	Unknown,
	Portrait,
	UpsideDown,
	Landscape,
	LandscapeRight,
	AutoRotation
}
