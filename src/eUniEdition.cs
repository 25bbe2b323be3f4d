/// <summary>
/// An edition of a platform build; All (0) matches any edition.
/// </summary>
public enum eUniEdition
{
	All = 0
}
