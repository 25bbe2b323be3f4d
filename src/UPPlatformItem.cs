/*
 * One platform entry. When PlatformID is Custom, the CustomExpression list decides the match.
 */
using System.Collections.Generic;

[System.Serializable]
public class UPPlatformItem {
	public eUniPlatform PlatformID;
	public eUniEdition Edition;
	public List<UPExpressionBase> CustomExpression = new List<UPExpressionBase>();
}
