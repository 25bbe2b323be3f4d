/*
 * Runs one queued action after the camera this component sits on has finished rendering.
 */
using UnityEngine;
using System;

public class PGPostRenderCaller : MonoBehaviour {

	public static PGPostRenderCaller inst = null;
	
	private bool call = false;
	private Action Callback;

	void Awake(){
		inst = this;
	}

	void OnDestroy(){
		inst = null;
	}

	void OnPostRender(){
		if(call){
			call = false;
	
			if(Callback != null){
				Callback();
			}
		}
	}

	public void PostRenderMethod(Action action){
		if(action != null){
			// A newer request replaces one still pending, so only the latest action runs.
			Callback = action;

			call = true;
		}
	}
}
