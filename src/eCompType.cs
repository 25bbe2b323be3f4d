/// <summary>
/// Which kind of component an sTweenComp holds.
/// </summary>
public enum eCompType
{
	tksprite,
	textmesh
}
