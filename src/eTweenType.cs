/// <summary>
/// FadeIn fades to alpha 1; any other value fades to 0.
/// </summary>
public enum eTweenType
{
	FadeIn,
	FadeOut
}
