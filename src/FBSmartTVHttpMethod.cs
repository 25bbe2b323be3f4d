/// <summary>
/// Names the two HTTP methods a request can use: GET and POST.
/// </summary>
public enum FBSmartTVHttpMethod
{
	GET,
	POST
}
