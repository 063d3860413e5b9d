/*
 * Makes a platform bob vertically around a base height and, once the player has given movement
 * input, drift sideways each frame. Every waitSeconds a coroutine checks whether the platform has
 * passed the x of the out-of-bounds marker and, if so, moves it ahead of the nextObject Transform
 * at a random distance and height. It then re-rolls its bob height and smoothing time. Awake must
 * read the marker's x before Start destroys the marker object, and the Update drift stays off
 * until the WaitForInput coroutine sets hasPressedKey.
 */
using UnityEngine;
using System.Collections;

public class DawnBossPlatforms : MonoBehaviour 
{
	#region VARIABLES
	private Vector3 startPosition;
	private Vector3 firstStartPos;
	/// <summary>
	/// Half-height of the bob: the platform swings between startPosition.y - yMax and
	/// startPosition.y + yMax, rolled between minYMax and maxYMax.
	/// </summary>
	private float yMax;
	[SerializeField]
	private float maxYMax = 0.9f;
	[SerializeField]
	private float minYMax = 0.4f;
	[SerializeField]
	private float ySpeed = 3;
	[SerializeField]
	private bool dirUp = true;
	[SerializeField]
	private Transform nextObject;
	[SerializeField]
	private Transform outOfBoundsT;
	[SerializeField]
	private Transform teleSphereHelper;
	private float smoothTime = 1.0f;
	[SerializeField]
	private float minSmoothTime = 0.8f;
	[SerializeField]
	private float maxSmoothTime = 1.2f;
	/// <summary>
	/// SmoothDamp's running velocity, carried from frame to frame and through respawns.
	/// </summary>
	private Vector3 velocity = Vector3.zero;
	[SerializeField]
	private float xMovementSpeed = -3;
	[SerializeField]
	private float minXDistanceToNextObject = 10.0f;
	[SerializeField]
	private float maxXDistanceToNextObject = 20.0f;
	[SerializeField]
	private float minYOffsetOnRespawn = -0.3f;
	[SerializeField]
	private float maxYOffsetOnRespawn = 0.3f;
	private Vector3 teleSphereHelperFirstLocalPos;
	private float firstDistanceBetweenPlatforms;
	private float outOfBoundsX;
	private float waitSeconds = 1.0f;
	private float spawnPointX;
	/// <summary>
	/// Set once by WaitForInput, and it gates only the horizontal drift in Update, not the bobbing.
	/// </summary>
	private bool hasPressedKey = false;
	#endregion
	#region METHODS
	void Awake ()
	{
		waitSeconds = Random.Range(1.0f, 1.2f);
		// Only the x is kept, because Start destroys the marker object right after this.
		outOfBoundsX = outOfBoundsT.position.x;

		yMax = Random.Range(minYMax, maxYMax);
		smoothTime = Random.Range(minSmoothTime, maxSmoothTime);
	}
	// Use this for initialization
	void Start () 
	{
		// The marker is needed only for its x, which Awake has already stored, so the object can
		// go.
		if(outOfBoundsT != null)
			Destroy(outOfBoundsT.gameObject);

		// Both bases begin equal; startPosition moves with each respawn, while firstStartPos keeps
		// the first height as the anchor for every respawn height.
		startPosition = transform.position;
		firstStartPos = startPosition;
		firstDistanceBetweenPlatforms = Mathf.Abs(transform.position.x - nextObject.position.x);
		// The helper's first local x is the base each respawn offsets from, so the random shifts
		// never add up.
		teleSphereHelperFirstLocalPos = teleSphereHelper.localPosition;

		StartCoroutine("OutOfBoundsRoutine");
		StartCoroutine("WaitForInput");
	}


	private IEnumerator WaitForInput()
	{
		string[] gamePadInputs = GameInfo.Instance.GamePadInput;
		while(true)
		{
			// Waits until Aaru.Instance.CanStartRunning() is true and any of the four GamePadInput
			// axes reads at least 0.1 or MovementHorizontal is beyond ±0.1; GamePadInput needs at
			// least four entries.
			if(Aaru.Instance.CanStartRunning() && 
			   (Input.GetAxis(gamePadInputs[0]) >= 0.1f || Input.GetAxis(gamePadInputs[1]) >= 0.1f || 
			 Input.GetAxis(gamePadInputs[2]) >= 0.1f || Input.GetAxis(gamePadInputs[3]) >= 0.1f || 
			 Input.GetAxis("MovementHorizontal") >= 0.1f  || Input.GetAxis("MovementHorizontal") <= -0.1f))
			{
				break;
			}
			yield return null;
		}
		hasPressedKey = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 currPos = transform.position;
		Vector3 moveTowards;
		
		
		Transform t = transform;
		// Target is the top or bottom of the swing at the current x and z, so only y is steered
		// here.
		if(dirUp)
		{
			moveTowards = new Vector3(currPos.x, startPosition.y + yMax, currPos.z);
		}
		else
		{
			moveTowards = new Vector3(currPos.x, startPosition.y - yMax, currPos.z);
		}
		
		// Within 0.1 of the target the direction flips, so the platform turns just short of each
		// end instead of waiting on SmoothDamp's slow approach.
		if(Vector3.Distance(currPos, moveTowards) < 0.1f)
		{
			dirUp = !dirUp;
		}
		t.position = Vector3.SmoothDamp(currPos, moveTowards, ref velocity, smoothTime);
		if(!hasPressedKey)
			return;
		// The default xMovementSpeed of -3 moves the platform 3 units per second toward lower x.
		t.position += new Vector3(xMovementSpeed * Time.deltaTime, 0);
	}
	
	private IEnumerator OutOfBoundsRoutine()
	{
		while(true)
		{
			// waitSeconds is rolled once in Awake between 1.0 and 1.2 s, which spreads the checks
			// of several platforms apart in time.
			yield return new WaitForSeconds(waitSeconds);
			if(transform.position.x < outOfBoundsX)
			{
				// Example: nextObject at x = 40 and a roll of 15 put this platform at x = 55, at
				// height firstStartPos.y plus a value between -0.3 and 0.3.
				float xOffsetToNextObject = Random.Range(minXDistanceToNextObject, maxXDistanceToNextObject);
				float yOffsetToNextObject = Random.Range(minYOffsetOnRespawn, maxYOffsetOnRespawn);
				float yCurrPos = transform.position.y;
				float xDistScale = xOffsetToNextObject / firstDistanceBetweenPlatforms;
				transform.position = new Vector3(nextObject.transform.position.x + xOffsetToNextObject, firstStartPos.y + yOffsetToNextObject, transform.position.z);
				// The int Random.Range(2, 7) gives 2 to 6, so the helper's local x lands 3 units
				// below to 1 above its first value.
				teleSphereHelper.localPosition = new Vector3(teleSphereHelperFirstLocalPos.x - 5 + Random.Range(2, 7), teleSphereHelper.localPosition.y, teleSphereHelper.localPosition.z);
				// Rebasing here centres the new bob on the respawn height rather than the old one.
				startPosition = transform.position;
				yMax = Random.Range(minYMax, maxYMax);
				smoothTime = Random.Range(minSmoothTime, maxSmoothTime);
			}
		}
	}

	/// <summary>
	/// Stops the input and respawn coroutines so they do not resume if the object is enabled again.
	/// </summary>
	void OnDisable ()
	{
		StopAllCoroutines();
	}
	#endregion
}
