using UnityEngine;

// This class handles the automatic movement of the sunpig
public class EnemySunpig : MonoBehaviour {
	
	/// <summary>
	/// Fields are protected so EnemySunpigDayBoss can rewrite the wall-hit reaction.
	/// </summary>
	protected tk2dAnimatedSprite animSunpig;
	
	// Holds the movespeed
	protected float moveSpeed;
	
	// What direction the pig is heading
	protected int dir = 1;
	
	// Holds the walk, run and acceleration speed values
	protected float minSpeed = 3f, maxSpeed = 30f, accSpeed = 1.4f;
	
	// Checks if it's stopped, running or just walking
	protected bool isStopped, isRunning;
	
	// We'll use this later to check time
	protected float theTime;
	
	// If the sunpig should screenshake when freaking out or not
	[SerializeField] protected bool doScreenShake = true;

	/// <summary>
	/// Found in Start as the first child, so the kill collider must stay child 0.
	/// </summary>
	protected Transform deathCollider;

	// Set straight forward values
	protected void Start () 
	{
		// The sprite must be on this object; every state change plays through it.
		animSunpig = gameObject.GetComponent<tk2dAnimatedSprite>();
		
		animSunpig.Play("Walk");
		
		// Starting just above minSpeed makes Wallhit react on the first hit; at exactly minSpeed
		// it would be ignored.
		moveSpeed = minSpeed + 0.1f;

		// Stored but not used by this class.
		deathCollider = transform.GetChild(0);
	}
	
	// Handles all movement
	protected void Update () 
	{
		// If it's not stopped we'll make it move!
		if(!isStopped)
		{			
			// If hes a running sunpig, lerp the speed from min to max over a certain time
			if(isRunning)
				moveSpeed = Mathf.Lerp(minSpeed, maxSpeed, (Time.time-theTime)*accSpeed);
			
			// Add the movement to the game object
			transform.Translate(dir * moveSpeed * Time.deltaTime, 0, 0);
		}
	}
	
	// Handles the collision, sinkicking in stuff like animations and flipping directions
	protected virtual void Wallhit (float force = -1)
	{
		// If hes running, treat this like a normal collsion
		if(moveSpeed > minSpeed)
		{
			// Only walking or running pigs get past the check; after IsCompleteWallhit moveSpeed
			// equals minSpeed, so walking into another wall does nothing.
			AudioController.Stop("enemySunpigRun", 0.3f);
			AudioController.Play("enemySunpigHitWall", transform);
			
			// We'll stop all movement, we need to flip the animation
			moveSpeed = 0;
			// Stopping plus the collider toggle keep the player from being hit while the sprite
			// turns round.
			isStopped = true;
			isRunning = false;
			animSunpig.Play("Wallhit");
			animSunpig.animationCompleteDelegate = IsCompleteWallhit;
			
			// Moves the kill collider depending on what direction it hit
			if(dir == 1)
				animation.Play("EnemySunpig_colliderRight_anim");
			else
				animation.Play("EnemySunpig_colliderLeft_anim");
			
			// Disable all colliders to avoid hitting player when switching direction
			ColliderOnOff();
			// ColliderOnOff toggles, so calling it now and again after 1.4 s disables then
			// restores the collider.
			Invoke("ColliderOnOff", 1.4f);
		}
	}

	// Creates a funny movement when hitting
	private void Freakout ()
	{
		// The walk loop stops on every call, even when the freakout is skipped.
		AudioController.Stop("enemySunpigWalk", 0.3f);
		// To avoid multiple collisions
		if(moveSpeed < maxSpeed)
		{
			// Runs only below maxSpeed, so a pig already at full run is not freaked out again.
			AudioController.Play("enemySunpigFreakout", transform);
			
			// Add a small delay to the stop
			Invoke("StopMoving", 0.3f);
			animSunpig.Play("Freakout");
			animSunpig.animationCompleteDelegate = IsCompleteFreakout;
		}
	}
	
	// Gets called when the wallhit has completed
	protected void IsCompleteWallhit (tk2dAnimatedSprite sprite, int clipId)
	{
		// Plays the walk sound and resets anything that creates funky stuff on restart
		AudioController.Play("enemySunpigWalk", transform);
		// Flipping, reversing dir and restoring minSpeed together make the pig walk away from the
		// wall it hit.
		animSunpig.FlipX();
		dir = dir * -1;
		isStopped = false;
		moveSpeed = minSpeed;
		animSunpig.Play("Walk");
	}

	// Gets called when the freakout is complete
	protected void IsCompleteFreakout (tk2dAnimatedSprite sprite, int clipId)
	{
		AudioController.Play("enemySunpigRun", transform);
		// theTime starts the lerp; with accSpeed 1.4 the pig reaches maxSpeed after about 0.71 s.
		theTime = Time.time;
		isStopped = false;
		isRunning = true;
		animSunpig.Play("Run");
	}
	
	// Sets stopped to true
	private void StopMoving ()
	{
		// Freakout calls this 0.3 s in, so the pig slides briefly before holding still.
		isStopped = true;
	}
	
	// Turn on/off collider on pig to avoid hitting player when switching direction on wallhit
	protected void ColliderOnOff ()
	{
		// Toggles instead of setting a state, so the calls must come in pairs or the collider
		// stays in the wrong state.
		if(!gameObject.collider.enabled)
			collider.enabled = true;
		else
			collider.enabled = false;
	}
	
	// Gets called when the sunpig should be destroyed
	private void Death ()
	{
        // The fade runs before the rest of the cleanup.
        Aaru.Instance.EnemyDeathWhiteFade();
		
		// Make sure all the right stuff is stopped
		CancelInvoke("ColliderOnOff");
		// Cancelling the pending toggle keeps the collider from switching back on after death.
		AudioController.Play("playerTeleportIntoEnemy");
		StopMoving();
		animSunpig.Stop();
		
		// Sends a message so the object can do it's kill effect
		gameObject.SendMessage("DoKillEffect");

        // Destroys the parent, so the sunpig must always sit under a parent object.
        Destroy(transform.parent.gameObject, 0.7f);
	}
}
