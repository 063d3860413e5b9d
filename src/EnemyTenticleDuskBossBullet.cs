using UnityEngine;

// This class handles the dusk tentiacle bullet (the one in the final boss fight for the dusk level)
public class EnemyTenticleDuskBossBullet : MonoBehaviour 
{
    private tk2dAnimatedSprite animSprite;
    /// <summary>
    /// Copied once in Start; later changes to TeleportPosition do not update it.
    /// </summary>
    private Vector3 teleportPos;

	// If the final scale size of the animated sprite should be changed
	[SerializeField] private float scaleFinalAnim = 0;
	
	// If the final z value should be changed
	[SerializeField] private float finalZValue = 0;

	// If the value of yMin for the teleport position should be used
	[SerializeField] private bool useYmin = false;
	
	// Min y value of the bullet teleport position
	[SerializeField] private float yMin = -45;
	
	/// <summary>
	/// Backs TeleportPosition; the setter may clamp it.
	/// </summary>
	private Vector3 thePosition;
	
	// If the bullet should always use the first spawned spike as pivot point
	[SerializeField] public bool alwaysOnFirst = false;
	
	// Saves the animated sprite ref onStart
	private void Start ()
	{
        // Doesnt save animSprite onLoad since because object is disabled
        animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
        
        // Start plays the sound and frees the bullet at once, with no delay.
        AudioController.Play("duskBossBullet", transform);;
		teleportPos = TeleportPosition;
		
        animSprite.Play();
        // Detaches the holder so the bullet keeps moving even if the spawner moves.
        transform.parent.parent = null;
        collider.enabled = true;
	}

	// Checks agains yMin, if it's allowed to use yMin
	public Vector3 TeleportPosition
	{
		set
		{
			// With useYmin, y below yMin is clamped and z is set to 0; otherwise the value is kept
			// as given.
			if(useYmin == true)
			{
				if(value.y < yMin)
					thePosition = new Vector3(value.x, yMin, 0);
				else
					thePosition = value;
			}
			else
				thePosition = value;
		}
		
		get
		{
			return thePosition;
		}
	}
	
	// Collision checks
	private void OnTriggerEnter (Collider hit) 
	{
		// Checks for wall collision
		if(hit.gameObject.tag == "Wall")
		{
			// A wall hit also shakes the screen by a random 0.25 to 0.35.
			DestroyBullet();
			
			// Plays the sound of the bullet impact
            AudioController.Play("duskBossBulletHit", transform.position, transform.parent.parent, 1f, 0, 0);
			
			// Stops the sound of the bullet
			AudioController.Stop("duskBossBullet", 0.2f);
			
			// Random screenshake
			float screenshakeVal = Random.Range(0.25f, 0.35f);
			Aaru.Instance.ScreenShake(screenshakeVal, 0.23f, 0.05f);
		}

		// Checks for player collision
		if(hit.gameObject.tag == "Player")
		{			
			DestroyBullet();
			// Kills the player outright, unlike the day and night bullets.
			hit.gameObject.SendMessage("Death");
			
			// The impact sound is attached to transform.parent.parent; it has already been
			// unparented in Start, so this may be null.
			AudioController.Play("duskBossBulletHit", transform.position, transform.parent.parent, 1f, 0, 0);
			
			// Stops the sound of the bullet
			AudioController.Stop("duskBossBullet", 0.2f);
		}

		// Checks for other bullet collision
		if(hit.gameObject.tag == "Bullet")
			hit.gameObject.SendMessage("DestroyBullet");
    }
	
	// Anims out the bullet, destroys collider and deletes the bullet after a while
	private void DestroyBullet () 
	{
		animation.Stop();
        collider.enabled = false;
		
		// Zero means keep the current scale or z; there is no way to set them to zero.
		if(scaleFinalAnim != 0)
		{
			float scaleVal = scaleFinalAnim;
			animSprite.scale = new Vector3(scaleVal, scaleVal, scaleVal);
		}

		if(finalZValue != 0)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, finalZValue);
		}
		
		animSprite.Play("DuskBossBulletImpact");

		// The holder is destroyed after 0.5 s so the impact animation can play.
		Destroy(transform.parent.gameObject, 0.5f);
	}
}
