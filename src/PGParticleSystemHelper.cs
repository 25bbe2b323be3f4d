/*
 * Animates and expires one object spawned by PGParticleSystem. Spawn stores the motion values,
 * fires OnSpawn and schedules Despawn after a random lifetime. Update then moves and rotates the
 * object each frame until Despawn fires OnDespawn and destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class PGParticleSystemHelper : MonoBehaviour
{
	public UnityEvent OnSpawn;
	public UnityEvent OnDespawn;

	private PGParticleSystem owner;
	private Vector3 Translate;
	private float TranslateSpeed;
	private Vector3 Rotate;
	private float RotateSpeed;
	private float MinLifetime;
	private float MaxLifetime;

	private bool aktifSelf;
	private float lifeTime;

	private Transform _t;

	void Awake()
	{
		_t = transform;
	}

	public void Spawn(PGParticleSystem _owner,
	                  Vector3 _translate, float _translateSpeed,
	                  Vector3 _rotate, float _rotateSpeed,
	                  float _minLifetime, float _maxLifetime)
	{
		owner = _owner;
		Translate = _translate;
		TranslateSpeed = _translateSpeed;
		Rotate = _rotate;
		RotateSpeed = _rotateSpeed;
		MinLifetime = _minLifetime;
		MaxLifetime = _maxLifetime;
		

		if (OnSpawn != null)
			OnSpawn.Invoke();

		// The lifetime is fixed at spawn, so later BaseSpeed changes do not alter it.
		lifeTime = UnityEngine.Random.Range(MinLifetime, MaxLifetime);
		// The despawn timer keeps running while the owner is inactive, so paused particles still
		// expire on schedule.
		Invoke("Despawn", lifeTime);
		aktifSelf = true;
	}

	public void Despawn()
	{
		if (OnDespawn != null)
			OnDespawn.Invoke();

		aktifSelf = false;
		Destroy(gameObject);
	}

	void Update()
	{
		// Nothing moves before Spawn has run or after Despawn.
		if (aktifSelf && owner.aktif)
		{
			// move
			_t.Translate(Translate*Time.deltaTime*TranslateSpeed*owner.BaseSpeed, Space.World);
			_t.Rotate(Rotate*Time.deltaTime*RotateSpeed*owner.BaseSpeed);
		}
	}
}
