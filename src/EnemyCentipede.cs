/*
 * Runs a centipede that walks between two waypoints and stops now and then to fire a laser through
 * its child EnemyCentipedeLaser. Shoot halts movement and swaps colliders. The laser later sends
 * StoppedShooting back, which restarts walking and schedules the next shot. Reaching a waypoint
 * fires at once, and a single shot reverses the walking direction.
 */
using UnityEngine;

public class EnemyCentipede : MonoBehaviour {
	private WaypointMovement movementScript;
	private EnemyCentipedeLaser laserScript;
	private tk2dAnimatedSprite animCentipede;
	
	public bool startMoving = false;
	/// <summary>
	/// Walking direction, 1 or -1; it mirrors the sprite, chooses the target waypoint and offsets
	/// the kill colliders.
	/// </summary>
	public int theDir = 1;
	
	/// <summary>
	/// A negative value makes the first shot use the random wait instead.
	/// </summary>
	public float firstLaserWaitTime = -1f;
	public float laserWaitTime = 3f;
	public float shootTwiceProbability = 0.3f;
	
	public Transform killBulletCollider;
	public Transform killPlayerCollider;
	public Transform killCentipedeCollider;
	
	private float theWait;
	private bool isShooting;
	private bool atWaypoint ;
	
	// Use this for initialization
	void Start () {
		animCentipede = gameObject.GetComponent<tk2dAnimatedSprite>();
		movementScript = gameObject.GetComponent<WaypointMovement>();
		laserScript = gameObject.GetComponentInChildren<EnemyCentipedeLaser>();
		
		if(startMoving){
			Move();
			
			if(firstLaserWaitTime >= 0){
				theWait = firstLaserWaitTime;
			}
			else{
				theWait = RandWaitTime();
			}
			
			Invoke("Shoot", theWait);
		}
	}
	
	void Shoot () {
		// Keeps a second shot from starting before StoppedShooting clears the flag.
		if(!isShooting){
			audio.Stop();
			isShooting = true;
			movementScript.StopMovement(0f);
			ChangeCollider(false);
			
			// A waypoint forces a single shot so the centipede turns around. Otherwise a double
			// shot happens with probability shootTwiceProbability and keeps the current direction.
			if(Random.value > shootTwiceProbability || atWaypoint){
				laserScript.StartShooting(theDir, 1);
				theDir = theDir*-1;
			}
			else{
				laserScript.StartShooting(theDir, 2);
			}
			// The waypoint counts for this shot only.
			atWaypoint = false;
		}
	}
	
	void Move () {
		audio.Play();
		// First voice comes after 0.3 to 1.3 seconds.
		Invoke("PlayVoice", Random.value + 0.3f);
		animCentipede.scale = new Vector3(theDir, 1, 1);
		animCentipede.Play("Walk");
		ChangeCollider(true);
		
		// Direction 1 walks toward waypoint 2, and -1 toward waypoint 1.
		if(theDir == 1){
			movementScript.SetWaypoint(2);
		}
		else{
			movementScript.SetWaypoint(1);
		}
		movementScript.StartMovement(0f);
	}
	
	float RandWaitTime () {
		// Random.Range with integers gives 8 to 12, so the wait is 0.8 to 1.2 times laserWaitTime;
		// the default 3 gives 2.4 to 3.6 seconds.
		return ((Random.Range(8, 13)*0.1f)*laserWaitTime);
	}
	
	public void StoppedShooting () {
		isShooting = false;
		Move();
		Invoke("Shoot", RandWaitTime());
	}
	
	/// <summary>
	/// Cancels any pending timed shot so the waypoint shot is the only one.
	/// </summary>
	public void AtTheWaypoint () {
		atWaypoint = true;
		if(IsInvoking("Shoot")){
			CancelInvoke("Shoot");
		}
		Shoot();
	}

	/// <summary>
	/// While moving, the two kill colliders are active and placed at offsets mirrored by theDir;
	/// while shooting, only killCentipedeCollider is active.
	/// </summary>
	void ChangeCollider (bool toMove) {
		if(toMove){
			killBulletCollider.gameObject.SetActive(true);
			killPlayerCollider.gameObject.SetActive(true);
			killCentipedeCollider.gameObject.SetActive(false);
			
			if(theDir == 1){
				killPlayerCollider.position = new Vector3(transform.position.x + 0.4825287f, transform.position.y - 2.381447f, 0);
				killPlayerCollider.rotation = Quaternion.Euler(0,0,11.70548f);
				
				killBulletCollider.position = new Vector3(transform.position.x + 0.6047821f, transform.position.y - 2.026451f, 0);
				killBulletCollider.rotation = Quaternion.Euler(0,0,11.70548f);
			}
			else{
				killPlayerCollider.position = new Vector3(transform.position.x - 0.4825287f, transform.position.y - 2.381447f, 0);
				killPlayerCollider.rotation = Quaternion.Euler(0,0,-11.70548f);
				
				killBulletCollider.position = new Vector3(transform.position.x - 0.6047821f, transform.position.y - 2.026451f, 0);
				killBulletCollider.rotation = Quaternion.Euler(0,0,-11.70548f);
			}
		}
		else{
			killBulletCollider.gameObject.SetActive(false);
			killPlayerCollider.gameObject.SetActive(false);
			killCentipedeCollider.gameObject.SetActive(true);
		}
	}
	
	void Death () {
		Aaru.Instance.EnemyDeathWhiteFade();
		audio.Stop();
		if(transform.GetChild(0) != null){
			Destroy(transform.GetChild(0).gameObject);
		}
		if(transform.GetChild(1) != null){
			Destroy(transform.GetChild(1).gameObject);
		}
		movementScript.StopMovement(0);
		animCentipede.Stop();
		AudioController.Play("playerTeleportIntoEnemy");
		gameObject.SendMessage("DoKillEffect");
		Destroy(gameObject, 0.8f);
	}
	
	void PlayVoice () {
		float rand = Random.value;
		
		// Speaks with 80% chance. Above 0.8 it repeats after rand minus 0.3, that is 0.5 to 0.7
		// seconds.
		if (rand > 0.2) {
			AudioController.Play("dawnCentipedeVoice", transform);
			if(rand > 0.8){
				Invoke("PlayVoice", rand-0.3f);
			}
		}
	}
}
