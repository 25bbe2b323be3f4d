/// <summary>
/// The axes PGTransformAnchor centres on.
/// </summary>
public enum ePGAnchorType
{
	X_Only,
	Y_Only,
	XAndY
}
