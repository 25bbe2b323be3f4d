/*
 * Singleton component that holds named variables whose values depend on platform and edition.
 * GetValue finds the first item whose name equals the key, then the first entry for the platform
 * whose edition matches, and returns an empty string when nothing matches. The overloads without a
 * platform use the values stored by SetPlatform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniPlatformVariables : MonoBehaviour {

	public List<UPVariableItem> Keys = new List<UPVariableItem>();

	[HideInInspector] public eUniPlatform Platform;
	[HideInInspector] public eUniEdition Edition;

	/// <summary>
	/// A second instance removes only this component, not its GameObject. The first instance stays
	/// in instance.
	/// </summary>
	void Awake() {
		if (instance != null && instance != this) 
		{
			Destroy(this);
			return;
		}
		instance = this;

	}

	public static UniPlatformVariables instance = null;

	public void SetPlatform(eUniPlatform platform, eUniEdition edition) {
		Platform = platform;
		Edition = edition;
	}

	public string GetValue(string key, eUniPlatform platform, eUniEdition edition) {
		string val = string.Empty;
		if(Keys.Count == 0)
		    return val;
		foreach(UPVariableItem item in Keys) {
			if(item.VariableName.Equals(key)) {
				foreach(UPVariableBase itemL2 in item.VarItems) {
					if(itemL2.Platform == platform) {
						// All on either side acts as a wildcard.
						if((itemL2.Edition == edition || itemL2.Edition == eUniEdition.All || edition == eUniEdition.All)) { 
							val = itemL2.Value;
							break;
						}
					}
				}
				// Only the first variable with a matching name is searched, even when none of its
				// entries match.
				break;
			} 
		}
		return val;
	}

	public string GetValue(string key) {
		return GetValue(key, this.Platform, this.Edition);
	}

	public T GetValue<T>(string key) {
		// The cast goes through object, so T must be string or object. Any other type throws
		// InvalidCastException at run time.
		return (T)((object)GetValue(key));
	}

	public T GetValue <T>(string key, eUniPlatform platform, eUniEdition edition) {
		return (T)((object)GetValue(key, platform, edition));
	}
}
