/*
 * Performs the player's charge dash and tilts the character graphics. Without a gamepad,
 * StartCharge polls the charge axis in a coroutine loop; with one, TryCharge must be called from
 * elsewhere. A charge sets Aaru's velocity along the aim, or along the ground when aiming into it,
 * then schedules StopCharging after 0.4 s and runs SlowCharge to damp the dash. Each frame,
 * DoRotation aligns the graphics to the ground, holds the dash angle while charging, then eases
 * back to level.
 */
using UnityEngine;
using System.Collections;

public class AaruChargeRotate : MonoBehaviour {

	#region Consts
	private const float CHARGE_START_SPEED = 27f;
	private const float CHARGE_STOP_SPEED = 25f;
	private const float CHARGE_COOLDOWN = 0.8f;
	#endregion
	
	#region Public variables
	private float groundNormalX;
	private float groundNormalY;
	public bool canCharge;

	public Transform charGraphics;
	public tk2dAnimatedSprite bodyGraphics;
	#endregion
	
	#region Private variables
	private bool justCharged;
	/// <summary>
	/// Set by StartRotation: xDir is the sprite's x scale, and zDir is the sign of the folded dash
	/// angle, which DoRotation uses to end the easing.
	/// </summary>
	private int xDir = -1;
	private int zDir;
	private float startRotation;
	private float groundAngle;
	private float[] theAim = new float[3];
	private string chargeInput;
	private bool groundCharge;
	private bool mouseAim;
	private bool gamePad;
	#endregion
	
	#region Defaults
	private void Awake() {
		//put controls into variables
		chargeInput = GameInfo.Instance.GamePadInput[1];
		
		//aim order to charge
		mouseAim = GameInfo.Instance.ChargeToAim == 1;
		
		//gameplay type
		gamePad = GameInfo.Instance.GamePad;
	}
	
	private void OnEnable() {
		if (!gamePad) {
			StartCoroutine(StartCharge());
		}
	}
	
	private void Update () {
			DoRotation();
	}
	#endregion
	
	public void TryCharge() {
		if (CanCharge() && canCharge) {
			Aaru.Instance.JustCharged();
			Invoke("StopCharging", 0.4f);
			Aaru.Instance.HasLandedAfterCharge = false;
			Charge();
			StartCoroutine("SlowCharge");
		}
	}
	
	#region Normal based charging
	/// <summary>
	/// A press starts one charge followed by a 0.8 s cooldown, and if charging is refused it
	/// retries after 0.1 s. When the axis is already held on entry it waits for release first, so
	/// holding never repeats a charge.
	/// </summary>
	private IEnumerator StartCharge() {
		if (Input.GetAxis(chargeInput) < 0.1f) {
			while (Input.GetAxis(chargeInput) < 0.1f) {
				yield return null;
			}
			if (CanCharge() && canCharge) {
				Aaru.Instance.JustCharged();
				Invoke("StopCharging", 0.4f);
				Aaru.Instance.HasLandedAfterCharge = false;
				Charge();
				StartCoroutine("SlowCharge");
				yield return new WaitForSeconds(CHARGE_COOLDOWN);
				StartCoroutine(StartCharge());
				yield break;
			}
			else {
				Invoke("CouldntCharge", 0.1f);
				yield break;
			}
		} else  {
			while (Input.GetAxis(chargeInput) > 0.1f) {
				yield return null;
			}
		}
		StartCoroutine(StartCharge());
	}
	
	/// <summary>
	/// Every 0.04 s while IsCharging, keeps the player airborne, adds 0.5 to gravity and keeps 97%
	/// of each velocity component.
	/// </summary>
	IEnumerator SlowCharge() {
		Aaru.Instance.Grounded = false;
		Aaru.Instance.gravity += 0.5f;
		Aaru.Instance.xVelocity *= 0.97f;
		Aaru.Instance.yVelocity *= 0.97f;
		yield return new WaitForSeconds(0.04f);
		if (Aaru.Instance.IsCharging) {
			StartCoroutine("SlowCharge");
		}
	}
	
	void CouldntCharge() {
		StartCoroutine(StartCharge());
	}
	#endregion
	
	void Charge() {
		theAim = Aaru.Instance.Aim(mouseAim);
		if (Aaru.Instance.Grounded) {
			groundNormalX = Aaru.Instance.GroundNormalX();
			groundNormalY = Aaru.Instance.GroundNormalY();
			
			if (theAim[0] >= 0f) {
				// Aiming below the ground tangent replaces the aim with the tangent. For example,
				// on flat ground with normal (0,1), aim (0.9, -0.4) becomes (1, 0); otherwise the
				// player leaves the ground.
				if (theAim[1] < -groundNormalX) {
					theAim[0] = groundNormalY;
					theAim[1] = -groundNormalX;
					groundCharge = true;
				} else {
					groundCharge = false;
					Aaru.Instance.Grounded = false;
				}
			} else if (theAim[0] < 0f) {
				if (theAim[1] < groundNormalX) {
					theAim[0] = -groundNormalY;
					theAim[1] = groundNormalX;
					groundCharge = true;
				} else {
					groundCharge = false;
					Aaru.Instance.Grounded = false;
				}
			}
		}
		
		
		Aaru.Instance.xVelocity = theAim[0] * CHARGE_START_SPEED;
		// Vertical speed gets 0.75 of the full 27, so an aim straight up gives yVelocity 20.25.
		Aaru.Instance.yVelocity = theAim[1] * CHARGE_START_SPEED * 0.75f;
		AudioController.Play("playerCharge");
		StartRotation();
	}
	
	void StopCharging() {
		Aaru.Instance.StoppedCharging();
		justCharged = true;
		// A ground dash that ends on the ground counts as landed.
		if (groundCharge && Aaru.Instance.Grounded) {
			Aaru.Instance.HasLandedAfterCharge = true;
		}
	}
	
	#region Rotation and dirs
	bool CanCharge() {
		if (Aaru.Instance.HasLandedAfterCharge || Aaru.Instance.Grounded) {
			return true;
		}
		return false;
	}
	
	void StartRotation() {
		// Converts the velocity angle to degrees and folds it into -90..90, so a leftward dash
		// mirrors the sprite. For example, velocity (-10, 10) gives 135, folded to -45 with xDir
		// -1 and zDir -1.
		startRotation = (57.29578f) * Mathf.Atan2(Aaru.Instance.yVelocity, Aaru.Instance.xVelocity);
		if (startRotation < -90f) {
			xDir = -1;
			startRotation = startRotation + 180f;
			zDir = 1;
		} else if (startRotation <= 90f && startRotation >= -90f) {
			xDir = 1;
			if (startRotation > 0f) {
				zDir = 1;
			} else {
				zDir = -1;
			}
		} else if (startRotation > 90f) {
			xDir = -1;
			startRotation = startRotation - 180f;
			zDir = -1;
		}
		
		if (bodyGraphics.scale.x != xDir) {
			bodyGraphics.scale = new Vector3(xDir, 1f, 1f);
		}
	}
	
	void DoRotation() {
		if (!Aaru.Instance.IsCharging && justCharged == false) {
			groundAngle = Aaru.Instance.GroundNormalX();
			charGraphics.eulerAngles = new Vector3(0f,0f,(-57.29578f * groundAngle));
		} else if (Aaru.Instance.IsCharging) {
			charGraphics.eulerAngles = new Vector3(0f,0f,startRotation);
		} else {
			charGraphics.rotation = Quaternion.Slerp(charGraphics.rotation, Quaternion.identity, Time.deltaTime * 4f);
			// rotation.z is the quaternion component, not degrees. Easing ends once it is near
			// zero on the dash's side or the player is grounded.
			if (zDir * charGraphics.rotation.z <= 0.01f || Aaru.Instance.Grounded == true) {
				justCharged = false;
			}
		}
	}
	#endregion
	
	#region Collection
	public void SetGraphicsRotation(Vector3 rotGraphics) {
		charGraphics.eulerAngles = rotGraphics;
	}
	#endregion
	
	#region Debug
	void OnDisable() {
		StopAllCoroutines();
	}
	#endregion
}
