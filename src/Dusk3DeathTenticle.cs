using UnityEngine;
using System.Collections;

/// <summary>
/// While the player is in the trigger, plays the tentacle animation and then the smoke sprite 1.9
/// seconds later. After another 3.5 seconds, the cycle repeats if the player is still inside.
/// </summary>
public class Dusk3DeathTenticle : MonoBehaviour
{
	private bool isInside;
	public Animation theAnim;
	public tk2dAnimatedSprite smokeAnim;
	
	private void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			isInside = true;
			PlayAnim();
		}
	}
	
	private void OnTriggerExit(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			isInside = false;
		}
	}
	
	private void PlayAnim()
	{
		// Entering while the animation is playing does not restart it.
		if (!theAnim.isPlaying)
		{
			theAnim.Play();
			StartCoroutine("PlayAgain");
		}
	}
	
	private IEnumerator PlayAgain()
	{
		yield return new WaitForSeconds(1.9f);	
		smokeAnim.Play();
		yield return new WaitForSeconds(3.5f);
		if (isInside)
		{
			PlayAnim();
		}
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
}
