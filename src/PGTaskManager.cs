/*
 * Runs actions after a delay as coroutines on one instance that persists across scenes. Delays use
 * scaled game time through WaitForSeconds or real time through WaitForSecondUnScaled, which
 * ignores Time.timeScale. Delays started with a key are recorded in a pool under a random unique
 * ID, so KillAll can drop every pending action for that key; the coroutine checks the pool when
 * its wait ends and removes its own entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class PGTaskManager : MonoBehaviour
{
	public static PGTaskManager inst = null;

	private Dictionary<string,TaskItem> pool = new Dictionary<string, TaskItem> ();

	/// <summary>
	/// Keeps the first instance; a later one destroys only its own component and leaves its
	/// GameObject in place.
	/// </summary>
	void Awake ()
	{
		if (inst != null) {
			Destroy (this);
			return;
		}
		inst = this;
		DontDestroyOnLoad (this.gameObject);
	}

	public void TimedMethod (float sec, Action action)
	{
		StartCoroutine (_timedMethod (sec, action));
	}


	IEnumerator _timedMethod (float sec, Action action)
	{
		yield return new WaitForSeconds (sec);
		if (action != null) {
			action ();
		}
	}

	public void TimedMethodUnScaledWithID (float sec, string Key, Action action)
	{
		string uniqueKey = PGUtils.GetRandomHexNumber (10);
		TaskItem item = new TaskItem () {
			_uniqueID = uniqueKey,
			_key = Key,
			_aktif = true
		};
		// The random 10-digit hex ID is the dictionary key; if it repeats an entry that is still
		// pending, Add throws ArgumentException.
		pool.Add (item._uniqueID, item);

		StartCoroutine (_timedMethodUnScaled (sec, item._key, item._uniqueID, action));
	}

	public void TimedMethodUnScaled (float sec, Action action)
	{
		StartCoroutine (_timedMethodUnScaled (sec, action));
	}



	IEnumerator _timedMethodUnScaled (float sec, string Key, string UniqueKey, Action action)
	{
		yield return StartCoroutine (WaitForSecondUnScaled (sec));
		if (action != null) {

			// The action runs only if KillAll has not removed the entry and killtask has not
			// cleared its flag.
			if (pool.ContainsKey (UniqueKey) && pool [UniqueKey]._aktif) {
				action ();
			}
		}

		if (pool.ContainsKey (UniqueKey)) {
			pool.Remove (UniqueKey);
		}
	}


	public void KillAll (string Key)
	{
		// IDs are collected first because removing from the dictionary while enumerating it would
		// throw InvalidOperationException.
		List<string> ids = new List<string> ();
		foreach (var item in pool) {
			if (item.Value._key == Key) {
				ids.Add (item.Value._uniqueID);
			}
		}
		ids.PGEach (s => {
			pool.Remove(s);
		});
	}


	void killtask (string UniqueID)
	{
		if (pool.ContainsKey (UniqueID)) {
			pool [UniqueID]._aktif = false;
		}

	}


	IEnumerator _timedMethodUnScaled (float sec, Action action)
	{
		yield return StartCoroutine (WaitForSecondUnScaled (sec));
		if (action != null) {
			action ();
		}
	}

	/// <summary>
	/// Polls real time once per frame; for a sec of zero or less the loop body never runs.
	/// </summary>
	IEnumerator WaitForSecondUnScaled (float sec)
	{
		float wait = Time.realtimeSinceStartup + sec;
		while (wait > Time.realtimeSinceStartup) {
			yield return null;
		}
	}




	public void TimedMethod (float sec, Func<bool> predicate, Action action)
	{
		StartCoroutine (_timedMethod (sec, predicate, action));
	}


	/// <summary>
	/// The predicate is checked once, after the delay, and must not be null; only a true result
	/// runs the action.
	/// </summary>
	IEnumerator _timedMethod (float sec, Func<bool> predicate, Action action)
	{
		yield return new WaitForSeconds (sec);
		if (predicate ()) {
			if (action != null) {
				action ();
			}
		}
	}

	void RemoveTask (string s)
	{
		pool.Remove (s);
	}
}

public class TaskItem
{
	public string _uniqueID;
	public string _key;
	public bool _aktif;
}
