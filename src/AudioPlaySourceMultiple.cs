/*
 * Plays one of several clips on audioTransform's AudioSource (this object by default), stopping
 * whatever was playing first. playOnEnable starts clip 0 on every enable, and clipNum must index
 * audioClips.
 */
using UnityEngine;

public class AudioPlaySourceMultiple : MonoBehaviour {

	public bool playOnEnable;
	public AudioClip[] audioClips;
	public Transform audioTransform;
	
	private int currentClip = -1;
	
	void Awake () {
		if (audioTransform == null) {
			audioTransform = transform;
		}
	}
	
	void OnEnable () {
		if(playOnEnable) {
			PlaySound (0);
		}
	}
	
	public void PlaySound(int clipNum = 0) {
		if (audioTransform.audio.isPlaying) {
			StopSound ();
		}
		
		if (currentClip != clipNum) {
			audioTransform.audio.clip = audioClips[clipNum];
		}
		
		audioTransform.audio.Play();
	}
	
	public void StopSound () {
		audioTransform.audio.Stop();
	}
}
