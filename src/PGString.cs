/*
 * Offers four constructors that take an optional initial string and an optional change callback.
 * Each passes both to one Initialize method, with an empty string and null as the defaults.
 */
using UnityEngine;
using System;

public class PGString {
	public PGString(){
		Initialize(string.Empty, null);
	}
	
	public PGString(string s){
		Initialize(s, null);
	}
	
	public PGString(System.Action<string> _OnChangeCallback){
		Initialize(string.Empty, _OnChangeCallback);
	}
	
	public PGString(string s, System.Action<string> _OnChangeCallback){
		Initialize(s, _OnChangeCallback);
	}
	
	void Initialize(string s, Action<string> _OnChangeCallback){
		
	}

}
