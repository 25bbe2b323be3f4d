/// <summary>
/// A screen size in pixels.
/// </summary>
public struct UniScreenRes
{
	public int width;
	public int height;
}
