/*
 * Sets its text to a random letter from PGUtils, passing whether the game language is Turkish.
 */
using UnityEngine;
using TMPro;

public class PGDekorRandomChar : MonoBehaviour {
	public TextMeshPro tmChar;
	public void RandomChar(){
		tmChar.text = PGUtils.GetRandomAlpha (PGSettings.inst.GameLanguage == eLanguage.Turkish);
	}
}
