using UnityEngine;

/// <summary>
/// A component PGMultiAlphaTween fades: a tk2d sprite or a TextMeshPro text.
/// </summary>
public struct sTweenComp
{
	public Component Comp;
	public eCompType CompType;
}
