/// <summary>
/// Five actions on a game object, from destroying it to sending it a message.
/// </summary>
public enum eUPGameObjectAction
{
	DestroyObject,
	DisableObject,
	EnableObject,
	SendMessage,
	SendMessageUpwards
}
