/*
 * Removes a platform soon after the player leaves its trigger. The trigger sits on a child object,
 * so it plays the parent's sprite animation and a sound, then destroys the parent 0.2 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class DisappearPlatformDawnBoss : MonoBehaviour
{
	private tk2dAnimatedSprite animSprite;
	
	void Awake()
	{
	}
		
	// Use this for initialization
	void Start () 
	{
		animSprite = transform.parent.GetComponent<tk2dAnimatedSprite>();
	}
	
	void OnTriggerExit(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			StartCoroutine("FadeOut");
		}
	}
	
	private IEnumerator FadeOut()
	{
		animSprite.Play();
		AudioController.Play ("dawnFadePlatformOut", transform);
		yield return new WaitForSeconds(0.2f);
		Destroy(transform.parent.gameObject);
	}
	
	void OnDisable ()
	{
		// If the object is disabled during the 0.2-second wait, the pending destroy is cancelled.
		StopAllCoroutines();
	}
}
