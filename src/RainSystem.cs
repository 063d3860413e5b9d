/*
 * Spawns pooled rain balls across 14 evenly spaced zones while the spell is on, never reusing any
 * of the last randomNotXTimes zones. Awake measures the zones from two marker Transforms, then
 * builds the pool under movementParent, which FixedUpdate moves down every physics step so all
 * active balls fall together. RainBall calls the static EnqueueRainBall and PortPlayerToSphere, so
 * the pool, sphere and animation are static and shared. StartSpell and StopSpell switch the spawn
 * loop on and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RainSystem : MonoBehaviour 
{
	#region CLASS_VARIABLES
	private List<Vector3> spawnPositions = new List<Vector3>();
	[SerializeField]
	private int maxRainObjects = 100;
	[SerializeField]
	private float spawnsPerSecond = 5;
	[SerializeField]
	private Transform xSpawnMinT;
	private Vector3 xSpawnMin;
	[SerializeField]
	private Transform xSpawnMaxT;
	private Vector3 xSpawnMax;
	[SerializeField]
	private int randomNotXTimes = 3;
	[SerializeField]
	private GameObject rainBallPrefab;
	private bool isSpawning;
	private float secondsBetweenSpawns;
	[SerializeField]
	private Transform movementParent;
	[SerializeField]
	private static Queue<GameObject> rainPool;
	/// <summary>
	/// Sliding window of the most recent zones; it always holds randomNotXTimes entries, one
	/// removed and one added per spawn.
	/// </summary>
	private List<int> lastRandomPoses = new List<int>();
	[SerializeField]
	private float fallSpeed = 0.25f;
	[SerializeField]
	private static Animation teleSphereAnim;
	[SerializeField]
	private GameObject teleSphereG;
	[SerializeField]
	private static Transform portToSphere;
	[SerializeField]
	private Transform teleSphereSystemParent;
	private static Vector3 startRainBallScale;
	private static Quaternion startRainBallRotation;
	
	private const int AREA_SPLITS = 14;
	#endregion
	#region METHODS
	public void Awake()
	{
		xSpawnMin = xSpawnMinT.position;
		xSpawnMax = xSpawnMaxT.position;
		// Only the marker positions are needed, so the marker objects are removed after reading
		// them.
		Destroy(xSpawnMinT.gameObject);
		Destroy(xSpawnMaxT.gameObject);
		startRainBallScale = rainBallPrefab.transform.localScale;
		startRainBallRotation = rainBallPrefab.transform.rotation;
		// Example: markers at x = 0 and x = 28 give a step of 2 and spawn x values 0, 2, ... 26;
		// each position is a zone's left edge, so the max x itself is never used.
		float XDistPerSpawn = (xSpawnMax.x - xSpawnMin.x) / AREA_SPLITS;
		float zPos = xSpawnMax.z;
		float yPos = xSpawnMax.y;
		for(int i = 0; i < AREA_SPLITS; i++)
		{
			//creates the positions
			spawnPositions.Add(new Vector3(xSpawnMin.x + i * XDistPerSpawn,
				yPos, zPos));
		}
		// Seeds the recent-zone history with randomNotXTimes distinct zones; this needs
		// randomNotXTimes below 14 or the loop never ends.
		for(int i = 0; i < randomNotXTimes; i++)
		{
			bool isLastRand = true;
			int randInt = 0;
			while(isLastRand)
			{
				// The int overload excludes the upper bound, so zones 0 to 13 can be chosen.
				randInt = Random.Range(0, AREA_SPLITS);
				// Retries until the roll is not already in the history.
				isLastRand = lastRandomPoses.Exists(element => element == randInt);
			}
			lastRandomPoses.Add(randInt);
		}
		rainPool = new Queue<GameObject>();
		for(int i = 0; i < maxRainObjects; i++)
		{
			GameObject rainBall = Instantiate(rainBallPrefab) as GameObject;
			rainBall.transform.parent = movementParent;
			rainBall.SetActive(false);
			// The whole pool is built up front; no balls are created later.
			rainPool.Enqueue(rainBall);
		}
		
		// 1 / spawnsPerSecond gives 1 / 5 = 0.2 s between spawns with the defaults.
		secondsBetweenSpawns = 1 / spawnsPerSecond;
	}
	
	public void Start()
	{
		portToSphere = teleSphereSystemParent.Find("TeleSphere");
		teleSphereAnim = teleSphereG.GetComponent<Animation>();
	}
	
	/// <summary>
	/// The drop is per physics step, not per second: at the default 0.25 and Unity's default 0.02 s
	/// step, the parent falls 12.5 units a second.
	/// </summary>
	private void FixedUpdate()
	{
		movementParent.position += new Vector3(0, -fallSpeed, 0);
	}
	#region RAINPOOL METHODS
	public static void EnqueueRainBall(GameObject rainBallPar)
	{
		// Restores the prefab scale recorded in Awake before the ball is stored.
		rainBallPar.transform.localScale = startRainBallScale;
		rainBallPar.SetActive(false);
		rainPool.Enqueue(rainBallPar);
	}
	#endregion
	

	#region TELEPORTING_METHODS
	public static void PortPlayerToSphere()
	{
		// Moves the player straight to the sphere's position and plays its animation; Start must
		// have run to find TeleSphere first.
		Aaru.Instance.transform.position = portToSphere.position;
		AudioController.Play("playerTeleport");
		teleSphereAnim.Play();
	}
	#endregion
	public void StartSpell()
	{
		isSpawning = true;
		AudioController.Play("dawnBossRainSpell");
		// A spawner still running (or in its 3 s tail) is stopped, so only one spawns at a time.
		StopCoroutine("SpawnRainBalls");
		StartCoroutine("SpawnRainBalls", secondsBetweenSpawns);
	}
	
	public void StopSpell()
	{
		// Only clears the flag; the spawn loop ends at its next check, up to one interval later,
		// then runs its 3 s tail.
		isSpawning = false;
	}
	
	private IEnumerator SpawnRainBalls(float secondsBetweenSpawnsPar)
	{
		while(isSpawning)
		{
			//waits between each spawn
			yield return new WaitForSeconds(secondsBetweenSpawnsPar);
			//chooses the randomly zone
			bool isLastRand = true;
			int selZone = 0;
			while(isLastRand)
			{
				//chooses a zone to instantiate the rain ball in
				selZone = Random.Range(0, AREA_SPLITS);
				isLastRand = lastRandomPoses.Exists(element => element == selZone);
			}
			// The oldest zone leaves the history and the new one joins, keeping its length fixed.
			lastRandomPoses.RemoveAt(0);
			lastRandomPoses.Add(selZone);
			
			// When the pool is empty the spawn is skipped, but the zone history has still moved
			// on.
			if(rainPool.Count > 0 && rainPool.Peek() != null)
			{
				GameObject tempRain = rainPool.Dequeue();
				tempRain.transform.position = spawnPositions[selZone];
				tempRain.SetActive(true);
			}
		}
		// After spawning ends, the rain sound keeps playing 3 s before a 2 s fade-out.
		yield return new WaitForSeconds(3.0f);
		AudioController.Stop("dawnBossRainSpell", 2.0f);
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
	#endregion
}
