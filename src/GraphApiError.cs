/// <summary>
/// The "error" object of a Graph API reply.
/// </summary>
public class GraphApiError
{
	public string message;
	public string code;
	public string type;
	public string fbtrace_id;
}
