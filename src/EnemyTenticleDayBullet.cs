using UnityEngine;

// This class handles all collision logic for the day tenticle bullet
public class EnemyTenticleDayBullet : MonoBehaviour 
{
	
	/// <summary>
	/// Found in Start, so ShootOut must not run before Start.
	/// </summary>
	private tk2dAnimatedSprite animSprite;

	/// <summary>
	/// Set in ShootOut; walls are ignored for the first 0.35 s so a bullet fired near a wall is not
	/// destroyed at once.
	/// </summary>
	private float timeSinceShootOut;

	private void Start ()
	{
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	// Handles all collisions with other objects
	private void OnTriggerEnter (Collider hit) 
	{
		// OutOfBounds is matched by name, walls by tag.
		if(hit.gameObject.tag == "Wall" || hit.gameObject.name == "OutOfBounds")
		{
			if(Time.time - timeSinceShootOut > 0.35f)
				DestroyBullet();
		}

		if(hit.gameObject.tag == "Player")
		{
			// The player is stunned for 2, then the bullet is removed without an explosion.
			hit.gameObject.SendMessage("ParalyzePlayer", 2f);
			Destroy(gameObject);
		}

		if(hit.gameObject.tag == "Bullet")
		{
			hit.gameObject.SendMessage("DestroyBullet");
			// Destroys the parent, so bullet and holder go together.
			Destroy(transform.parent.gameObject);
		}
    }
	
	// Gets called by parent and resets some stuff to be able to move
	private void ShootOut () 
	{
		// Measured from ShootOut, not spawn; a bullet still waiting keeps the time from 0.
		timeSinceShootOut = Time.time;
		AudioController.Play("enemyNailgunShootThroughAir", transform);
		animSprite.Play();
		// Moves the holder out from under bulletExit so it no longer follows the tentacle.
		transform.parent.parent = null;
		// The collider is enabled only here, so a bullet cannot hit anything before it is fired.
		collider.enabled = true;
	}
	
	// Gets called by parent when the timer is done
	public void DestroyBullet () 
	{
		// Collider is disabled so the exploding bullet cannot hit anything during its 0.8 s.
		animation.Stop();
		animSprite.Play("SpikeExp");
		gameObject.collider.enabled = false;
		AudioController.Stop("enemyNailgunShootThroughAir", 0.2f);
		AudioController.Play("enemyNailgunShotsExplode", transform);

		Destroy(transform.parent.gameObject, 0.8f);
	}
}
