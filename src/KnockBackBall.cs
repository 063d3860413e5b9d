/*
 * Pushes the player away from the ball once it touches them, after an arming delay. The static
 * aaruImmune flag, set briefly by DawnTangle, turns the push off for every ball. The ball plays
 * its appear animation when enabled and destroys itself if its y rises above 0.
 */
using UnityEngine;

public class KnockBackBall : MonoBehaviour 
{
	#region VARIABLES
	public static bool aaruImmune = false;
	[SerializeField]
	private float pushBackForce;
	[SerializeField]
	private Transform dummyAimer;
	[SerializeField]
	private GameObject graphicsObject;
	private tk2dAnimatedSprite anim;
	private bool isAnticipating;
	private float timeFromSpawn;
	[SerializeField]
	private float CanTriggerAfterSeconds = 1;
	#endregion
	#region METHODS

	void Start () 
	{
		anim = GetComponent<tk2dAnimatedSprite>();
		timeFromSpawn = Time.time;
	}

	void Update ()
	{
		if(transform.position.y > 0)
		{
			Destroy(gameObject);
		}
	}

	private void KnockBack()
	{
		if(!aaruImmune)
		{
			// dummyAimer is turned from the ball toward the player, who is pushed along it.
			Vector3 toPlayer = Aaru.Instance.transform.position - transform.position;
			// The z difference is dropped so the push stays in the XY plane, and the right vector
			// it yields is unit length; example: toPlayer (3, 4) and pushBackForce 10 give
			// velocities 6 and 8.
			dummyAimer.right = new Vector3(toPlayer.x, toPlayer.y, 0);
			Aaru.Instance.xVelocity = dummyAimer.right.x * pushBackForce;
			Aaru.Instance.yVelocity = dummyAimer.right.y * pushBackForce;
		}
	}
	
	private void OnTriggerEnter (Collider hit)
	{
		// Touches within CanTriggerAfterSeconds of Start are ignored, which keeps a newly spawned
		// ball from firing at once.
		if(Time.time - timeFromSpawn > CanTriggerAfterSeconds)
		{
			if(hit.tag == "Player")
			{
				KnockBack();
				animation.Play();
				// The collider is disabled so the ball can push only once during its 2 s before
				// destruction.
				collider.enabled = false;
				Destroy(gameObject, 2);
			}
		}
	}
	
	void OnEnable () 
	{
		
		animation.Play("knockbacksphere_appear");
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
	#endregion
}
