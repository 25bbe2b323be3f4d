/*
 * Base for actions stored as ScriptableObjects. Subclasses fill in the UP_ descriptive strings in
 * their constructors and override Execute.
 */
using UnityEngine;
using System;


[System.Serializable]
public class UPActionBase : ScriptableObject {
	public string UP_ActionGUID;
	public string UP_Author;
	public string UP_Name;
	public string UP_Category;
	public string UP_SubCategory;
	public string UP_Description;
	public eUPDelayType UPH_Delay;
	/// <summary>
	/// Delay in milliseconds. UniPlatformManager defers Execute only when UPH_Delay is Custom and
	/// this value is above zero.
	/// </summary>
	public int UPH_DelayCustom;
	public bool UPH_ShowInheritedProperties = true;
	public bool UPH_Expanded = true;

	protected string MainCategory{
		get{
			return "Custom";
		}
	}

	public virtual void Execute(){

	}
}
