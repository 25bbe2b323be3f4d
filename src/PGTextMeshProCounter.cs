/*
 * Extension that tweens an integer from start to num over time seconds after delay, shows each
 * value and calls OnCompleted when done.
 */
using UnityEngine;
using System;
using DG.Tweening;
using TMPro;

public static class PGTextMeshProCounter
{
	public static void PGCountIt(this TextMeshPro tm, int num, float time, float delay = 0, Action OnCompleted = null, int start = 0)
	{	
		int tweenValue = start;
		int current = start;
		DOTween.To(()=> tweenValue, x => tweenValue = x, num, time).SetDelay(delay).OnUpdate(()=> {
			// The text is rewritten and the mesh rebuilt only when the integer changes, not on
			// every tween update.
			if (current != tweenValue)
			{
				current = tweenValue;
				tm.text = tweenValue.ToString();				
				tm.ForceMeshUpdate();
			}
		}).OnComplete(()=>{
			if (OnCompleted != null)
			{
				OnCompleted();	
			}
		});		
	}
}
