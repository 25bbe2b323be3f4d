/// <summary>
/// A Platform group restricts where its object lives; an Action group runs actions.
/// </summary>
public enum eGroupType
{
	Platform,
	Action
}
