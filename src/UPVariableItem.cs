/*
 * A named variable with its per-platform values. Expanded is hidden from the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UPVariableItem {
	public string VariableName;
	[HideInInspector] public bool Expanded = true;
	public List<UPVariableBase> VarItems = new List<UPVariableBase>();
}
