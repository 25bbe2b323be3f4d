/*
 * Changes m_TargetTransform when executed. ActionType picks position, rotation as Euler angles, or
 * scale, and m_Operation applies m_Value to it. Set replaces the value, Add adds m_Value
 * component-wise, and Multiply scales each component by the matching component of m_Value.
 * Position and rotation use world or local space according to isGlobal. Any other operation leaves
 * the transform unchanged.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UPA_Transform : UPActionBase {

	public UPA_Transform() {
		UP_ActionGUID = "F2BA98DD-21AB-4C43-8BBB-B0782581AB17";
		UP_Author = "Belnotor";
		UP_Category = "Transform";
		UP_Description = "Transform position rotation and scale actions";
		UP_Name = "Transform Action";
	}

	public eUPTransformAType ActionType = eUPTransformAType.Position;
	public Transform m_TargetTransform;
	public eUPMathOps m_Operation;
	public Vector3 m_Value;
	/// <summary>
	/// When true, position and eulerAngles are used instead of their local versions. Scale is
	/// always written through localScale, whatever this flag says.
	/// </summary>
	public bool isGlobal = true;

	public override void Execute() {
		base.Execute();

		switch(ActionType)
		{
			case eUPTransformAType.Position: // Position

				switch(m_Operation)
				{
					// Set value
					case eUPMathOps.Set:
						if(isGlobal){
							m_TargetTransform.position = m_Value;
						}else{
							m_TargetTransform.localPosition = m_Value;
						}

						break;

						// Add value
					case eUPMathOps.Add:
						if(isGlobal){
							m_TargetTransform.position += m_Value;
						}else{
							m_TargetTransform.localPosition += m_Value;
						}
						break;
						// Multiply value
					case eUPMathOps.Multiply:
						if(isGlobal){
							// Vector3.Scale multiplies component by component, e.g. a position of
							// (2, 4, 6) scaled by m_Value (0.5, 1, 2) becomes (1, 4, 12).
							m_TargetTransform.position = Vector3.Scale(m_TargetTransform.position, m_Value);
						}else{
							m_TargetTransform.localPosition = Vector3.Scale(m_TargetTransform.localPosition, m_Value);
						}
						break;

					default:
						break;	
				} 

				break;

			case eUPTransformAType.Rotation: // Rotation

				switch(m_Operation)
				{
					// Set value
					case eUPMathOps.Set:
						if(isGlobal){
							m_TargetTransform.eulerAngles = m_Value;
						}else{
							m_TargetTransform.localEulerAngles = m_Value;
						}
						break;

						// Add value
					case eUPMathOps.Add:
						if(isGlobal){
							// Unity returns Euler angles normalized to the 0-360 range, so Add and
							// Multiply work from that normalized reading, not from any angle
							// written earlier.
							m_TargetTransform.eulerAngles += m_Value;
						}else{
							m_TargetTransform.localEulerAngles += m_Value;
						}

						break;
						// Multiply value
					case eUPMathOps.Multiply:
						if(isGlobal){
							m_TargetTransform.eulerAngles = Vector3.Scale(m_TargetTransform.eulerAngles, m_Value);
						}else{
							m_TargetTransform.localEulerAngles = Vector3.Scale(m_TargetTransform.localEulerAngles, m_Value);
						}
						break;

					default:
						break;	
				} 

				break;

			case eUPTransformAType.Scale: // Scale

				switch(m_Operation)
				{
					// Set value
					case eUPMathOps.Set:
						// Scale has no world-space setter, so all three scale operations work on
						// localScale only.
						m_TargetTransform.localScale = m_Value;
						break;

		 			// Add value
					case eUPMathOps.Add:
						m_TargetTransform.localScale += m_Value;
						break;
						// Multiply value
					case eUPMathOps.Multiply:
						m_TargetTransform.localScale = Vector3.Scale(m_TargetTransform.localScale, m_Value);;
						break;

					default:
						break;	
				} 

				break;				
		}


	}
}
