/*
 * Holds a group that UniPlatformManager reads. GroupType decides whether Platforms restricts the
 * object or gates the running of Actions.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class UPPlatformGroup {
	public eGroupType GroupType;
	public eGroupIcon GroupIcon;
	public bool Expanded;
	public bool ActionsExpanded;
	public List<UPPlatformItem> Platforms = new List<UPPlatformItem>();
	public List<UPActionBase> Actions = new List<UPActionBase>();
}
