/// <summary>
/// Four scene load modes: normal or additive, each either synchronous or async.
/// </summary>
public enum eUPSceneLoadOptions
{
	Normal,
	Async,
	Additive,
	AdditiveAsync
}
