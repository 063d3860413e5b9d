/*
 * Spawns asteroids endlessly around this object. Each round picks a random prefab, offset, speed,
 * spin and heading, then waits. It then instantiates the prefab as a child, starts it through
 * Astroid.MoveAstroid and begins the next round.
 */
using UnityEngine;
using System.Collections;

public class AstroidZone : MonoBehaviour {
	
	public Transform[] astroidPrefabs;
	public int[] spawnTime = new int[] {23, 30};
	public int[] shootDirection = new int[] {0, 20};
	public int[] shootVelocity = new int[] {40, 50};
    public int[] rotationSpeed = new int[] { 8, 12 };
    public int[] ySpawnOffset = new int[] { -10, 10 };
    public int[] xSpawnOffset = new int[] { -10, 10 };

    private int astroidPrefabCount;
    private Transform theAstroid;
	private Astroid astroidScript;
	
	private Transform thePrefab;
	private Vector3 thePosition;
    private int theRotationSpeed;
	private float theVelocity;
	
	private int theDirection;
	

	void Start () {
        astroidPrefabCount = astroidPrefabs.Length;
		StartCoroutine (AstroidRoutine ());
	}
	
	private IEnumerator AstroidRoutine () {
		SetParams ();
		// Integer ranges exclude their upper bound and are scaled by 0.1, so the defaults give a
		// wait of 2.3 to 2.9 seconds.
		yield return new WaitForSeconds (Random.Range(spawnTime[0], spawnTime[1]) * 0.1f);
		theAstroid = Instantiate (thePrefab, thePosition, Quaternion.Euler (new Vector3(0, 0, theDirection))) as Transform;
		theAstroid.parent = transform;
		astroidScript = theAstroid.GetComponent<Astroid>();
		astroidScript.MoveAstroid (theVelocity, theRotationSpeed);
		StartCoroutine (AstroidRoutine ());
	}
	
	private void SetParams () {
		thePrefab = astroidPrefabs[Random.Range(0, astroidPrefabCount)];
        // With the defaults, offsets fall between -1.0 and 0.9 on each axis plus a z jitter under
        // 0.01, velocity is 4.0 to 4.9, and heading is 0 to 19 degrees.
        thePosition = new Vector3(transform.position.x + Random.Range(xSpawnOffset[0], xSpawnOffset[1]) * 0.1f, transform.position.y + Random.Range(ySpawnOffset[0], ySpawnOffset[1]) * 0.1f, transform.position.z + (Random.value * 0.01f));
		theVelocity = Random.Range(shootVelocity[0],shootVelocity[1]) * 0.1f;
        theRotationSpeed = Random.Range(rotationSpeed[0], rotationSpeed[1]);

		theDirection = Random.Range(shootDirection[0], shootDirection[1]);
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
