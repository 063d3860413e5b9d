/*
 * Plays audioObject's AudioSource while the player is inside this trigger and stops it when the
 * player leaves. With bulletTriggerPlay set, bullets can also start it but never stop it.
 */
using UnityEngine;

public class AudioSourceTrigger : MonoBehaviour {
	
	public GameObject audioObject;
	public bool bulletTriggerPlay;
	
	void Start () {
		if (audioObject == null) {
			audioObject = gameObject;	
		}
	}
	
	void OnTriggerEnter (Collider hit) {
		if (hit.gameObject.tag == "Player") {
			audioObject.audio.Play ();
		}
		if (hit.gameObject.tag == "Bullet" && bulletTriggerPlay) {
			audioObject.audio.Play ();
		}
	}
	
	void OnTriggerExit (Collider hit) {
		if (hit.gameObject.tag == "Player") {
			audioObject.audio.Stop ();
		}
	}
}
