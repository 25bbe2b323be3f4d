using UnityEngine;

public class printUV : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Reading .mesh gives this object its own copy of the shared mesh.
        Debug.Log(string.Join(" ", GetComponent<MeshFilter>().mesh.uv));
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
