/*
 * Fires and tracks the player's single bullet. StartShoot loops as a coroutine: it waits for the
 * shoot axis, grows chargePower while the axis is held, and on release spawns a bullet pushed
 * along the aim, then waits 0.6 s and restarts. BulletDistance removes a bullet that gets 60 units
 * away. AaruTeleport uses TheBullet, HasShot and DestroyBullet.
 */
using UnityEngine;
using System.Collections;

public class AaruShoot : MonoBehaviour {
	
	#region Private variables
	private Transform myTransform;
	private Transform bulletInstance;
	private GameObject bulletObject;
	private float maxChargeTime = 0.6f;
	private float minForce = 15f;
	private float maxForce = 33f;
	private bool hasShot;
	private GameObject cursorObject;
	private mousePointer cursorScript;
	private float chargePower = 0f;
	private float[] theAim = new float[3];
	private float impulse;
	private string shootInput;
	#endregion
	
	#region Public variables
	public Transform bulletPrefab;
	public bool canShoot;
	#endregion
	
	#region Defaults
	private void Awake() {
		//put controls into variables
		shootInput = GameInfo.Instance.GamePadInput[2];
		
		myTransform = transform;
	}
	
	// Use this for initialization
	private void Start() {
		cursorObject = GameObject.Find("Cursor");
		cursorScript = cursorObject.GetComponent<mousePointer>();
	}
	
	private void OnEnable() {
		StartCoroutine(StartShoot());
	}
	#endregion
	
	/// <summary>
	/// Checks every 0.1 s while a shot exists, restarting itself to keep polling.
	/// </summary>
	private IEnumerator BulletDistance() {
		yield return new WaitForSeconds(0.1f);
		if (hasShot) {
			if (Vector3.Distance(transform.position, bulletInstance.position) >= 60f) {
				print ("Bullet went too far. Range : " + Vector3.Distance(transform.position, bulletInstance.position));
				AudioController.Play("bulletDeath");
				DestroyTheBullet();
				yield break;
			} else {
				StartCoroutine("BulletDistance");
			}
		}
	}
	
	IEnumerator StartShoot(){
		chargePower = 0f;
		while (Input.GetAxis(shootInput) < 0.1f){
			yield return null;
		}
		
		if (canShoot){
			//charge up
			while (Input.GetAxis(shootInput) > 0.1f){
				ChargeShot();
				cursorScript.CursorAnimate(1);
				yield return null;
			}
			
			// A release just after death fires nothing, but the cooldown still runs.
			if (GameInfo.Instance.JustDied == false) {
				//shoot
				cursorScript.CursorAnimate(0);
				Shoot();
				impulse += ForceOffset();
				bulletInstance.rigidbody.AddForce(new Vector3(theAim[0], theAim[1], 0f) * impulse, ForceMode.Impulse);
			}
		}
		//cooldown
		yield return new  WaitForSeconds(0.6f);
		StartCoroutine(StartShoot());
	}
	
	void ChargeShot(){
		// Grows about 1.17 per second (1 / 0.6 × 0.7), reaching 0.3 after about 0.26 s and 1 after
		// about 0.86 s.
		chargePower = Mathf.Clamp01(chargePower + 1f / maxChargeTime * Time.deltaTime * 0.7f);
	}
	
	void Shoot(){
		DestroyTheBullet();
		StopCoroutine("BulletDistance");
		StartCoroutine("BulletDistance");
		cursorScript.BulletAlive(true);
		hasShot = true;
		//shot towards the aim direction
		theAim = Aaru.Instance.Aim(true);
		// Short taps count as zero charge. Lerp runs from maxForce to minForce, so more charge
		// means a weaker shot: charge 0 gives 33, 0.5 gives 24 and 1 gives 15.
		if (chargePower < 0.3f) {
			chargePower = 0f;
		}
		impulse = Mathf.Lerp(maxForce, minForce, chargePower);
		
		//bullet
		bulletInstance = Instantiate(bulletPrefab, new Vector3(myTransform.position.x, myTransform.position.y, 0f), Quaternion.Euler(new Vector3(0f, 0f, theAim[2]))) as Transform;
		bulletObject = bulletInstance.gameObject;
		// The loud sound plays only above 0.75 of maxForce, which is 24.75.
		if (impulse > maxForce * 0.75) {
			AudioController.Play("playerShootLoud");
		} else {
			AudioController.Play("playerShootDiscrete");
		}
	}
	
	/// <summary>
	/// Adds 70% of rightward speed, leftward speed only when aiming left, and upward speed. A
	/// length is returned, so it never lowers the impulse; for example, velocity (10, -5) adds 7.
	/// </summary>
	float ForceOffset() {
		Vector3 offSet = new Vector3(Aaru.Instance.xVelocity, Aaru.Instance.yVelocity, 0f);
		if (theAim[0] < 0f && offSet[0] < 0f) {
			offSet[0] = -1 * Mathf.Abs(offSet[0]) * 0.7f;
		} else if (offSet[0] > 0f) {
			offSet[0] = Mathf.Abs(offSet[0]) * 0.7f;
		} else {
			offSet[0] = 0f;
		}
		
		if (offSet[1] > 0f) {
			offSet[1] = offSet[1] * 0.7f;
		} else {
			offSet[1] = 0f;
		}
		
		return offSet.magnitude;
	}
	
	#region Collection
	public void DestroyBullet() {
		if (bulletObject) {
			Destroy(bulletObject);
		}
		hasShot = false;
		cursorScript.BulletAlive(false);
	}
	
	/// <summary>
	/// Asks the bullet to remove itself by message, whereas DestroyBullet destroys it directly and
	/// also clears hasShot and the cursor state.
	/// </summary>
	public void DestroyTheBullet() {
		if (bulletObject) {
			bulletObject.SendMessage("DestroyBullet");
		}
	}
	
	public Transform TheBullet() {
		return bulletInstance;
	}
	
	public bool HasShot() {
		return hasShot;
	}
	
	public void AaruIsDead() {
		hasShot = false;
		Destroy(bulletObject);
	}
	#endregion
	
	#region Debug
	void OnDisable() {
		StopAllCoroutines();
	}
	#endregion
}
