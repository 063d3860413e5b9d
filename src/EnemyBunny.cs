/*
 * Drives a falling bunny that, once armed, explodes into smoke on touching the player or a wall,
 * then fades and destroys its parent object. Drop arms it after a delay, and the trigger handler
 * runs Explode, which schedules SmokeFade.
 */
using UnityEngine;

public class EnemyBunny : MonoBehaviour {

	tk2dAnimatedSprite animSprite;
	public AudioClip[] bunnyAudio;

	public float smokeSize = 2.1f;

	public float smokeTimeMin = 5f;
	public float smokeTimeAddRand = 1f;

	public float animSpeed = 1f;
	public float turnOnExpTriggerTime = 0.5f;

	/// <summary>
	/// Stays false until the CanExp invoke, so contact just after Drop does nothing.
	/// </summary>
	bool canExp;
	
	// Use this for initialization
	void Start () {
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		animation["EnemyBunny_anim"].speed = animSpeed;
	}
	
	void OnTriggerEnter (Collider hit) {
		if(hit.gameObject.tag == "Player" || hit.gameObject.tag == "Wall"){
			if(canExp){
				// Switches from this collider to the first child's collider for the explosion.
				gameObject.collider.enabled = false;
				transform.GetChild(0).collider.enabled = true;
				animation.Stop();
				Explode();
			}
			
			
		}
	}
	
	void Explode () {
		// Cleared so further trigger contacts cannot explode it again.
		canExp = false;
		if(GetComponent<RotateToObject>()){
			Destroy(GetComponent<RotateToObject>());
			transform.eulerAngles = new Vector3(0,0,0);
		}
		audio.clip = bunnyAudio[0];
		audio.Play();
		transform.position = new Vector3(transform.position.x, transform.position.y, -3.1f);
		animSprite.Play("EnemyBunnyExp");

		animSprite.scale = new Vector3(smokeSize,smokeSize,1);
		// With the defaults the smoke lasts between 5 and 6 seconds before fading.
		Invoke("SmokeFade", smokeTimeMin + Random.Range(0, smokeTimeAddRand));
	}
	
	void SmokeFade () {
		animSprite.Play("EnemyBunnyFade");
		Destroy(transform.parent.gameObject, 0.5f);
	}
	
	public void Drop () {
		// Picks clip 1, 2 or 3, since the integer upper bound is exclusive; clip 0 is kept for the
		// explosion.
		audio.clip = bunnyAudio[Random.Range(1,4)];
		audio.Play();
		animSprite.Play("EnemyBunnyFall");
		animation.Play();
		Invoke("CanExp", turnOnExpTriggerTime);
	}
	
	void CanExp () {
		canExp = true;
	}
}
