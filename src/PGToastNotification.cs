/*
 * Shows queued toast messages one at a time in a panel that slides in, waits and slides back out.
 * processQueue starts the next item only while no toast is showing. Either the 8 second auto-close
 * or a tap hides the panel, clears the showing flag and calls processQueue again. A tap also runs
 * the item's action once the panel has left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using TMPro;

public class PGToastNotItem
{
	public string text;
	public Action action;
	public string tapToText;
}

public class PGToastNotification : MonoBehaviour
{
	public static PGToastNotification inst = null;
	
	void Awake()
	{
		inst = this;
	}	
	
	void OnDestroy()
	{
		inst = null;
	}	
		
	public Transform NotPanel; //Toast notification inside container
	
	public TextMeshPro tmText;//Toast notification text
	private Action TapAction; //Tap action 		

	Queue<PGToastNotItem> Notifications = new Queue<PGToastNotItem>();//Notification Que

	private bool isToastShowing = false;//show hide animation
	private bool UserTapped = false;//User is tapped	
	private Tweener autoTween;//Auto close tweener
	
	public void addNotification(PGToastNotItem notItem)
	{
		Notifications.Enqueue(notItem);
		processQueue();
	}
	
	public void processQueue()
	{
		if (isToastShowing)
        return;
		if (Notifications.Count > 0)
        {
			var d = Notifications.Dequeue();
			isToastShowing = true;
			ShowNotification(d);
        }
	}

	void ShowNotification(PGToastNotItem noti)
	{
		NotPanel.gameObject.SetActive(true);
		UserTapped = false;
		
		TapAction = noti.action;
		// The localized TAPTO string is formatted with the item text and tapToText as its first
		// and second arguments.
		tmText.text = string.Format(PGLocalization.inst.GetString("TAPTO"), noti.text, noti.tapToText);
		
		NotPanel.DOLocalMoveY(0, 0.5f, false).OnComplete(delegate {
			// A tap that arrives during the slide-in means no auto-close is scheduled, so the
			// tap's own slide-out takes over.
			if (!UserTapped)
			{
				autoTween = NotPanel.DOLocalMoveY(1.5f, 0.5f, false).SetDelay(8).OnComplete(delegate {
					NotPanel.gameObject.SetActive(false);
					isToastShowing = false;
					processQueue();
				});
			}		
		});				
	}
	
	public void NotificationTap()
	{
		// Repeat taps on one toast are ignored, and killing autoTween without completing it stops
		// its callback, so the queue is not advanced twice.
		if (UserTapped) return;
		UserTapped = true;
		if (autoTween != null)
		{
			autoTween.Kill(false);
		}		
		
		NotPanel.DOLocalMoveY(1.5f, 0.5f, false).OnComplete(delegate {
			NotPanel.gameObject.SetActive(false);									
			isToastShowing = false;	
			if (TapAction != null)
				TapAction();											
			processQueue();
		});			
	}
}
