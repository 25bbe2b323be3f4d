/// <summary>
/// Which part of a transform an action changes: position, rotation or scale.
/// </summary>
public enum eUPTransformAType
{
	Position,
	Rotation,
	Scale
}
