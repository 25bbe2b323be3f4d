/*
 * Base for windows, with a navigator reference, abstract open and close, and a flag for closing
 * with back.
 */
using UnityEngine;

public abstract class PGWindow : MonoBehaviour
{
	public PGUINavigateManager UINavigator;
	public abstract void Open();
	public abstract void Close();
	public abstract bool CanCloseByBack {get;}
}
