using UnityEngine;
using System.Collections;

// This class handles all the logic for the night tenticale bullet
public class EnemyTenticleNightBullet : MonoBehaviour 
{
	private tk2dAnimatedSprite animSprite;
	
	// The transform which Aaru will be moved towards after landed
	private Transform goToPosTransform;
	/// <summary>
	/// Three levels up from the bullet; Start needs that depth and its parent must have a child
	/// named TenticleGoToPosition.
	/// </summary>
	private Transform parentTransform;
	private Transform bulletTransform;
	
	private bool isStuck;

	// Checks if it's already entered
    private bool justEntered;

    /// <summary>
    /// Walls are ignored for 1.3 s after spawn so the bullet can leave its turret.
    /// </summary>
    private float spawnTime;

	private void Start () 
	{
        spawnTime = Time.time;

		animSprite = gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
		bulletTransform = transform.parent;
		parentTransform = transform.parent.parent.parent;
		goToPosTransform = parentTransform.parent.FindChild("TenticleGoToPosition");

		// The collider stays off for the first second while the bullet is still held.
		Invoke("UnParent", 1f);
	}
	
	// Unparents the bullet
	private void UnParent () 
	{
		transform.parent.parent.parent = null;
		animation.Play();
        collider.enabled = true;
	}
	
	// Collision checks
	private void OnTriggerEnter (Collider hit) 
	{
		// Checks for Aaru
		if(hit.gameObject.tag == "Player" && !justEntered)
		{
			// justEntered keeps a second player enter from sticking the player again.
			justEntered = true;
			
			// In case this happen before the timer is done
			parentTransform.SendMessage("CanShoot", false);
			
			StartCoroutine("BulletImpact");
			
			// Brings the destroy timer down to one sec and teleports to the Aaru
			transform.parent.localScale = new Vector3(1, 1, 1);
			// The bubble jumps to the player and the player is parented to it so they move
			// together.
			transform.parent.position = hit.transform.position;
			transform.position = transform.parent.position;

			// The player stays parented until StickAaru(false) clears the parent.
			hit.transform.parent = transform;
			
			StickAaru(true);
			isStuck = true;
		}
		
		// Checks for wall to then burst if it hasn't stuck to Aaru yet
		if(hit.gameObject.tag == "Wall" && Time.time - spawnTime > 1.3f)
		{
			// A late wall hit also sets justEntered, so the bullet can no longer catch the player.
			justEntered = true;
			
			if(!isStuck)
				Burst();
		}
	}
	
	// Holds the state of the "goToPosTransform"
	private void OnTriggerStay (Collider hit) 
	{
		// Checks for Aaru
		if(hit.gameObject.tag == "Player")
		{
			StickAaru(true);
			
			// Pulls the player at 6 units/s; within 1 unit of the target the bubble bursts.
			bulletTransform.position = Vector3.MoveTowards(bulletTransform.position, goToPosTransform.position, (6 * Time.deltaTime));
			
			// Checks the distance before reaching center point to explode
			if(Vector3.Distance(bulletTransform.position, goToPosTransform.position) < 1f)
				Burst();
		}
	}
	
	// Releases Aaru in case she leaves before the timer
	private void OnTriggerExit (Collider hit) 
	{
		// Checks for Aaru
		if(hit.gameObject.tag == "Player")
		{
			StickAaru(false);
			
			// Cancels any delayed Burst before calling it now.
			CancelInvoke("Burst");
			
			Burst();
		}
	}

	// Animates the bullet on impact (a bit smaller than the visual stick)
	private IEnumerator BulletImpact ()
	{
		AudioController.Play("nightTenticleHitAaru", transform);
		transform.parent.animation.Stop();
		((CapsuleCollider)collider).radius = 1.5f;
		
		// Impact radius grows to 1.5 for 0.5 s, then drops to 0.8.
		Aaru.Instance.PlayAnimState(5, 0.1f);
		animSprite.Play("NightImpact");
		
		yield return new WaitForSeconds(0.5f);
		
		((CapsuleCollider)collider).radius = 0.8f;
	}

	// Handles the ending of the bullet object
	private void Burst () 
	{
		AudioController.Stop("nightTenticleHitAaru", 0.3f);
		AudioController.Play("nightBubbleBouncer", transform);

		animSprite.Play("NightBurst");
        collider.enabled = false;
        StickAaru(false);

		// Destroy the object
		Destroy(transform.parent.parent.gameObject, 1.4f);
	}
	
	// Handles all logic about Aaru being in mid air
	private void StickAaru (bool stick)
	{
		if(stick)
		{
			// Stuck means no movement, charge or gravity, and velocity is cleared each call.
			Aaru.Instance.CanMove = false;
			Aaru.Instance.CanCharge = false;
			Aaru.Instance.Grounded = false;
			Aaru.Instance.gravity = 0f;
			Aaru.Instance.xVelocity = 0;
			Aaru.Instance.yVelocity = 0;
		}
		else
		{
			// Releasing also allows the turret to fire again.
			animation.Stop();
			transform.parent.animation.Stop();
			parentTransform.SendMessage("CanShoot", true);
            isStuck = false;
			
			Aaru.Instance.transform.parent = null;
			Aaru.Instance.CanMove = true;
			Aaru.Instance.CanCharge = true;
			Aaru.Instance.HasLandedAfterCharge = true;
			// 28 restores gravity; this must match the player's normal gravity or the player will
			// fall differently after release.
			Aaru.Instance.gravity = 28f;
		}
	}

	// If the object gets disabled we'll stop the coroutine (that simply can't be running when the object is disabled ;) )
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
