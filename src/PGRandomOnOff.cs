/*
 * Toggles a GameObject on and off with random on and off durations while this component is
 * enabled.
 */
using UnityEngine;
using System;

public class PGRandomOnOff : MonoBehaviour {
	public GameObject go;

	public Vector2 OnStateTime;
	public Vector2 OffStateTime;
	/// <summary>
	/// Each Vector2 holds the minimum in x and the maximum in y.
	/// </summary>
	public float StartDelay;
	
	private bool currState;
	public bool setState(bool value){
		go.SetActive(value);

		return value;
	}

	void OnEnable(){
		Invoke("Run", StartDelay);
	}

	void OnDisable(){
		CancelInvoke("Run");
		// Disabling also leaves the object off, so the first Run after re-enabling turns it on.
		currState = setState(false);
	}

	public void Run(){
		currState = setState(!currState);

		float time = UnityEngine.Random.Range(currState ? OnStateTime.x : OffStateTime.x, currState ? OnStateTime.y : OffStateTime.y);
		Invoke("Run", time);
	}
}
