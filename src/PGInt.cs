/*
 * Holds an int stored with a random offset added, so the field never equals the logical value.
 * Value subtracts the offset on read and calls an optional callback with the plain value on every
 * write. Arithmetic operators return new instances without a callback, while -- changes the
 * instance in place and fires its callback.
 */
using UnityEngine;
using System;

public class PGInt {
	/// <summary>
	/// The offset is drawn from 1234 to 9998, since Next excludes its upper bound. For example,
	/// with sign 5000, Value = 7 stores 5007, and reading it returns 5007 − 5000 = 7.
	/// </summary>
	private int sign = 0;
	private int val = 0;
	private System.Action<int> OnChangeCallback = null;

	public PGInt(){
		Initialize(0, null);
	}

	public PGInt(int i){
		Initialize(i, null);
	}

	public PGInt(System.Action<int> _OnChangeCallback){
		Initialize(0, _OnChangeCallback);
	}

	public PGInt(int i, System.Action<int> _OnChangeCallback){
		Initialize(i, _OnChangeCallback);
	}

	public int Value {
		set {
			// Under default unchecked arithmetic, a value near int.MaxValue wraps on the add and
			// comes back on the subtract.
			this.val = value + this.sign;
			if (OnChangeCallback != null) {
				OnChangeCallback(value);
			}
		}
		get {
			return this.val - this.sign;
		}
	}

	void Initialize(int i, Action<int> _OnChangeCallback){
		System.Random rand = new System.Random ();
		this.sign = rand.Next (1234, 9999);
		// Value is set before the callback is stored, so the initial value passed to a constructor
		// never triggers the callback.
		this.Value = i;
		if(_OnChangeCallback != null){
			OnChangeCallback = _OnChangeCallback;
		}
	}

	~PGInt(){
		OnChangeCallback = null;
	}

	public static implicit operator string(PGInt pgint){
		return pgint.Value.ToString();
	}

	public static implicit operator int(PGInt pgint){
		return pgint.Value;
	}

	public static implicit operator PGInt(int i){
		// Assigning an int to a PGInt variable replaces the object with a new one, which drops any
		// callback the old instance held.
		return new PGInt(i);
	}

	public static PGInt operator +(PGInt i1, PGInt i2){
		return new PGInt(i1.Value + i2.Value);
	}

	public static bool operator >(PGInt i1, int i2){
		return i1.Value > i2;
	}

	public static bool operator >=(PGInt i1, int i2){
		return i1.Value >= i2;
	}

	public static bool operator <(PGInt i1, int i2){
		return i1.Value < i2;
	}

	public static bool operator <=(PGInt i1, int i2){
		return i1.Value <= i2;
	}
	public static bool operator >(PGInt i1, PGInt i2){
		return i1.Value > i2.Value;
	}
	
	public static bool operator >=(PGInt i1, PGInt i2){
		return i1.Value >= i2.Value;
	}
	
	public static bool operator <=(PGInt i1, PGInt i2){
		return i1.Value <= i2.Value;
	}
	
	public static bool operator <(PGInt i1, PGInt i2){
		return i1.Value < i2.Value;
	}

	public static PGInt operator --(PGInt i1){
		i1.Value = i1.Value - 1;
		return i1;
	}

	public static PGInt operator -(PGInt i1, PGInt i2){
		return new PGInt(i1.Value - i2.Value);
	}
	
	public static bool operator ==(PGInt pgint, int i){
		return pgint.Value == i;
	}

	public static bool operator !=(PGInt pgint, int i){
		return pgint.Value != i;
	}

	public static int operator +(PGInt pgint, int i){
		return pgint.Value + i;
	}

}
