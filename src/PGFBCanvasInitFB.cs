/*
 * Holds only a PGMultiAlphaTween reference that can be assigned in the Inspector; the class itself
 * runs no code.
 */
using UnityEngine;

public class PGFBCanvasInitFB : MonoBehaviour {
	public PGMultiAlphaTween mtw;

}
