/// <summary>
/// Twelve aspect ratios, each listed with its swapped portrait form, plus Unknown.
/// </summary>
public enum eAspectRatio
{
	aspect_Unknown,
	aspect_3x2,
	aspect_2x3,
	aspect_4x3,
	aspect_3x4,
	aspect_5x4,
	aspect_4x5,
	aspect_5x3,
	aspect_3x5,
	aspect_16x9,
	aspect_9x16,
	aspect_16x10,
	aspect_10x16
}
