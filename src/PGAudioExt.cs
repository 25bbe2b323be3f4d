/*
 * Plays an AudioSource at the product of two volume factors, or sets it silent without playing
 * when either factor is not positive.
 */
using UnityEngine;

public static class PGAudioExt
{
	public static void PlayWithVolume(this AudioSource audio, float SelfVol, float BaseVol){
		if (SelfVol > 0 && BaseVol > 0) {			
			// The two 100s cancel, so volume is SelfVol × BaseVol; for example, 0.5 and 0.8 give
			// 0.5/100 × 80 = 0.4.
			audio.volume = (SelfVol / 100) * (BaseVol * 100);
			audio.Play ();
		}else{
			_D.Log("AS is muted!!!");
			audio.volume = 0f;
		}
	}

}
