/*
 * Swaps the material on m_TargetGameObject's Renderer for m_Material when executed. Both fields
 * are checked first, the GameObject before the material, and only a warning is logged for
 * whichever one is missing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UPA_Material : UPActionBase {
	public GameObject m_TargetGameObject;	
	public Material m_Material;		

	public UPA_Material() {
		UP_ActionGUID = "04E8C706-FE4E-4466-9770-FEC303017869";
		UP_Author = "Belnotor";
		UP_Category = "Material";
		UP_Description = "Change material specific GameObject";
		UP_Name = "Change Material";
	}

	public override void Execute() {
		base.Execute();
		if(m_TargetGameObject != null)
		{
			if(m_Material != null)
			{
				// Assigning sharedMaterial changes the material asset that the renderer uses,
				// instead of making the per-object copy that the material property would create.
				m_TargetGameObject.GetComponent<Renderer>().sharedMaterial = m_Material;
			}else
			{
				UPUtils.LogWarning("UniPlatform (Material change): Material field is null. Please select a Material first.");
			}
		}else
		{
			UPUtils.LogWarning("UniPlatform (Material change): GameObject field is null. Please select a GameObject first.");
		}
	}
}
