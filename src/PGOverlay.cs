/*
 * Shows and hides a general overlay and an ad overlay. HideADOverlay runs the callback that
 * ShowADOverlay stored.
 */
using UnityEngine;
using System;

public class PGOverlay : MonoBehaviour {

	public static PGOverlay inst = null;

	public GameObject OverlayGO;
	public GameObject ADOverlayGO;

	public Action callback;

	void Awake(){
		inst = this;
	}

	void OnDestroy(){
		inst = null;
	}

	public void Show(){
		OverlayGO.SetActive(true);
	}

	public void Hide(){
		OverlayGO.SetActive(false);
	}

	public void ShowADOverlay(Action _callBack){
		// Cleared on every show, so passing null discards any earlier callback. The callback is
		// not cleared after it runs, so hiding again repeats it.
		callback = null;

		ADOverlayGO.SetActive(true);
		if(_callBack != null){
			callback = _callBack;
		}

	}

	public void HideADOverlay(){
		ADOverlayGO.SetActive(false);

		if(callback != null){
			callback();
		}
	}
}
