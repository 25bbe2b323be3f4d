/// <summary>
/// The number is the board's side length, e.g. Board4x4 is 4.
/// </summary>
public enum eBoardSize
{
	Board2x2 = 2,
	Board3x3 = 3,
	Board4x4 = 4,
	Board5x5 = 5,
	Board6x6 = 6
}
