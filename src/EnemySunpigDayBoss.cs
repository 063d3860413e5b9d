using UnityEngine;

// This class inherits from "EnemySunpig", in the day boss level it only reacts to a wall hit again after a cooldown
public class EnemySunpigDayBoss : EnemySunpig {
	

	/// <summary>
	/// After each accepted wall hit, further hits are ignored for 4 s.
	/// </summary>
	private float resetToTimer = 4f;
	/// <summary>
	/// Starting below zero lets the first hit register at once.
	/// </summary>
	private float currTimer = -5f;
	
	private void Start () 
	{
		// Calls the base Start explicitly because this private Start hides it.
		base.Start();
		// Flipping the sprite and reversing dir before the forced hit leaves the pig facing and
		// moving the original way once IsCompleteWallhit flips both again.
		TurnPig();
		dir *= -1;
		// A positive force skips the cooldown, so the opening turn always plays.
		Wallhit(1f);
	}

	/// <summary>
	/// Hides the base Update, so it must call base.Update to keep the movement.
	/// </summary>
	private void Update()
	{
		base.Update();
		// Counts down without bound; only going below zero matters.
		currTimer -= Time.deltaTime;
	}

	// Flips the sunpig to look at Aaru
	private void TurnPig ()
	{
		animSunpig.FlipX();
	}
	
	// Overrides the "Wallhit" method with some extra stuff
	protected override void Wallhit (float force = -1)
	{
		// Unlike the base, this has no running-speed check, so a walking pig also reacts once the
		// cooldown is over.
		if(currTimer < 0 || force > 0)
		{
			AudioController.Stop("enemySunpigRun", 0.3f);
			AudioController.Play("enemySunpigHitWall", transform);
			
			// We'll stop all movement, we need to flip the animation
			moveSpeed = 0;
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
			Invoke("ColliderOnOff", 1.4f);
			
			// Restarts the cooldown only when a hit is accepted.
			currTimer = resetToTimer;
		}
	}
}
