/// <summary>
/// How an expression compares: Equal, or any other value for not equal.
/// </summary>
public enum eUPOperatorFirst
{
	Equal,
	NotEqual
}
