using UnityEngine;

// This class handles the automatic movement and jumping of the sticky enemy
public class EnemySticky : MonoBehaviour {
	
	private Transform theTransform;
	
	// "waypointMovementScript" is reference for the "WaypointMovement" script which handles all the movement between waypoints.
	private WaypointMovement waypointMovementScript;
	
	// Holds all AnimatedSprites in an array
	private tk2dAnimatedSprite[] animSticky;
	
	// An initial delay of the walk start
	public float startTime;
	
	// The waypoint references
	public GameObject topWaypoints, botWaypoints;
	
	// All sounds
	public AudioClip[] stickyAudio;
    
	// Holds the how long pigling will walk at a time
	public float walkTime = 1f;
	
	// Holds the extra walkTime value, randomly added to the "walkTime" variable
	public float walkTimeError = 1f;
	
	/// <summary>
	/// isBot selects which waypoint set Walk uses and flips after every landing, so it tracks which
	/// surface the pigling is on.
	/// </summary>
	private bool isBot = true;
	/// <summary>
	/// Only true between the end of the start-jump animation and touching a StickyStopper;
	/// FixedUpdate moves the pigling only while it is set.
	/// </summary>
	private bool isJumping;
	
	// The vertical jump direction (-1 or 1)
	private int verDir = 1;
	
	//  The jump speed
	public float jumpSpeed = 30.0f;
	
	// How long to stay and walk the pigling
	private float walkingTime;
	
	// Sound volume for foliespigs
	private float foliesVolume;
	
	// Sets everything
	private void Start () 
	{
		// Setup the sound volume for enemy sticky
		foliesVolume = GameInfo.Instance.VolumeSettingFolies * 0.01f * 0.5f;

		// Cached once because FixedUpdate uses it every physics step.
		theTransform = transform;
		
		// Gets the animatedSprite(s)
		animSticky = gameObject.GetComponentsInChildren<tk2dAnimatedSprite>();
		// Must be on the same GameObject; Walk, Stop and Death all call it without a null check.
		waypointMovementScript = gameObject.GetComponent<WaypointMovement>();
		
		// Invokes the walk
		Invoke("Walk", startTime);
	}
	
	// Moves the pigling when jumping
	private void FixedUpdate()
	{
		// If the pigling is jumping, add movement to the position
		if(isJumping)
			theTransform.Translate(0, verDir * jumpSpeed * Time.deltaTime, 0);
	}
	
	// Goes through all the stuff when the pigling jumps throug these
	private void OnTriggerEnter (Collider hit) 
	{
		// Stoppers are matched by object name, so a renamed stopper is never seen as a landing.
		if(hit.transform.name == "StickyStopper")
        {
			// Passing through a stopper while walking is ignored; only a jump can end on one.
			if(isJumping)
            {
                // Cleared before Land so FixedUpdate stops moving the body before the landing
                // animation starts.
                isJumping = false;
                Land();
                // Reversing verDir before Land would flip the sprite scale the wrong way, because
                // Land reads verDir to face the surface just reached.
                verDir *= -1;
				if(isBot)
					isBot = false;
				else
					isBot = true;
			}
		}
    }
	
	// Invokes a bunch of methods to get the pigling moving
	private void Walk ()
	{
		// Start sound
		audio.clip = stickyAudio[Random.Range(0, 3)];
		// foliesVolume is already halved in Start, so a 100 setting gives 0.4 * 0.5 = 0.2.
		audio.volume = 0.4f * foliesVolume;   // setting the volume
		audio.Play();
		
		// Checks position so that it chooses the right waypoint patrol path
		if(isBot)
			waypointMovementScript.ChangeWaypointsParent(botWaypoints);
		else
			waypointMovementScript.ChangeWaypointsParent(topWaypoints);
		
		// Starts the walking
		waypointMovementScript.StartMovement();
		
		// Randomly flips the horizontal flip at start
		if(UnityEngine.Random.value > 0.5f)
			FlipHor();
		
		// Randomizes the walking time
		walkingTime = walkTime + UnityEngine.Random.value*walkTimeError;
		
		// Invokes the stop of walking
		Invoke("Stop", walkingTime);
	}
	
	// Stops the pigling
	private void Stop ()
	{
		// Start sound
		audio.clip = stickyAudio[Random.Range(3, 6)];
		// Range(3, 6) picks clips 3 to 5; stickyAudio must hold at least 9 clips for the three
		// groups.
		audio.volume = 0.4f * foliesVolume;   // setting the volume
		audio.Play();
		
		// Stops the movement
		waypointMovementScript.StopMovement();
		
		// Plays the start jump animation and invokes the complete method on complete
		animSticky[0].Play("StickyStartJump");
		// The delegate is replaced on each play, so only the last assigned handler runs when a
		// clip ends.
		animSticky[0].animationCompleteDelegate = IsCompleteStartJump;
	}
	
	// Gets called when the starting jump has finished animating
	private void IsCompleteStartJump (tk2dAnimatedSprite sprite, int clipId)
	{
		// Plays the jump animation
		animSticky[0].Play("StickyJump");
		
		// Marks the pigling as jumping
		isJumping = true;
	}
	
	// Gets called when the pigling has hit the groud after jumping
	private void Land ()
	{
		// Start sound for the body
		audio.clip = stickyAudio[Random.Range(6, 9)];
		// Landing sounds use clips 6 to 8.
		audio.volume = 0.4f * foliesVolume;   // setting the volume
		audio.Play();
		
		// Flips the vertical flip according to what direction is was jumping
		animSticky[0].scale = new Vector3(1, -verDir, 1);
		
		// Plays the landing animation and invokes the complete method on complete
		animSticky[0].Play("StickyLand");
		// Landing completion restarts Walk, so walk, stop, jump and land loop until Death.
		animSticky[0].animationCompleteDelegate = IsCompleteLanding;
		
		// Flips the vertical flip for the wing animation according to which direction the pigling jumped
		animSticky[1].scale = new Vector3(1, -verDir, 1);
		
		// Plays the wingflap animation
		animSticky[1].Play();
	}
	
	// Gets called when the landing animation is over
	private void IsCompleteLanding (tk2dAnimatedSprite sprite, int clipId)
	{
		// Makes sure the state gets set
		animSticky[0].Play("StickyWalk");
		
		// Invokes the start of walking
		Walk();
	}
	
	// Flips the horizontal flip for the animated sprite an moves to the next waypoint
	private void FlipHor ()
	{
		// Only switches the waypoint target; no sprite is flipped here despite the name.
		waypointMovementScript.NextWaypoint ();
	}
	
	// Gets called at the waypoint
	private void AtTheWaypoint ()
	{
		// AtTheWaypoint has no caller in this class, so it must be reached by message, presumably
		// from WaypointMovement.
		FlipHor();
		waypointMovementScript.StartMovement();
	}
	
	// Gets called when the pigling should be destroyed
	private void Death ()
	{
        // Death runs the white fade before anything else, even though the script is destroyed
        // further down.
        Aaru.Instance.EnemyDeathWhiteFade();
        // Cleared so FixedUpdate cannot move the body during the remaining frame.
        isJumping = false;
		
		// Stops all movement
		waypointMovementScript.StopMovement();
		
		// Flips it back so it doesnt flip animate when destroyed
		animSticky[0].scale = new Vector3(1, 1, 1);
		
		// Removes this script so it doesnt invoke anything more
		Destroy(this);
		
		// Stop all sounds
		audio.Stop();
		// Destroy(this) only takes effect at frame end, so the code after it still runs.
		AudioController.Play("playerTeleportIntoEnemy");
		
		// Stops the animations
		animSticky[0].Stop();
		
		// Sends a message so the object can do it's kill effect
		gameObject.SendMessage("DoKillEffect");

        // The 0.8 s delay leaves time for the kill effect sent above.
        Destroy(gameObject, 0.8f);
	}
}
