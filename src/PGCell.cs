/*
 * Holds one grid slot's ID, filled flag and letter; SetState forwards highlighting to the letter
 * when present.
 */
using UnityEngine;

public class PGCell : MonoBehaviour {
	public int CellID;
	public bool isFilled;
	public PGLetter Letter;
	
	Transform _t;
	
	void Awake()
	{
		_t = transform;
	}
	
	void OnDestroy()
	{
		_t = null;
	}
	
	public void SetState(bool value)
	{
		if(Letter != null)
		Letter.SetActive (value);
	}
}
