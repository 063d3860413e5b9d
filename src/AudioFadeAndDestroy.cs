/*
 * Keeps a sound object alive across scene loads, then fades its volume out and destroys it. This
 * happens on request or when a different scene loads, or on any load when fadeOnSameLevel is set.
 */
using UnityEngine;
using System.Collections;

public class AudioFadeAndDestroy : MonoBehaviour {
	
	public bool fadeOnSameLevel;
	public float fadeStep = 0.1f;
	public string newName = "AudioToBeDestroyed";
	
	private int theLevel;
	private float audioVolume = 1.0f;
	private bool fadingOut;
	private float startingTimer;
	
	void Awake () {
		theLevel = Application.loadedLevel;
		DontDestroyOnLoad (gameObject);
		
		startingTimer = Time.time;
	}
	
	void Start () {
		gameObject.name = newName;
		audioVolume = audio.volume;		
	}
	
	public void StartFadeOut () {
		fadingOut = true;
		StartCoroutine ("FadeOut");
	}
	
	/// <summary>
	/// Lowers the volume by fadeStep every 0.02 s; from 1.0 with the default 0.1 that is about ten
	/// steps before destruction.
	/// </summary>
	private IEnumerator FadeOut () {
		yield return new WaitForSeconds (0.02f);
		if (audioVolume <= 0) {
			Destroy (gameObject);
		} else {
			audioVolume -= fadeStep;
			audio.volume = audioVolume;
			StartCoroutine ("FadeOut");
		}
	}
	
	void OnLevelWasLoaded (int level) {
		// Loads within one second of Awake are ignored; an already silent source is destroyed
		// right away.
		if (Time.time - startingTimer > 1) {
			if (theLevel != level || fadeOnSameLevel) {
				if (!fadingOut) {
					audioVolume = audio.volume;
					if (audioVolume > 0) {
						StopCoroutine ("FadeOut");
						fadingOut = true;
						StartCoroutine ("FadeOut");
					} else {
						Destroy (gameObject);
					}
				}
			}
		}
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
