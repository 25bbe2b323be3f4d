/// <summary>
/// Three ways of applying a transform value: Set, Add or Sub; Set is the default.
/// </summary>
public enum ePlatformTransformActions
{
	Set,
	Add,
	Sub
}
