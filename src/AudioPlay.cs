/*
 * Plays a named sound through AudioController, or the AudioSource on audioTransform when the name
 * is empty, optionally after a delay from Start. It can also fade that AudioSource in or out in
 * steps.
 */
using UnityEngine;
using System.Collections;

public class AudioPlay : MonoBehaviour {
	public string audioName = string.Empty;
	[SerializeField]
	private string sendMessageOnPlayAudio = string.Empty;
	[SerializeField]
	private bool sendMessage;
	[SerializeField]
	private GameObject objectToSendTo;
	public float timeDelay;
	public bool startWDelay = true, stopAudio = true;
	public Transform audioTransform;
	
	private float maxVol = 1.0f, minVol = 0.0f, curVol;
	
	void Start () {
		// The folies setting is a percentage, halved, so 100 gives a fade-in ceiling of 0.5.
		maxVol = 1 * GameInfo.Instance.VolumeSettingFolies * 0.01f * 0.5f;
		if (audioTransform == null) {
			audioTransform = transform;
		}
		if (startWDelay) {
			Invoke ("PlaySound", timeDelay);
		}
	}
	
	public void PlaySound () {
		// Only the AudioController path stops the earlier sound by name and sends the optional
		// message.
		if (audioName == string.Empty) {
			audioTransform.audio.Play();
		} else {
			if (stopAudio) {
				AudioController.Stop(audioName, 0.2f);
			}
			AudioController.Play (audioName, audioTransform);
			if (sendMessage) {
				objectToSendTo.SendMessage(sendMessageOnPlayAudio);
			}
		}
	}
	
	public void StopSound () {
		if (audioName == string.Empty) {
			audioTransform.audio.Stop();
		} else {
			AudioController.Stop (audioName, 0.2f);
		}
	}
	
	public void SoundName (string theName) {
		audioName = theName;
	}
	
	/// <summary>
	/// A positive step fades in from 0 toward maxVol; otherwise the current volume becomes maxVol
	/// and the fade runs down.
	/// </summary>
	public void StartFadeAudioSource (float fadeStep = -0.1f) {
		if (fadeStep > 0) {
			audioTransform.audio.volume = minVol;
			curVol = minVol;
		} else {
			maxVol = audioTransform.audio.volume;
			curVol = maxVol;
		}
		if (!audioTransform.audio.isPlaying) {
			audioTransform.audio.Play();
		}
		StartCoroutine ("FadeAudioSource", fadeStep);
	}
	
	private IEnumerator FadeAudioSource (float fadeStep) {
		yield return new WaitForSeconds (0.02f);
		// Steps every 0.02 s until the limit is passed; fading in to 0.5 by 0.1 takes about five
		// steps.
		if ((curVol > minVol && fadeStep < 0) || (curVol < maxVol && fadeStep > 0)) {
			curVol += fadeStep;
			audioTransform.audio.volume = curVol;
			StartCoroutine ("FadeAudioSource", fadeStep);
		} else if (curVol < 0) {
			audioTransform.audio.Stop ();
		}
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
