/*
 * Shows today's day of the month and weekday name on a daily puzzle icon. Start draws them once,
 * and the handler for the settings' UI language change repeats the same UpdateDate call so the
 * weekday name follows the language.
 */
using UnityEngine;
using I2.Loc;
using System;
using UnityEngine.SocialPlatforms;
using TMPro;

public class PGDailyPuzzleIconController : MonoBehaviour {

	public static PGDailyPuzzleIconController inst = null;

	public TextMeshPro tmBase;
	public TextMeshPro tmDay;
	public TextMeshPro tmDayName;

	/// <summary>
	/// Subscribes here and unsubscribes in OnDestroy, so a destroyed icon is not left on the
	/// settings event's invocation list.
	/// </summary>
	void Awake(){
		inst = this;
		PGSettings.inst.OnUILanguageChange += OnUILanguageChange;
	}
	void OnDestroy(){
		inst = null;
		PGSettings.inst.OnUILanguageChange -= OnUILanguageChange;
	}
	// Use this for initialization
	void Start () {
		UpdateDate ();
	}

	void OnUILanguageChange(eLanguage Lang){
		UpdateDate ();
	}

	public void UpdateDate(){
		// Uses the device's local clock through DateTime.Now.
		int day = DateTime.Now.Day;
		string dayname = GetDayName (DateTime.Now.DayOfWeek, PGSettings.inst.GameLanguage);
		tmDay.text = day.ToString ();
		tmDayName.text = dayname;
	}

	/// <summary>
	/// Only English and Turkish have names; any other language falls through to an empty string,
	/// which leaves the label blank.
	/// </summary>
	public string GetDayName(DayOfWeek day,eLanguage lang){
		if (lang == eLanguage.English) {
			switch (day) {  
			case DayOfWeek.Sunday:  
				return "Sunday";  
			case DayOfWeek.Monday:  
				return "Monday";  
			case DayOfWeek.Tuesday:  
				return "Tuesday";  
			case DayOfWeek.Wednesday:  
				return "Wednesday";  
			case DayOfWeek.Thursday:  
				return "Thursday";  
			case DayOfWeek.Friday:  
				return "Friday";  
			case DayOfWeek.Saturday:  
				return "Saturday";  
			} 
		} else if (lang == eLanguage.Turkish) {
			switch (day) {  
			case DayOfWeek.Sunday:  
				return "Pazar";  
			case DayOfWeek.Monday:  
				return "Pazartesi";  
			case DayOfWeek.Tuesday:  
				return "Salı";  
			case DayOfWeek.Wednesday:  
				return "Çarşamba";  
			case DayOfWeek.Thursday:  
				return "Perşembe";  
			case DayOfWeek.Friday:  
				return "Cuma";  
			case DayOfWeek.Saturday:  
				return "Cumartesi";  
			} 
		}
		return string.Empty;
	}

}
