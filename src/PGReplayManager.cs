/*
 * Start and StartRec have empty bodies, so neither does anything when called.
 */
using UnityEngine;

public class PGReplayManager : MonoBehaviour {

	void Start () {
	
	}

	public void StartRec(){

		
	}
}
