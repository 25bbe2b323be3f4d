/*
 * On Awake, walks PlatformGroups in order. A Platform group destroys the owning GameObject unless
 * one of its items matches the current platform and edition. An Action group runs its actions when
 * the current platform is listed. Setup mode replaces the detected platform with a supplied one
 * and skips actions. Custom items are decided by evaluating their expressions and then chaining
 * the results left to right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UniPlatformManager : MonoBehaviour {
	public List<UPPlatformGroup> PlatformGroups = new List<UPPlatformGroup>();

	void Awake() {		
		ApplyPlatformSettings();
		UPUtils.Log(UniPlatform.platform.ToString());
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so a failing Platform group does not stop the
	/// later groups in this loop from running.
	/// </summary>
	public void ApplyPlatformSettings(bool Setup = false, eUniPlatform Platform = eUniPlatform.Unknown, eUniEdition Edition = eUniEdition.All) {


		foreach(UPPlatformGroup pfg in PlatformGroups) {
			// Platform
			if(pfg.GroupType == eGroupType.Platform) {
				UPRestrict(pfg, Setup, Platform, Edition);
			} 

			// Action
			if(!Setup && pfg.GroupType == eGroupType.Action) {
				UPAction(pfg);
			}
		}
	}

	/// <summary>
	/// Items are tried in order, and the first match stops the search. An empty Platforms list
	/// leaves itemMatch false, so the object is removed. An Edition argument of All matches any
	/// item edition, but an item edition of All matches only an All argument.
	/// </summary>
	public void UPRestrict(UPPlatformGroup pgrp, bool Setup = false, eUniPlatform Platform = eUniPlatform.Unknown, eUniEdition Edition = eUniEdition.All) {
		bool itemMatch = false;
		// UPPlatformGroup
		if(pgrp.GroupType == eGroupType.Platform) {
			eUniPlatform curPlat = UniPlatform.platform;
			if(Setup) {
				curPlat = Platform;
			}
				
			foreach(UPPlatformItem item in pgrp.Platforms) {
				// if is custom
				if(item.PlatformID == eUniPlatform.Custom) {
					// Edition is not passed on, so custom items ignore it.
					itemMatch = UPCustomExpression(item, Setup, Platform);
				} else {
					// is not custom
					itemMatch = (item.PlatformID == curPlat && (item.Edition == Edition || (Edition == eUniEdition.All))) ? true : false;	

				}

				if(itemMatch) {
					break;
				}
			}

			if(!itemMatch) {
				RemoveGOFromScene();
			}
		}
	}

	/// <summary>
	/// Every expression is evaluated first so that each ExpResult is current. The results are then
	/// folded left to right, each joined to the running result by the ExpOperatorLast of the
	/// expression before it. For example, A(OR) B(AND) C gives (A || B) &amp;&amp; C, with no
	/// operator precedence. The last expression's operator is never used, and an empty list returns
	/// false.
	/// </summary>
	public bool UPCustomExpression(UPPlatformItem plat, bool Setup = false, eUniPlatform Platform = eUniPlatform.Unknown) {
		if(plat.CustomExpression.Count > 0) {

			for(int cexp = 0;cexp < plat.CustomExpression.Count; cexp++) {
				UPExpressionBase exp = plat.CustomExpression[cexp];
				UPUtils.EvaluateExpression(ref exp, Setup, Platform);
			}

			bool flatResult = false;
			eUPOperatorLast flastOp = eUPOperatorLast.OR;
			if(plat.CustomExpression.Count > 1) {
				for(int cexp = 0;cexp < plat.CustomExpression.Count; cexp++) {
					UPExpressionBase exp = plat.CustomExpression[cexp];
					UPUtils.LogDebug("Expression "+cexp+" value is "+ exp.ExpResult+" content: "+ exp.ExpValue.ToString());
					if(cexp == 0) {
						flatResult = exp.ExpResult;
						flastOp = exp.ExpOperatorLast;
					} else {
						if(flastOp == eUPOperatorLast.AND) {
							flatResult = ExpOpAND(flatResult, exp.ExpResult);
						} else {
							flatResult = ExpOpOR(flatResult, exp.ExpResult);
						}

						flastOp = exp.ExpOperatorLast;
					}
				}
			} else {
				flatResult = plat.CustomExpression[0].ExpResult;
			}

			return flatResult;
		}  else {
			return false;
		}
	}

	public bool ExpOpOR(bool b1, bool b2) {
		return (b1 || b2) ? true : false;
	}

	public bool ExpOpAND(bool b1, bool b2) {
		return (b1 && b2) ? true : false;
	}

	public void UPAction(UPPlatformGroup pgrp) {
		eUniPlatform Platform = UniPlatform.platform;

		bool platformMatch = false;
		foreach (UPPlatformItem item in pgrp.Platforms) {
			// Unlike UPRestrict, this ignores edition and Custom expressions. Only a PlatformID
			// equal to the detected platform counts.
			if(item.PlatformID == Platform) {
				platformMatch = true;
				break;
			}
		}

		if(!platformMatch) {
			return;
		}

		foreach (UPActionBase action in pgrp.Actions) {
			// UPH_DelayCustom is in milliseconds, e.g. 1500 waits 1.5 seconds. A Custom delay of 0
			// or less runs the action immediately.
			if (action.UPH_Delay == eUPDelayType.Custom && action.UPH_DelayCustom > 0) {
				StartCoroutine(Wait(action.UPH_DelayCustom, action));
			} else {
				action.Execute();
			}
		}

	}
	/// <summary>
	/// Delayed actions run in a coroutine on this component, so they never execute if the
	/// GameObject is destroyed or deactivated before the wait ends.
	/// </summary>
	IEnumerator Wait(float t, UPActionBase act) {
		yield return new WaitForSeconds(t / 1000);
		act.Execute();
	}

	public void RemoveGOFromScene() {
		Destroy(this.gameObject);
	}
}
