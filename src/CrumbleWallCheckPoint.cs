/*
 * A wall that exists only at the matching saved checkpoint, or always when checkPointNumber is -1,
 * and crumbles 0.2 seconds after the player leaves its trigger.
 */
using UnityEngine;
using System.Collections;

public class CrumbleWallCheckPoint : MonoBehaviour {	
	
	public int checkPointNumber;
	public GameObject staticCrumbleWallParent;
	public GameObject animCrumbleWallParent;
	public GameObject animCracksParent;
	
	void Awake() {
		if( GameInfo.Instance.CheckPointNumber != checkPointNumber && checkPointNumber != -1 )
			Destroy( transform.parent.gameObject );
	}


	void OnTriggerExit (Collider hit) {
		if(hit.gameObject.tag == "Player")		// Since this was exiting, you couldn't hit hard enough to crumble the wall.
		{
			StartCoroutine ("FadeOut");
		}
	}

	IEnumerator FadeOut()
	{
		// Turning the collider off first stops a second exit from starting the fade again.
		this.collider.enabled = false;
		if(animCracksParent != null)
			animCracksParent.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		AudioController.Play( "crumbleWall", transform );
		Destroy( staticCrumbleWallParent, 0.1f );
		Destroy( animCracksParent );
		animCrumbleWallParent.SetActive(true);
		Destroy( transform.parent.gameObject, 0.9f );
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}

}
