using UnityEngine;
using System.Collections;

// This class handles stuff like movement and shooting for the day tenticle
public class EnemyTenticleDay : MonoBehaviour 
{
	private Transform bulletInstance;
	
	// Holds the bullet to shoot
	public Transform bulletPrefab;
	
	// The spot that the bullet will exit
	public Transform bulletExit;
	
	private bool isInside;
	private bool hasShot;
	
	// Variables that handles time logic
    public float waitTime = 2;
	/// <summary>
	/// Needs three pieces; piece 0's parent gives the base angle.
	/// </summary>
	public Transform[] tenticlePieces;
	
	// Holds the player transform reference
	private Transform playerTransform;
	
	// Saves the recived variables
    private float length, xPos, yPos;
	/// <summary>
	/// These hold FindAngle values between calls and are not reset.
	/// </summary>
	private float zRotation, returnValue;

	// Holds the rotate to angle, z axis
    private float zRot1, zRot2, zRot3;
	
	// Boolean to check if the tenticle should continue shooting in one direction or randomly
	private bool shootRandom;
	
	/// <summary>
	/// Values are set in the inspector relative to a base rotated 180°; Start shifts them by the
	/// real base angle.
	/// </summary>
	public int[] minAngle = new int[3];
	public int[] maxAngle = new int[3];

	// An offset added to the calculated angle
	private float rotOffset = 90;
	
	// Holds the canShoot bool
	private bool canShoot = true;
	
	// Holds the canRotate bool
	private bool canRotate = true;
	
	/// <summary>
	/// Needs an object tagged Player in the scene at start.
	/// </summary>
	private void Start () 
	{
		// Saves a reference to the player
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

		// Adds the base pivot angle to make all angles valid
		int difference = Mathf.RoundToInt(tenticlePieces[0].parent.eulerAngles.z - 180f);
		// Only indices 0 to 2 are shifted, so both arrays must have at least three entries.
		for(int i = 0; i < 3; i++)
		{
			minAngle[i] += difference;
			maxAngle[i] += difference;
		}
	}
	
	// Rotates to player if in shootRandom mode
	private void Update () 
	{
		// In random mode it keeps rotating toward the targets picked by ShootRandomChangeAngle.
		if(shootRandom)
			RotateTo();
	}
	
	// Calls RotateTo if player enters trigger
	private void OnTriggerStay (Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{
			// All three pieces aim at the player first; RotateTo then clamps each one in turn.
			zRot1 = FindAngle();
			zRot2 = zRot1;
			zRot3 = zRot1;
			RotateTo();
		}
    }
	
	// Handles the angle of all tenticle pieces
	private void RotateTo ()
	{
		// Clamping cascades: the overflow of a piece goes to the next. Min 10 with target 4 gives
		// piece 0 at 10 and piece 1 aimed at 4.
		if(zRot1 < minAngle[0])
		{
			// If it's outside the minAngle, it will switch zRot and then move all the tenticle pieces
            zRot2 = zRot1;
            zRot1 = minAngle[0];
            if (zRot2 < minAngle[1])
            {
                zRot3 = zRot2;
                zRot2 = minAngle[1];
                if (zRot3 < minAngle[2])
                {
                    zRot3 = minAngle[2];
                }
            }
		}
		else if(zRot1 > maxAngle[0])
        {
			// If it's outside the maxAngle, it will switch zRot and then move all the tenticle pieces
            zRot2 = zRot1;
            zRot1 = maxAngle[0];
            if (zRot2 > maxAngle[1])
            {
                zRot3 = zRot2;
                zRot2 = maxAngle[1];
                if (zRot3 > maxAngle[2])
                {
                    zRot3 = maxAngle[2];
                }
            }
        }
		
        // Each piece turns at its own speed, 50, 30 and 25 degrees a second, so the tip lags
        // behind.
        if (canRotate)
        {
            tenticlePieces[0].rotation = Quaternion.RotateTowards(tenticlePieces[0].rotation, Quaternion.Euler(0, 0, zRot1), 50 * Time.deltaTime);
            tenticlePieces[1].rotation = Quaternion.RotateTowards(tenticlePieces[1].rotation, Quaternion.Euler(0, 0, zRot2), 30 * Time.deltaTime);
            tenticlePieces[2].rotation = Quaternion.RotateTowards(tenticlePieces[2].rotation, Quaternion.Euler(0, 0, zRot3), 25 * Time.deltaTime);
        }
	}
	
	// Calculates the angle between the player and the pivot point
    private float FindAngle()
    {
        // If the player is exactly on the pivot, length is zero and the division yields NaN.
        xPos = playerTransform.position.x - tenticlePieces[0].position.x;
        yPos = playerTransform.position.y - tenticlePieces[0].position.y;
        
        length = Mathf.Sqrt(xPos * xPos + yPos * yPos);
        
        xPos = xPos / length;
        yPos = yPos / length;
        // Atan only covers ±90°, so the xPos test adds 180° for the other half plane.
        zRotation = Mathf.RoundToInt(Mathf.Atan(yPos / xPos) * Mathf.Rad2Deg);
		
		if(xPos > 0)
        	zRotation = zRotation + 180;

		// The 90° offset lines the sprite's rest direction up with the computed angle.
		zRotation += rotOffset;
        
        return zRotation;
    }

	// Handles all shooting logic if player enters Trigger
	public void PlayerEnter ()
	{
		// Going back to tracking the player ends the random aiming.
		StopCoroutine("ShootRandomChangeAngle");
		shootRandom = false;
		// A loop still waiting after its shot carries on; else a loop left sleeping after PlayerExit
		// is stopped, so only one runs.
		if (!isInside)
		{
			isInside = true;
			if (!hasShot)
			{
				StopCoroutine("StartShoot");
				StartCoroutine("StartShoot");
			}
		}
	}
	
	// Handles all shooting logic if player is inside Trigger
	public void PlayerExit ()
	{
		isInside = false;
	}
	
	// Shoots out a bullet child of itself
	private void Shoot ()
	{
		hasShot = true;
		// Needs an Animation on the parent to play the shot.
		transform.parent.animation.Play();
		
		AudioController.Play("dayTenticleBase", bulletExit);

        bulletInstance = Instantiate(bulletPrefab, new Vector3(bulletExit.position.x, bulletExit.position.y, 0), bulletExit.rotation) as Transform;
        // The bullet stays under bulletExit until its ShootOut unparents it.
        bulletInstance.parent = bulletExit;
	}
	
	// Handles all timer logic and if player is inside Trigger
	private IEnumerator StartShoot ()
	{
		if(isInside)
		{			
			yield return new WaitForSeconds(0.1f);
			
			if(!hasShot && canShoot)
			{
				Shoot();
				
				// Wait till it has completed the animation
				yield return new WaitForSeconds(0.6f);
				
				// Stop rotation before it shoots out bullets in different angles
				canRotate = false;
                
                // Rotation pauses 0.3 s so the spawned bullet keeps its aim.
                yield return new WaitForSeconds(0.3f);
                canRotate = true;
			}
			
			// Unlike EnemyTenticle, the wait happens even when it could not shoot.
			yield return new WaitForSeconds(waitTime + Random.Range(-waitTime, waitTime)*0.1f);

			hasShot = false;
			
			// Recursion for next timer
			StartCoroutine("StartShoot");
		}
	}

	// Updates bool
	public void CanShoot (bool state)
	{
		canShoot = state;
	}

	// Starts the random shooting!
	public void ShootRandomly ()
	{
		// Random mode keeps firing whatever the trigger says.
		isInside = true;
		shootRandom = true;
		
		if (!hasShot)
		{
			// Stopping first keeps a running loop from getting a twin.
			StopCoroutine("ShootRandomChangeAngle");
			StartCoroutine("ShootRandomChangeAngle");
			StopCoroutine("StartShoot");
			StartCoroutine("StartShoot");
		}
	}
	
	// Handles the random (every 1 sec) changing angle of the random shootings
	private IEnumerator ShootRandomChangeAngle ()
	{
		// "Hides" the bullets
		zRot1 = Random.Range(minAngle[0]-20, maxAngle[0]+20);
		zRot2 = zRot1;
		zRot3 = zRot1;
		
		yield return new WaitForSeconds(1f);
		// Restarts itself each second; only StopCoroutine or OnDisable ends the chain.
		StartCoroutine("ShootRandomChangeAngle");
	}

	// Restarts the loops after re-enable because OnDisable stopped every coroutine.
	private void OnEnable()
	{
		if(isInside)
			StartCoroutine("StartShoot");
		if(shootRandom)
			StartCoroutine("ShootRandomChangeAngle");
	}

	// If the object gets disabled we'll stop the coroutines (that simply can't be running when the object is disabled ;) )
	private void OnDisable()
	{
		StopAllCoroutines();
		// The stopped loop can no longer end its rotation pause or reset hasShot.
		canRotate = true;
		hasShot = false;
	}
}
