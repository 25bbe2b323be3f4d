/// <summary>
/// How an expression's result joins the next one's.
/// </summary>
public enum eUPOperatorLast
{
	OR,
	AND
}
