/// <summary>
/// A device-login request: the code the player enters at verification_uri, how long it lives
/// and how often (seconds) to poll for it.
/// </summary>
public class LoginActivation
{
	public string code;
	public string user_code;
	public string verification_uri;
	public int expires_in;
	public int interval;
}
