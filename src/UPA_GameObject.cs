/*
 * Defines a configurable action that, when executed, acts on either a chosen GameObject or a
 * chosen Component according to m_Type. m_Action picks destroying, enabling, disabling or sending
 * a message named by m_SendMessageMethodName with m_SendMessageValue and m_SendMessageOptions. The
 * constructor fills the descriptive fields inherited from UPActionBase, and Execute runs the base
 * behaviour before dispatching.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UPA_GameObject : UPActionBase 
{
	public GameObject m_TargetGameObject;
	public eUPGameObjectType m_Type;
	public Component m_TargetComponent;
	public eUPGameObjectAction m_Action;
	public string m_SendMessageMethodName;
	public object m_SendMessageValue;
	public SendMessageOptions m_SendMessageOptions;
	
	public UPA_GameObject() 
	{
		UP_ActionGUID = "4E2E2B82-604A-4D67-A7B9-63FA7149F409";
		UP_Author = "Belnotor";
		UP_Category = "GameObject"; 
		UP_Description = "Disable/Destroy GameObject or Component"; 
		UP_Name = "GameObject Action"; 
	}
	
	public override void Execute()
	{
		// The base step runs first, even when the target turns out to be null and the method only
		// logs a warning.
		base.Execute();
		
		if(m_Type == eUPGameObjectType.GameObject) //GameObject
		{
			if(m_TargetGameObject != null)
			{
				// An m_Action value with no matching case leaves the target untouched.
				switch(m_Action)
				{
				case eUPGameObjectAction.DestroyObject:
					// Unity defers the actual destruction until after the current update loop, so
					// the object is still reachable for the rest of this frame.
					GameObject.Destroy(m_TargetGameObject);
					break;
				case eUPGameObjectAction.DisableObject:
					m_TargetGameObject.SetActive(false);
					break;
				case eUPGameObjectAction.EnableObject:
					m_TargetGameObject.SetActive(true);
					break;
				case eUPGameObjectAction.SendMessage:
					m_TargetGameObject.SendMessage(m_SendMessageMethodName, m_SendMessageValue, m_SendMessageOptions);
					break;
				case eUPGameObjectAction.SendMessageUpwards:
					m_TargetGameObject.SendMessageUpwards(m_SendMessageMethodName, m_SendMessageValue, m_SendMessageOptions);
					break;
				}
			}
			else
			{
				UPUtils.LogWarning("UniPlatform (GameObject Action): GameObject field is null. Please select a GameObject first.");
				return;
			}
		}
		else if(m_Type == eUPGameObjectType.Component) //Component
		{
			if(m_TargetComponent != null)
			{
				switch(m_Action)
				{
				case eUPGameObjectAction.DestroyObject:
					// Destroying a component removes only that component, leaving its GameObject
					// in the scene.
					GameObject.Destroy(m_TargetComponent);
					break;
				// Enable and disable need a Renderer, a Collider or a Behaviour; other components such
				// as Transform throw InvalidCastException here.
				case eUPGameObjectAction.DisableObject:
					if (m_TargetComponent is Renderer) ((Renderer)m_TargetComponent).enabled = false;
					else if (m_TargetComponent is Collider) ((Collider)m_TargetComponent).enabled = false;
					else ((Behaviour)m_TargetComponent).enabled = false;
					break;
				case eUPGameObjectAction.EnableObject:
					if (m_TargetComponent is Renderer) ((Renderer)m_TargetComponent).enabled = true;
					else if (m_TargetComponent is Collider) ((Collider)m_TargetComponent).enabled = true;
					else ((Behaviour)m_TargetComponent).enabled = true;
					break;
				case eUPGameObjectAction.SendMessage:
					// A component's SendMessage reaches every MonoBehaviour on that component's
					// GameObject, not just the target component.
					m_TargetComponent.SendMessage(m_SendMessageMethodName, m_SendMessageValue, m_SendMessageOptions);
					break;
				case eUPGameObjectAction.SendMessageUpwards:
					m_TargetComponent.SendMessageUpwards(m_SendMessageMethodName, m_SendMessageValue, m_SendMessageOptions);
					break;
				}
			}
			else
			{
				UPUtils.LogWarning("UniPlatform (GameObject Action): Component field is null. Please select a Component first.");
				return;
			}
		}
	}
}
