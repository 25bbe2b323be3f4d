/*
 * Keeps a ulong with a random offset added in storage, and Value takes it off again on read. Each
 * write to Value passes the plain value to an optional callback. The constructor's initial value
 * is set before the callback is attached, so it does not fire it. Sum and difference build new
 * instances that have no callback, while -- writes back to the same instance and so notifies its
 * callback.
 */
using UnityEngine;
using System;

public class PGLong {
	private ulong sign = 0;
	private ulong val = 0;
	private System.Action<ulong> OnChangeCallback = null;
	
	public PGLong(){
		Initialize(0, null);
	}
	
	public PGLong(ulong i){
		Initialize(i, null);
	}
	
	public PGLong(System.Action<ulong> _OnChangeCallback){
		Initialize(0, _OnChangeCallback);
	}
	
	public PGLong(ulong i, System.Action<ulong> _OnChangeCallback){
		Initialize(i, _OnChangeCallback);
	}
	
	public ulong Value {
		set {
			this.val = value + this.sign;
			if (OnChangeCallback != null) {
				OnChangeCallback(value);
			}
		}
		get {
			return this.val - this.sign;
		}
	}
	
	void Initialize(ulong i, Action<ulong> _OnChangeCallback){
		System.Random rand = new System.Random ();
		// The int from Next, between 1234 and 9998, is widened to ulong. For example, with sign
		// 2000, Value = 50 stores 2050.
		this.sign = (ulong)rand.Next (1234, 9999);
		this.Value = i;
		if(_OnChangeCallback != null){
			OnChangeCallback = _OnChangeCallback;
		}
	}
	
	~PGLong(){
		OnChangeCallback = null;
	}
	
	/// <summary>
	/// There is no implicit conversion to ulong, so numeric reads go through Value or the ulong
	/// operators below.
	/// </summary>
	public static implicit operator string(PGLong pgulong){
		return pgulong.Value.ToString();
	}
	
	/// <summary>
	/// Converting a ulong creates a separate instance with its own offset and no callback.
	/// </summary>
	public static implicit operator PGLong(ulong i){
		return new PGLong(i);
	}
		
	public static PGLong operator +(PGLong i1, PGLong i2){
		return new PGLong(i1.Value + i2.Value);
	}
	
	public static bool operator >(PGLong i1, ulong i2){
		return i1.Value > i2;
	}
	
	public static bool operator >=(PGLong i1, ulong i2){
		return i1.Value >= i2;
	}
	
	public static bool operator <(PGLong i1, ulong i2){
		return i1.Value < i2;
	}
	
	public static bool operator <=(PGLong i1, ulong i2){
		return i1.Value <= i2;
	}
	public static bool operator >(PGLong i1, PGLong i2){
		return i1.Value > i2.Value;
	}
	
	public static bool operator >=(PGLong i1, PGLong i2){
		return i1.Value >= i2.Value;
	}
	
	public static bool operator <=(PGLong i1, PGLong i2){
		return i1.Value <= i2.Value;
	}
	
	public static bool operator <(PGLong i1, PGLong i2){
		return i1.Value < i2.Value;
	}
	
	public static PGLong operator --(PGLong i1){
		i1.Value = i1.Value - 1;
		return i1;
	}
	
	public static PGLong operator -(PGLong i1, PGLong i2){
		return new PGLong(i1.Value - i2.Value);
	}
	
	public static bool operator ==(PGLong pgulong, ulong i){
		return pgulong.Value == i;
	}
	
	public static bool operator !=(PGLong pgulong, ulong i){
		return pgulong.Value != i;
	}
	
	/// <summary>
	/// This returns a plain ulong rather than a PGLong, so the result carries no offset or
	/// callback.
	/// </summary>
	public static ulong operator +(PGLong pgulong, ulong i){
		return pgulong.Value + i;
	}
	
}
