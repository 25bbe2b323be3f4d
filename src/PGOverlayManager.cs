/*
 * Drives a modal loading overlay. ShowOverlay resets it to the spinner and can start a timeout
 * counted in FixedUpdate. UpdateStatus, or the timeout itself, swaps the spinner for a status text
 * and an optional continue button.
 */
using UnityEngine;

public class PGOverlayManager : MonoBehaviour {

	public static PGOverlayManager inst = null;
	
	public GameObject OverlayParent;
	public GameObject LoadingSprite;
	public TMPro.TextMeshPro tmStatus;
	public GameObject ContinueButton;
	private bool isTimeOutEnabled = false;
	private bool isOpened = false;
	
	public float fTimeOut = 20;
	private float _timer = 0;
	void Awake(){
		inst = this;
	}
	
	void Start () 
	{
	
	}

	void OnDestroy(){
		inst = null;
	}

	/// <summary>
	/// The timeout value is stored even when the timeout is disabled, so a later startTimer call
	/// overrides it.
	/// </summary>
	public void ShowOverlay(bool _isTimeOutEnabled = false, float timeout = 20f){
		fTimeOut = timeout;
		_timer = 0f;
		
		isTimeOutEnabled = _isTimeOutEnabled;
		isOpened = true;
		ResetOverlay();
		OverlayParent.SetActive(true);
	}

	public void HideOverlay(){
		OverlayParent.SetActive(false);
		
		isOpened = false;
	}
	
	public void ResetOverlay()
	{
		LoadingSprite.SetActive(true);
		tmStatus.gameObject.SetActive(false);
		ContinueButton.SetActive(false);
	}

	public void UpdateStatus(string str, bool continueButton){
		// Status changes are ignored while closed. HideOverlay does not stop the timer, but a
		// timeout that expires after hiding therefore shows nothing.
		if(isOpened){
			// Any status update cancels a pending timeout, so the timeout message cannot overwrite
			// a real result.
			disableTimer();
			
			tmStatus.gameObject.SetActive(true);
			LoadingSprite.SetActive(false);
			tmStatus.text = str;
			ContinueButton.SetActive(continueButton);
		}
	}
	
	void FixedUpdate()
	{
		if(isTimeOutEnabled){
			_timer += Time.fixedDeltaTime;
			
			// The flag is cleared before showing the message, so the timeout fires only once per
			// start.
			if(_timer >= fTimeOut){
				isTimeOutEnabled = false;
				_timer = 0;
				ShowTimeOuted();
			}
		}
	}
	
	public void ShowTimeOuted(){
		UpdateStatus(PGLocalization.inst.GetString("TIMEOUT"), true);
	}

	public void disableTimer()
	{
		_timer = 0f;
		isTimeOutEnabled = false;
	}

	public void startTimer(float time){
		_timer = 0;
		fTimeOut = time;
		isTimeOutEnabled = true;
	}
}
