/*
 * A tappable letter tile that shows one character and, when tapped, joins or leaves the board's
 * suggestion list.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class PGDailyLetterB : MonoBehaviour {

	GameObject _g;
	Transform _t;
	public  Transform Owner;
	public  char Letter;
	public bool isSuggested;

	public bool isFloating = false;

	public TextMeshPro tmLetter;

	void Awake(){
		_g = gameObject;
		_t = transform;
	}
	void OnDestroy(){
		_g = null;
		_t = null;
	}

	/// <summary>
	/// Floating tiles ignore taps; otherwise isSuggested decides whether the board adds or removes
	/// this tile.
	/// </summary>
	void OnTap(){
		if (isFloating)
			return;
		if (!isSuggested)
			PGBoard.inst.addToSuggestList (this);
		else
			PGBoard.inst.removeFromSuggestList (this);
	}
	public void Setup(char item,Transform o){
		Owner = o;
		tmLetter.text = item.ToString ();
		Letter = item;
	}



}
