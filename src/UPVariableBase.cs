/*
 * One platform- and edition-specific value of a named variable, read by
 * UniPlatformVariables.GetValue.
 */
using System;

[System.Serializable]
public class UPVariableBase {
	public eUniPlatform Platform;
	public eUniEdition Edition;
	public String Value;
}
