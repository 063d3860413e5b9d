/*
 * When an object named "ElectricityBall" enters, a timed coroutine briefly turns on a death zone
 * and an electricity effect with sound, then switches both off; disabling the object stops the
 * sequence.
 */
using UnityEngine;
using System.Collections;

public class Night2_WheelHole : MonoBehaviour 
{
	public GameObject electrcityObject;
	public GameObject holeDeathZone;

	private void OnTriggerEnter (Collider hit) 
	{
		if(hit.gameObject.name == "ElectricityBall")
		{
			StartCoroutine("ShutDown");
		}
	}
	
	private IEnumerator ShutDown()
	{
		holeDeathZone.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		audio.Play();
		electrcityObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);
		holeDeathZone.SetActive(false);
        yield return new WaitForSeconds(0.2f);
		electrcityObject.SetActive(false);
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
