/*
 * A platform present only at the matching saved checkpoint, or always when checkPointNumber is -1.
 * When the player leaves, it plays its sprite and fade sound and is removed 0.2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class DisappearPlatformCheckpoint : MonoBehaviour {	
	
	public int checkPointNumber;
	private tk2dAnimatedSprite animSprite;

	void Awake() {
		if( GameInfo.Instance.CheckPointNumber != checkPointNumber && checkPointNumber != -1 )
			Destroy( transform.parent.gameObject );
	}
	void Start()
	{
		animSprite = transform.parent.GetComponent<tk2dAnimatedSprite>();
	}


	void OnTriggerExit (Collider hit) {
		if(hit.gameObject.tag == "Player")
		{
			StartCoroutine ("FadeOut");
		}
	}

	IEnumerator FadeOut()
	{
		animSprite.Play();
		AudioController.Play( "dawnFadePlatformOut", transform );
		yield return new WaitForSeconds(0.2f);
		Destroy( transform.parent.gameObject );
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}

}
