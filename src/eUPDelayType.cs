/// <summary>
/// None runs an action at once; Custom waits its UPH_DelayCustom milliseconds.
/// </summary>
public enum eUPDelayType
{
	None,
	Custom
}
