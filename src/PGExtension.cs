namespace PGExtension
{
	/// <summary>
	/// The namespace the number extensions name in their usings; nothing in it is called.
	/// </summary>
	public static class PGExtensionMarker
	{
	}
}
