/*
 * Loads the scene named in m_SceneName with the Unity call chosen by m_Method: normal, async,
 * additive or additive async. A null or empty name only logs a warning. Any other
 * eUPSceneLoadOptions value falls through the switch and loads nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UPA_LoadScene : UPActionBase {
	public string m_SceneName;
	public eUPSceneLoadOptions m_Method;

	public UPA_LoadScene() {
		UP_ActionGUID = "03EEAAA8-220D-4EC7-9B24-2DF2B0455E9E";
		UP_Author = "Belnotor";
		UP_Category = "Scene";
		UP_Description = "Load Scene";
		UP_Name = "Load Scene";
	}

	public override void Execute() {
		base.Execute();
		if(!string.IsNullOrEmpty(m_SceneName))
		{
			switch(m_Method) {
				case eUPSceneLoadOptions.Normal:
					Application.LoadLevel( m_SceneName );
					break;
				case eUPSceneLoadOptions.Async:
					// The async calls return an AsyncOperation that is discarded, so nothing here
					// waits for the load or tracks it.
					Application.LoadLevelAsync( m_SceneName );
					break;
				case eUPSceneLoadOptions.Additive:
					Application.LoadLevelAdditive( m_SceneName );
					break;
				case eUPSceneLoadOptions.AdditiveAsync:
					Application.LoadLevelAdditiveAsync( m_SceneName );
					break;
			}
		}else
		{
			UPUtils.LogWarning("UniPlatform (Load Scene): SceneName field is empty. Please enter a SceneName");
		}


	}
}
