/*
 * Runs an enemy that keeps teleporting, appearing, charging in a straight line trailing a beam,
 * and exploding. TeleportTo picks a point, waits, places and aims the enemy and plays the appear
 * clip, whose callback starts the charge. A wall, a HOJStopper or the ExplodeInAir timer calls
 * StopCharge, and its explode clip callback starts TeleportTo again. PlayerInside switches aiming
 * between random angles and the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyHOJ : MonoBehaviour {
	
	tk2dAnimatedSprite animHOJ;
	
	Transform mainChar;
	Transform hojTransform;
	Transform[] teleportPoints;
	/// <summary>
	/// Next destination. When null, TeleportTo picks a random one, so setting it beforehand, as
	/// Start and PlayerInside do, forces the next point.
	/// </summary>
	Transform theTelePoint;
	
	public bool startAttacking;
	public Transform theBeam;
	public Transform theBeamEndPoint;
	public Transform teleportPointsParent;
	public Transform startPoint;
	public Transform playerStartPoint;
	
	Collider[] hojColliders;
	int colliderCount;
	
	bool isCharging;
	Vector3 startScale;
	
	private float beamScaleY;
	private float xPos;
	private float yPos;
	private float length;
	private int telePointNum;
	/// <summary>
	/// 1 aims charges at the player; any other value uses random angles.
	/// </summary>
	private int chargePlayer;
	
	public float chargeSpeed = 30;
	public int angleError = 10;
	public float waitTime = 0.3f;
	public float waitTimeError = 0.3f;
	public bool explodeInAir = true;
	public float explodeTime = 0.6f;
	
	// Use this for initialization
	void Start () {
		hojTransform = transform;
		mainChar =  Aaru.Instance.transform;
		animHOJ = gameObject.GetComponent<tk2dAnimatedSprite>();
		teleportPoints = teleportPointsParent.GetComponentsInChildren<Transform>();
		hojColliders = gameObject.GetComponentsInChildren<Collider>();
		colliderCount = hojColliders.Length;
		startScale = theBeam.localScale;
		
		if(startAttacking){
			theTelePoint = startPoint;
			StartCoroutine(TeleportTo());
		}
	}
	
	void FixedUpdate () {
		if(isCharging){
			hojTransform.Translate(-Time.deltaTime*chargeSpeed, 0, 0); //Makes the distance independent of the framerate
			// The beam stretches from the enemy back to the teleport point it started from,
			// growing as the charge goes on.
			beamScaleY = Vector3.Distance(hojTransform.position, theBeamEndPoint.position)*0.033f;
			theBeam.localScale = new Vector3(1, beamScaleY, 1);
		}
	}
	
	void OnTriggerEnter (Collider hit) {
		if(hit.gameObject.tag == "Wall" || hit.gameObject.name == "HOJStopper"){
			StopCharge();
		}
	}
	
	IEnumerator TeleportTo () {
		if(theTelePoint == null){
			// Index 0 of teleportPoints is the parent's own transform, so the range 1 to
			// childCount picks among its children.
			telePointNum = Random.Range(1, teleportPointsParent.childCount + 1);
			theTelePoint = teleportPoints[telePointNum];
		}
		theBeamEndPoint.position = theTelePoint.position;
		// Random.Range(-10,10) yields -10 to 9, so with the defaults the wait runs from 0 to 0.57
		// seconds.
		yield return new WaitForSeconds(Random.Range(-10, 10)*0.1f*waitTimeError + waitTime);
		
		hojTransform.eulerAngles = new Vector3(0,0,ChargeAngle());
		// Lands up to 1.5 units from the point on each axis.
		hojTransform.position = new Vector3(theTelePoint.position.x + Random.Range(-15,15)*0.1f, theTelePoint.position.y + Random.Range(-15,15)*0.1f, theTelePoint.position.z);
		theTelePoint = null;
		
		AudioController.Play("dawnHOJCharge", transform);
		animHOJ.Play("Appear");
		// Charging starts only once the Appear clip completes.
		animHOJ.animationCompleteDelegate = IsCompleteTeleporting;
	}
	
	void IsCompleteTeleporting(tk2dAnimatedSprite sprite, int clipId){
		animHOJ.Play("Charge");
		isCharging = true;
		ColliderEnable(true);
		theBeam.gameObject.SetActive(true);
		
		if(explodeInAir){
			StartCoroutine(ExplodeInAir());
		}
	}
	
	/// <summary>
	/// Takes the angle from the teleport point to the player in degrees, plus up to angleError of
	/// integer jitter. Atan only covers -90 to 90 and the charge moves along local negative x, so
	/// 180 is added when the player is to the right; a player up and right at 45 degrees gives 225.
	/// Angles from 90 to 270 flip the sprite vertically to keep it upright.
	/// </summary>
	float ChargeAngle () {
		float theAngle = 0;
		if(chargePlayer == 1 && mainChar != null){
			xPos = mainChar.position.x - theTelePoint.position.x;
			yPos = mainChar.position.y - theTelePoint.position.y;
			
			length = Mathf.Sqrt((xPos*xPos)+(yPos*yPos));
			xPos = xPos/length;
			yPos = yPos/length;
			
			theAngle = Mathf.RoundToInt(Mathf.Atan(yPos/xPos)*57.29578f + Random.Range(-angleError,angleError + 1));
			
			if(xPos > 0){
				theAngle += 180;
			}
		}
		else{
			theAngle = Random.Range(1,361);
		}
		
		if(theAngle >= 90 && theAngle <= 270){
			if(hojTransform != null) hojTransform.localScale = new Vector3(1,-1,1);
		}
		else{
			if(hojTransform != null) hojTransform.localScale = new Vector3(1,1,1);
		}
		
		return theAngle;
	}
	
	void StopCharge () {
		ColliderEnable(false);
		isCharging = false;
		theBeam.localScale = startScale;
		theBeam.gameObject.SetActive(false);
		AudioController.Play("dawnHOJExplode", transform);
		animHOJ.Play("Explode");
		animHOJ.animationCompleteDelegate = IsCompleteExploding;
		// Only explosions within 25 units of the player shake the screen.
		if(Vector3.Distance(Aaru.Instance.transform.position, transform.position) < 25f){
			Aaru.Instance.ScreenShake(0.5f,0.245f,0.085f);
		}
	}
	
	void IsCompleteExploding(tk2dAnimatedSprite sprite, int clipId){
		StartCoroutine(TeleportTo());
	}
	
	IEnumerator ExplodeInAir () {
		// Explodes between explodeTime and explodeTime plus one second after the charge starts,
		// unless a wall stopped it first.
		yield return new WaitForSeconds(Random.value + explodeTime);
		
		if(isCharging){
			StopCharge();
		}
	}
	
	void ColliderEnable (bool state) {
		// Covers the colliders on this object and all its children, cached in Start.
		for(int a=0;a<colliderCount;a++){
			hojColliders[a].enabled = state;
		}
	}
	
	public void PlayerInside (int isInside) {
		chargePlayer = isInside;
		if(isInside == 1){
			// Cancels any pending teleport or air-explosion timer. It then teleports straight to
			// playerStartPoint or, when mid-charge, explodes first and gets there through the
			// explode callback.
			StopAllCoroutines();
			theTelePoint = playerStartPoint;
			if(!isCharging){
				StartCoroutine(TeleportTo());
			}
			else{
				StopCharge();
			}
		}
	}
	
	void Death () {
		Aaru.Instance.EnemyDeathWhiteFade();
		animHOJ.Stop();
		gameObject.SendMessage("DoKillEffect");
		StopAllCoroutines();
		isCharging = false;
		Destroy(theBeam.gameObject);
		AudioController.Play("playerTeleportIntoEnemy");
		hojTransform.localScale = new Vector3(1,1,1);
		Destroy(gameObject, 0.8f);
	}
	
	void OnDisable () {
		StopAllCoroutines();
	}
}
