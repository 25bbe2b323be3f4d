/// <summary>
/// Two game states, Idle and Started; Idle is value 0 and the default.
/// </summary>
public enum eGameModes
{
	Idle,
	Started
}
