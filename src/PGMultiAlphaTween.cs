/*
 * Fades a group of child tk2d sprites and TextMeshPro texts together with DOTween. Awake collects
 * the components once into TweenList, skipping any whose GameObject name is listed in
 * ignoreIfIsName. It can then set their alpha right away and start the fade. Execute starts one
 * DOFade per collected component, all with the same duration, delay and ease. It also schedules
 * OnCompleted through PGTaskManager.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class PGMultiAlphaTween : MonoBehaviour
{
	/// <summary>
	/// Filled only in Awake, so components added to the hierarchy later are never faded.
	/// </summary>
	private List<sTweenComp> TweenList = new List<sTweenComp>();
	public bool tksprites = true;
	public bool textmeshes = true;
	public eTweenType TweenType;
	public Ease EaseType = Ease.Linear;
	public float Second = 1f;
	public float Delay;
	public bool PlayOnAwake;
	public bool SetAlphaStartup;
	public bool SetVisibleOnPlay;
	public List<string> ignoreIfIsName = new List<string>();
	[Range(0f, 1f)]
	public float SetAlphaStartupValue = 1f;

	public UnityEvent OnCompleted;

	void Awake()
	{
		if (tksprites)
		{
			// The parameterless GetComponentsInChildren includes this object itself but skips
			// inactive children, so children that are inactive at Awake are not collected.
			tk2dBaseSprite[] componentsInChildren = gameObject.GetComponentsInChildren<tk2dBaseSprite>();
			componentsInChildren.PGEach(delegate(tk2dBaseSprite s)
			{
				// Names must match the GameObject name exactly; an empty list keeps every
				// component.
				if (ignoreIfIsName.Count <= 0 || !ignoreIfIsName.Contains(s.gameObject.name))
				{
					TweenList.Add(new sTweenComp
					{
						Comp = s,
						CompType = eCompType.tksprite
					});
				}
			});
		}

		if (textmeshes)
		{
			TextMeshPro[] componentsInChildren = gameObject.GetComponentsInChildren<TextMeshPro>();
			componentsInChildren.PGEach(delegate(TextMeshPro tm)
			{
				if (ignoreIfIsName.Count <= 0 || !ignoreIfIsName.Contains(tm.gameObject.name))
				{
					TweenList.Add(new sTweenComp
						{
							Comp = tm,
							CompType = eCompType.textmesh
						});
				}
			});
		}

		// Runs before PlayOnAwake, so a fade started from Awake begins at SetAlphaStartupValue.
		if (TweenList.Count > 0 && SetAlphaStartup)
		{
			TweenList.PGEach(delegate(sTweenComp c)
			{
				if (c.CompType == eCompType.tksprite)
				{
					var tksprite = c.Comp as tk2dBaseSprite;
					tksprite.color = tksprite.color.PGColorNewAlpha(SetAlphaStartupValue);
				}
				else if (c.CompType == eCompType.textmesh)
				{
					var textmesh = c.Comp as TextMeshPro;
					textmesh.color = textmesh.color.PGColorNewAlpha(SetAlphaStartupValue);
				}
			});
		}

		if (PlayOnAwake)
			Execute();
	}

	public void Execute()
	{
		if (TweenList.Count > 0)
		{
			TweenList.PGEach(delegate(sTweenComp c)
				{
					if (c.CompType == eCompType.tksprite)
					{
						var tksprite = c.Comp as tk2dBaseSprite;
						// Only FadeIn targets alpha 1; any other TweenType fades to 0.
						tksprite.DOFade((TweenType == eTweenType.FadeIn ? 1f : 0f), Second).SetDelay(Delay).SetEase(EaseType).OnStart(() =>
						{
							// OnStart fires after Delay has passed, so the object becomes active
							// only once its fade actually begins.
							if (SetVisibleOnPlay)
								tksprite.gameObject.SetActive(true);
						});
					}
					else if (c.CompType == eCompType.textmesh)
					{
						var textmesh = c.Comp as TextMeshPro;
						textmesh.DOFade((TweenType == eTweenType.FadeIn ? 1f : 0f), Second).SetDelay(Delay).SetEase(EaseType).OnStart(() =>
						{
							if (SetVisibleOnPlay)
								textmesh.gameObject.SetActive(true);
						});
					}
				});
		}

		// Fires on a separate timer rather than on tween completion, and also fires when no
		// components were collected; with Delay 0.5 and Second 1 it fires after 1.5 seconds.
		if (OnCompleted != null)
			PGTaskManager.inst.TimedMethod(Delay + Second, () =>
			{
				OnCompleted.Invoke();
			});
	}
}
