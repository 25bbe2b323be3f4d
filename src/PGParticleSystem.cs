/*
 * Spawns random prefabs at a fixed rate in FixedUpdate. Each spawned object gets a random scale,
 * position and rotation within the configured ranges. It then receives random motion and lifetime
 * values through its PGParticleSystemHelper, which moves the object and destroys it. BaseSpeed
 * scales the spawn interval, the lifetimes and, live, the motion of every object already spawned.
 * Clearing aktif stops both spawning and motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PGParticleSystem : MonoBehaviour
{
	[Header("PARTICLE SYSTEM")]
	public bool aktif = true;
	
	[Header("BASE SPEED")]
	public float BaseSpeed = 1f;
	
	[Header("SPAWN SETTINGS")]
	public List<GameObject> PrefabList = new List<GameObject>();
	public int SpawnPerSecond = 10;
	public bool UseLocalCoordinate;
	
	public Vector3 MinPosition = -Vector3.zero;
	public Vector3 MaxPosition = Vector3.zero;
	public Vector3 MinRotation = Vector3.zero;
	public Vector3 MaxRotation = Vector3.zero;
	public float MinScale;
	public float MaxScale;

	[Header("RUNTIME SETTINGS")]
	public Vector3 MinTranslate;
	public Vector3 MaxTranslate;
	public float MinTranslateSpeed;
	public float MaxTranslateSpeed;
	public Vector3 MinRotate;
	public Vector3 MaxRotate;
	public float MinRotateSpeed;
	public float MaxRotateSpeed;
	public float MinLifetime;
	public float MaxLifetime;

	/// <summary>
	/// Number of frames between emissions at BaseSpeed 1. It is computed with integer division from
	/// 50, so rates above 50 a second give 0.
	/// </summary>
	private int spawntime;

	void Awake()
	{
		if (SpawnPerSecond == 0)
		{
			Debug.Log("SpawnPerSecond is must be greater than 0");
			// Zero would make the division below throw, so it falls back to 10 a second.
			SpawnPerSecond = 10;
		}

		spawntime = 50/SpawnPerSecond;

		if (PrefabList.Count == 0)
		{
			Debug.Log("Prefab list cannot be empty");
			// Disabling keeps FixedUpdate from indexing an empty list.
			aktif = false;
		}
	}

	void FixedUpdate()
	{
		// Emits when frameCount is a multiple of ceil(spawntime / BaseSpeed), at least 1, e.g. 10 a
		// second at 1 gives every 5th frame, and a spawntime of 0 every frame.
		if (aktif && Time.frameCount%Mathf.Max(1, Mathf.CeilToInt(spawntime/BaseSpeed)) == 0)
			EmitPrefab();
	}

	public void EmitPrefab()
	{
		GameObject randomPrefab = getRandomPrefabFromList();
		
		GameObject targetObj = Instantiate(randomPrefab);
		// Parents each instance to this emitter. With UseLocalCoordinate, the positions and
		// rotations set below are then relative to it.
		targetObj.transform.SetParent(this.transform);
		
		// The prefab must carry this component, since Spawn is called on it unconditionally below.
		PGParticleSystemHelper helper = targetObj.GetComponent<PGParticleSystemHelper>();
		
		// apply scale
		if (MinScale != 1 || MaxScale != 1)
		{
			var ranScale = UnityEngine.Random.Range(MinScale, MaxScale);
			targetObj.transform.localScale = new Vector3(ranScale, ranScale, ranScale);
		}
		
		// apply position
		var v3position = PGUtils.RandomV3(MinPosition, MaxPosition);
		if (UseLocalCoordinate)
			targetObj.transform.localPosition = v3position;
		else
			targetObj.transform.position = v3position;
		
		// apply rotation
		if (MinRotation != Vector3.zero || MaxRotation != Vector3.zero)
		{
			Vector3 v3rotation = PGUtils.RandomV3(MinRotation, MaxRotation);
			if (UseLocalCoordinate)
				targetObj.transform.localEulerAngles = v3rotation;
			else
				targetObj.transform.eulerAngles = v3rotation;
		}
		
		// setup runtime settings
		float translateSpeed = UnityEngine.Random.Range(MinTranslateSpeed, MaxTranslateSpeed);
		float rotateSpeed = UnityEngine.Random.Range(MinRotateSpeed, MaxRotateSpeed);
		Vector3 Translate = PGUtils.RandomV3(MinTranslate, MaxTranslate);
		Vector3 Rotate = PGUtils.RandomV3(MinRotate, MaxRotate);
		// A faster BaseSpeed shortens lifetimes; at BaseSpeed 2, a range of 2 to 4 seconds becomes
		// 1 to 2.
		float minLifetime = MinLifetime/BaseSpeed;
		float maxLifetime = MaxLifetime/BaseSpeed;
		
		helper.Spawn(this, Translate, translateSpeed, Rotate, rotateSpeed, minLifetime, maxLifetime);
	}

	GameObject getRandomPrefabFromList()
	{
		// The int overload of Random.Range excludes the maximum, so any index from 0 to Count−1
		// can be picked.
		int randomItem = UnityEngine.Random.Range(0, PrefabList.Count);
		return PrefabList[randomItem];
	}
}
