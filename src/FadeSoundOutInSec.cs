/*
 * Each time the object is enabled, it waits fadeOutInSec seconds (five by default) and then starts
 * the required AudioFadeAndDestroy fade-out. Disabling the object cancels a wait that has not
 * finished.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioFadeAndDestroy))]
public class FadeSoundOutInSec : MonoBehaviour {

	[SerializeField]
	private float fadeOutInSec = 5;
	
	void OnEnable(){
		
		StartCoroutine ("WaitRoutine");
	}
	
	private IEnumerator WaitRoutine(){
		
		yield return new WaitForSeconds (fadeOutInSec);
		
		gameObject.GetComponent<AudioFadeAndDestroy> ().StartFadeOut ();
	}
	
	
	void OnDisable(){
		
		StopAllCoroutines ();
		
	}
}
