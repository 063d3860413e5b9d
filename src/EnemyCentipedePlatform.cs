/*
 * A platform that fades in when the player first touches it. When a centipede laser hits it
 * afterwards, it fades out and destroys its parent; a laser hit before any player visit does
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyCentipedePlatform : MonoBehaviour {
	
	tk2dAnimatedSprite animSprite;
	
	public float destroyTime = 0.3f;
	
	/// <summary>
	/// Set once, so later entries play no fade-in again.
	/// </summary>
	private bool playerEntered;
	
	// Use this for initialization
	void Start () {
		animSprite = transform.parent.GetComponent<tk2dAnimatedSprite>();
	}
	
	void OnTriggerEnter (Collider hit) {
		if(hit.gameObject.tag == "Player" && !playerEntered){
			AudioController.Play("dawnFadePlatformIn", transform);
			animSprite.Play("PlatformFadeCentipede1");
			
			playerEntered = true;
		}
	}
	
	public void LaserHit () {
		if(playerEntered){
			StartCoroutine("FadeOut");
		}
	}
	
	IEnumerator FadeOut () {
		AudioController.Play("dawnFadePlatformOut", transform);
		animSprite.Play("PlatformFadeCentipede2");
		yield return new WaitForSeconds(destroyTime);
		Destroy(transform.parent.gameObject);
	}
	
	void OnDisable () {
		// Stopping the fade coroutine here means a disabled platform is not destroyed by it.
		StopAllCoroutines();
	}
}
