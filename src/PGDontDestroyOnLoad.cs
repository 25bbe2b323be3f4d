/*
 * Keeps its GameObject alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class PGDontDestroyOnLoad : MonoBehaviour {
	void Awake(){
		DontDestroyOnLoad (gameObject);
	}
}
