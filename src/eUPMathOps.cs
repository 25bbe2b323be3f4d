/// <summary>
/// Three math operations, Set, Add and Multiply; Set is value 0 and the default.
/// </summary>
public enum eUPMathOps
{
	Set,
	Add,
	Multiply
}
