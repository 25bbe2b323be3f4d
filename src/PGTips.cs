using UnityEngine;

public class PGTips : MonoBehaviour
{
	public bool isShowing;
	public GameObject Tips;
	
	/// <summary>
	/// Tapping while the tip shows hides it. Hiding cancels the pending 2.5 second Invoke, so it
	/// cannot hide a tip shown again soon after.
	/// </summary>
	public void Show()
	{
		if (isShowing)
		{
			Hide();
		}
		else
		{
			Tips.SetActive(true);	
			isShowing = true;
			Invoke("Hide", 2.5f);
		}
	}
	
	public void Hide()
	{
		CancelInvoke("Hide");
		Tips.SetActive(false);
		isShowing = false;
	}
}
