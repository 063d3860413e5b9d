using UnityEngine;

/// <summary>
/// Script that controls of the enemies "Slimy".
/// </summary>
public class EnemySlimy : MonoBehaviour
{
	/// <summary>
	/// The slimy collider object (The triggers at the ends of the whole).
	/// </summary>
	public GameObject slimyCollider;
	/// <summary>
	/// The direction of the slimy.
	/// </summary>
	private int dir = 1; 
	/// <summary>
	/// The push player state.
	/// </summary>
	private bool pushPlayer;
	/// <summary>
	/// The animated sprite of the animation.
	/// </summary>
	private tk2dAnimatedSprite animSlimy;
	/// <summary>
	/// The way point movement script of the rigidbody.
	/// </summary>
	private WaypointMovement wayMovement;
	/// <summary>
	/// The push count.
	/// </summary>
	private int pushCount;
	
	/// <summary>
	/// Init.
	/// </summary>
	private void Start()
	{
		animSlimy = this.gameObject.GetComponentInChildren<tk2dAnimatedSprite>();
		wayMovement = this.gameObject.GetComponent<WaypointMovement>();
		// Starting at waypoint 1 means the slimy starts facing left, so the x scale is mirrored to
		// -1.
		if (wayMovement.startingPoint == 1)
		{
			dir = -1;
			animSlimy.scale = new Vector3(dir, 1, 1);
		}
	}
	
	/// <summary>
	/// Turn and change direction when this thing is at the way point.
	/// </summary>
	public void AtTheWaypoint()
	{
		AudioController.Play("enemySlimyTurn", this.transform);
		// This must run before the check below, which picks the edge-trigger animation from the
		// new direction.
		dir *= -1;
		animSlimy.Play("Turn");
		// The waypoint movement only resumes from this callback, when the "Turn" clip ends.
		animSlimy.animationCompleteDelegate = IsCompleteTurning;
		if (dir == -1)
			slimyCollider.animation.Play("EnemySlimy_right_anim");
		else 
			slimyCollider.animation.Play("EnemySlimy_left_anim");
		if (pushPlayer && Aaru.Instance.Grounded)
		{
			Aaru.Instance.PlayAnimState(5, 0.05f);
			// This is cleared so the 10 added to yVelocity launches the player instead of being
			// absorbed as standing on the ground.
			Aaru.Instance.Grounded = false;
			Aaru.Instance.yVelocity += 10;
		}
	}
	
	/// <summary>
	/// Reset and change the animation and state when it's complete turning.
	/// </summary>
	/// <param name='sprite'>
	/// The sprite.
	/// </param>
	/// <param name='clipId'>
	/// The index id of the sprite.
	/// </param>
	private void IsCompleteTurning(tk2dAnimatedSprite sprite, int clipId)
	{
		AudioController.Play("enemySlimyLoop", this.transform);
		animSlimy.Play("Walk");
		// The sprite is mirrored only once the turn clip has finished, so "Turn" plays with the
		// old facing even though dir was already flipped.
		animSlimy.scale = new Vector3(dir, 1, 1);
		wayMovement.ChangeWaypoint();
		wayMovement.StartMovement(0);
	}
	
	/// <summary>
	/// Pushs the player.
	/// </summary>
	/// <param name='state'>
	/// State.
	/// </param>
	public void PushPlayer(bool state)
	{
		pushPlayer = state;
	}
}
