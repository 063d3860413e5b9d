using UnityEngine;
using System.Collections;

/// <summary>
/// Turret fires while the player is inside its trigger; PlayerEnter and PlayerExit are called from
/// outside.
/// </summary>
public class EnemyTenticle : MonoBehaviour 
{
	private float[] aimValues = new float[3];
	private AngleBetween angleScript;
	private Transform bulletInstance;

	// The animated sprite of the base (the green part)
	public tk2dAnimatedSprite animTenticleBase;
	// The bullet to shoot
	public Transform bulletPrefab;
	
	// The transform of the head (the purple part)
	public Transform rotTransform;

	// The spot that the bullet will exit
	public Transform bulletExit;
	
	// How many seconds the bullet will wait before shooting after the base has been animated
    public float bulletDelay;
	
	// Sound of the base shooting
	public string tenticleBaseSound;
	
	// Variables that handles time logic
    public float waitTime = 2;
	/// <summary>
	/// -1 turns the checkpoint wait off; any other value waits for input only when respawning at
	/// that checkpoint.
	/// </summary>
	public int checkPointWait = -1;

	private bool isInside, canShoot = true;
	protected bool hasShot;
	
	
	private void Awake () 
	{
		angleScript = gameObject.GetComponent<AngleBetween>();
	}
	
	// Handles all shooting logic if player enters Trigger
	public void PlayerEnter ()
	{
		isInside = true;
		// At the matching checkpoint the first shot waits until the player starts moving.
		if (checkPointWait != -1 && checkPointWait == GameInfo.Instance.CheckPointNumber) 
        {
			StartCoroutine("WaitForInput");
        }
        else if(!hasShot)
        {
			// Stopping first keeps two StartShoot loops from running together.
			StopCoroutine("StartShoot");
			StartCoroutine("StartShoot");
        }
    }
	
	// Holds from firing until player has pressed a key
	private IEnumerator WaitForInput ()
	{
        string[] gamePadInputs = GameInfo.Instance.GamePadInput;

		while (!Aaru.Instance.CanStartRunning() || (Input.GetAxis(gamePadInputs[0]) < 0.1f && Input.GetAxis(gamePadInputs[1]) < 0.1f && Input.GetAxis(gamePadInputs[2]) < 0.1f && Input.GetAxis(gamePadInputs[3]) < 0.1f && Input.GetAxis("MovementHorizontal") < 0.1f && Input.GetAxis("MovementHorizontal") > -0.1f))
			yield return null;

		// Skips the restart if a shot is already on its way.
		if(!hasShot)
		{
			StopCoroutine("StartShoot");
			StartCoroutine("StartShoot");
		}
	}

	// Handles all shooting logic if player is inside Trigger
	public void PlayerExit ()
	{
		isInside = false;
	}
	
	// Shoots out a bullet child of itself
	protected virtual void Shoot ()
	{
		hasShot = true;
		
		if(animTenticleBase != null)
			animTenticleBase.Play();
		
		// An empty name means no base sound is played.
		if(tenticleBaseSound != string.Empty)
			AudioController.Play(tenticleBaseSound, bulletExit);

		Invoke("ShootOut", bulletDelay);
	}

	// Calls the angleScript to get the angle of the bullet
    protected void ShootOut()
    {
		// FindAngle must return at least one value; only the first, the z angle, is used.
		aimValues = angleScript.FindAngle();

        // The head is rotated first so the bullet is spawned with the head's rotation.
        rotTransform.eulerAngles = new Vector3(0, 0, aimValues[0]);
        bulletInstance = Instantiate(bulletPrefab, new Vector3(bulletExit.position.x, bulletExit.position.y, 0), rotTransform.rotation) as Transform;
        // Bullets are children of the turret, so disabling or destroying the turret also affects
        // them.
        bulletInstance.parent = transform;
    }
	
	// Handles all timer logic and if player is inside Trigger
	private IEnumerator StartShoot ()
	{
		// If the player has left, the loop ends and only PlayerEnter or OnEnable restarts it.
		if(isInside)
		{			
			yield return new WaitForSeconds(0.1f);
			
			if(!hasShot && canShoot)
			{
				Shoot();
				
				// Waits before the next shot
				yield return new WaitForSeconds(waitTime + Random.Range(-waitTime, waitTime)*0.1f);
			}
			else
			{
				// Waits till it can shoot
				yield return new WaitForSeconds(0.2f);
				
				// Recursion for firing when ready
				StartCoroutine(StartShoot());
				// Ends here so the retry loop does not also reset hasShot.
				yield break;
			}

			// Reset only after the full wait, so shots keep the set spacing.
			hasShot = false;
			
			// Recursion for next timer
			StartCoroutine(StartShoot());
		}
	}

	// Updates the canShoot boolean
	public void CanShoot (bool state)
	{
		canShoot = state;
	}

	// Runs the timer coroutine (only works when this object is enabled)
	private void OnEnable()
	{
		// Restarts firing after re-enable because OnDisable stopped every coroutine.
		if(isInside)
		{
			StopCoroutine("StartShoot");
			StartCoroutine("StartShoot");
		}
	}

	// If the object gets disabled we'll stop the coroutine (that simply can't be running when the object is disabled ;) )
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
