// Stand-in for 2D Toolkit's UI (tk2dUIItem, scroll areas, scroll bars, progress bars). A tap arrives as the
// "OnTap" message: the item raises OnClick and sends its click message to sendMessageTarget.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public void InternalSetIsChildOfAnotherUIItem(bool state) { }

	void OnTap()
	{
		OnClick?.Invoke();
		if (sendMessageTarget != null && SendMessageOnClickMethodName.Length > 0)
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
	}
}

// Scales the item while pressed; no presses are simulated, so it only keeps its settings.
public class tk2dUITweenItem : MonoBehaviour
{
	public Vector3 onDownScale = new Vector3(0.9f, 0.9f, 0.9f);
	public tk2dUIItem uiItem;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
	public float Value;
}

// Setting Value raises OnScroll and sends the scroll message (with the bar) to sendMessageTarget.
public class tk2dUIScrollbar : MonoBehaviour
{
	float value;
	public event Action<tk2dUIScrollbar> OnScroll;
	public GameObject sendMessageTarget;
	public string SendMessageOnScrollMethodName = "";

	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			OnScroll?.Invoke(this);
			if (sendMessageTarget != null && SendMessageOnScrollMethodName.Length > 0)
				sendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}
