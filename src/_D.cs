/// <summary>
/// Log prints only when show is true, so default calls stay silent; LogE always prints.
/// </summary>
public static class _D 
{
	public static void LogE(object msg)
	{
		UnityEngine.Debug.Log (msg);
	}

	public static void Log (object msg, bool show = false)
	{	
		if (!show)
			return;
					
		_E.Log (string.Empty, string.Empty, msg);
	}

	public static void SaveLog(string msg, string Category, string Class, string method)
	{
	}
}
