/*
 * Puts this object's particle system renderer on the "particle" sorting layer when the object
 * wakes.
 */
using UnityEngine;

public class PGSortedLayer : MonoBehaviour
{
	public int layer;
	
	void Awake()
	{
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "particle";		
	}
}
