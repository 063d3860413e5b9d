/*
 * When the player enters, plays a sound and both side pieces' animations, then on a timed sequence
 * fires two smoke bursts with screen shake, detaches the breakable wall and turns on its trigger.
 * Disabling the collider makes the event run once.
 */
using UnityEngine;
using System.Collections;

public class CrushEventDay2 : MonoBehaviour 
{
	public Transform breakableWall;
	public GameObject breakableWallTrigger;
	public GameObject leftPiece;
	public GameObject rightPiece;
	public GameObject[] smokeExplosions;
	private int smokeNum;

	void OnTriggerEnter (Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{	
			audio.Play ();
			StartCoroutine("StartEvent");
			this.gameObject.collider.enabled = false;
		}
	}

	public IEnumerator StartEvent(){
		leftPiece.animation.Play ();
		rightPiece.animation.Play ();
		yield return new WaitForSeconds(1.8f);
		SmokeExplosion ();
		yield return new WaitForSeconds(1.2f);
		breakableWall.parent = null;
		yield return new WaitForSeconds(2f);
		breakableWallTrigger.SetActive(true);
		yield return new WaitForSeconds(1.1f);
		SmokeExplosion ();

	}

	void SmokeExplosion(){
		Aaru.Instance.ScreenShake(1f, 0.3f , 0.03f);
		// smokeNum advances on each call, so smokeExplosions needs at least two entries.
		smokeExplosions [smokeNum].SetActive (true);
		smokeNum++;
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

}
