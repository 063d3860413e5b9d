/*
 * Moves a boulder. An animation plays while its platform stands, and GoingRight or GoingLeft
 * record which way it will fall. PlatDestroyed stops the animation, spins the boulder in that
 * direction and starts a fall that never ends on its own, drifting sideways at 1.5 units/s while
 * it speeds up downward.
 */
using UnityEngine;
using System.Collections;

public class DuskBossBoulder : MonoBehaviour {


	private RotateObject rotateScript;

	public bool dir;
	// Use this for initialization
	void Start () {
	
		// Cached in Start, so PlatDestroyed must not run before Start or rotateScript is null.
		rotateScript = gameObject.GetComponent<RotateObject> ();

	}

	public void StartNextAnimation(){

		animation.Play ("Boulder_duskBoss2_anim");
	}


	public void GoingRight(){
		dir = true;
	}

	public void GoingLeft(){
		dir = false;
	}


	public void PlatDestroyed(){

		animation.Stop ();

		if(dir){
			rotateScript.StartRotate ();
		}
		else{
			// This negates the stored speed itself, so each left-going call flips the direction
			// again.
			rotateScript.zRotateSpeed = -rotateScript.zRotateSpeed;
			rotateScript.StartRotate ();

		}


		StartCoroutine ("MoveDown");

	}

	private IEnumerator MoveDown(){

		float fallSpeed = 0.02f;

		transform.position = new Vector3 (transform.position.x, transform.position.y, -2f);


			while(true){
			if(dir)
			{
				// The z step of -2 per second brings the boulder slowly towards the camera.
				transform.position += new Vector3(1.5f * Time.deltaTime,-fallSpeed * Time.deltaTime,-2f * Time.deltaTime);
			}
			
			else
			{
				transform.position += new Vector3(-1.5f * Time.deltaTime,-fallSpeed * Time.deltaTime,-2f * Time.deltaTime);
			
			}
				// The fall speed grows by 0.02 per frame rather than per second: after 50 frames
				// it is 1.02 units/s, so the drop depends on frame rate.
				fallSpeed += 0.02f;
				yield return null;
			}
		
	}
	
	void OnDisable(){
		
		// The endless MoveDown loop is stopped only here or by destroying the object.
		StopAllCoroutines ();
	}
}
