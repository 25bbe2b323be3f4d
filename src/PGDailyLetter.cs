using UnityEngine;

/// <summary>
/// Marks one daily slot; PGBoard reads only its position.
/// </summary>
public class PGDailyLetter : MonoBehaviour {

	GameObject _g;
	Transform _t;

	void Awake()
	{
		_g = gameObject;
		_t = transform;
	}

	void OnDestroy()
	{
		_g = null;
		_t = null;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {	}
}
