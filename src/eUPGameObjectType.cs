/// <summary>
/// Whether a target is a GameObject or a Component; GameObject is the default.
/// </summary>
public enum eUPGameObjectType
{
	GameObject,
	Component
}
