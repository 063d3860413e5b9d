/*
 * Gives each bridge-explosion sprite its own look. On Awake it picks clip Bridge_Explosion1 or 2,
 * moves the sprite by up to 0.2 on each axis and picks a frame rate from 19 to 24. Each enable
 * plays the clip after a random delay of up to half a second.
 */
using UnityEngine;
using System.Collections;

public class PlayBridgeAnimSmokeSoon : MonoBehaviour {

	private tk2dSpriteAnimationClip myClip;

	private tk2dAnimatedSprite myAnim;

	private float frameRate;

	// Use this for initialization
	void Awake () {

		// The integer Random.Range excludes its maximum, so the suffix is 1 or 2.
		myClip = GetComponent<tk2dAnimatedSprite> ().GetClipByName ("Bridge_Explosion" + Random.Range (1, 3));
		transform.position += new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),0);
		myAnim = GetComponent<tk2dAnimatedSprite> ();
		frameRate = Random.Range (19f, 24f);

	}


	void OnEnable(){

		StartCoroutine ("playAnimAfterRandomTime", Random.Range (0f, 0.5f));
		
		
	}

	private IEnumerator playAnimAfterRandomTime(float randTime){
		
		
		
		yield return new WaitForSeconds (randTime);
		
		// Plays from frame 0 at the frame rate chosen once in Awake.
		myAnim.Play (myClip, 0, frameRate);
		
		
	}
	
	
	void OnDisable(){
		
		StopAllCoroutines ();
		
	}
}
