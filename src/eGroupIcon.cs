/// <summary>
/// The editor icon of a platform group; nothing reads it at run time.
/// </summary>
public enum eGroupIcon
{
}
