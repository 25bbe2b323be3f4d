/*
 * Plays background music by list index and sound effects by string key, adding a fresh AudioSource
 * to this GameObject for each call. A static field points at the live instance so other code can
 * reach it. Effects are removed after their clip ends, while music added with the default
 * destroy=false stays attached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PGAudioManager : MonoBehaviour {
	public bool SoundFX = true;
	public bool Music = true;
	public List<PGSoundFXItem> SoundFXDB = new List<PGSoundFXItem>();
	public List<AudioClip> MusicDB = new List<AudioClip>();

	public static PGAudioManager inst = null;

	void Awake(){
		inst = this;
	}

	void OnDestroy(){
		// Only clears the static field if it still points here, so a newer instance set by its own
		// Awake is left in place.
		if (inst == this)
			inst = null;
	}

	public void PlayBGMusic(int idx, bool destroy = false, bool loop = true){
		// An index equal to or above MusicDB.Count plays nothing.
		if (idx < MusicDB.Count) {
			PlayClip(MusicDB[idx], destroy, loop, 1f, 1f);	
		}
	}

	public void PlayFX(string FXKey, float volume = 1f, float pitch = 1f){
		// The first item whose Key matches wins; an unknown key plays nothing.
		for (int i=0; i<SoundFXDB.Count; i++) {
			PGSoundFXItem item = SoundFXDB[i];
			if(item.Key.Equals(FXKey)){
				PlayClip(item.Clip, true, false, volume, pitch);
				return;
			}
		}
	}

	void PlayClip(AudioClip audioClip, bool destroy, bool loop, float volume = 1f, float pitch = 1f){
		AudioSource auSo=gameObject.AddComponent<AudioSource>();
		auSo.playOnAwake=false;
		auSo.clip =audioClip;
		auSo.loop=loop;
		auSo.pitch=pitch;
		auSo.volume=volume;
		auSo.Play();
		if(destroy){
			// Removing the component 0.3 s after the clip length leaves a margin so the tail is
			// not cut off.
			Destroy(auSo, audioClip.length+0.3f);
		}
	}	
}

[Serializable]
public class PGSoundFXItem{
	[SerializeField] public string Key;
	[SerializeField] public AudioClip Clip;
}
