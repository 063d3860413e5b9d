/*
 * Drives the player's body sprite from movement, aiming and slide state by choosing among numbered
 * animation states. Each frame, Update reads the aim from Aaru.Instance and sends turns, slides,
 * idle-look and running into SelectState. Other components call the public Play and On methods for
 * charge, landing, jump and fall. SelectState drops a repeat of the current state (except look,
 * state 1), mirrors the sprite toward the mouse and hands off to DoState, which plays clips and
 * hooks tk2d completion and frame-event callbacks. SetState and SetAnim force an animation and
 * lock out further changes until CanAnim runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/*Mouse: 0f = right / 90f = up / 180f or -180f = left / -90f = down*/
public class AaruAnimationState : MonoBehaviour {
	
	
	public Transform graphicsParent;
	public Transform graphicsEffectsFront;
	public tk2dAnimatedSprite animBody;
	
	private tk2dAnimatedSprite animEffectsFront;
	/// <summary>
	/// State id last applied by SelectState. Repeats are checked against it, PlaySlide only
	/// proceeds while it is still 6, and CanAnim resets it to 1.
	/// </summary>
	private int lastStateId;
	private float xMouse;
	private float lastXMouse;
	private Camera mainCamera;
	private Transform myTransform;
	/// <summary>
	/// Set while a grounded landing or turn clip plays, so Update stops calling Movement. That
	/// clip's completion callback, FinishAnimGrounded, clears it.
	/// </summary>
	private bool finishAnim;
	/// <summary>
	/// Result of Aaru.Instance.Aim: index 0 is the horizontal component used for facing, and index
	/// 2 is read as an angle in degrees by PlayLook.
	/// </summary>
	private float[] aim = new float[3];
	/// <summary>
	/// When false, SelectState ignores every request. SetState, SetAnim and the death state clear
	/// it, and within this class only CanAnim sets it back.
	/// </summary>
	public bool canChangeAnim = true;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		mainCamera = Camera.main;
		animEffectsFront = graphicsEffectsFront.GetComponent<tk2dAnimatedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		/*if not charging*/
		if (Aaru.Instance.IsCharging == false) {
			/*get direction of the mouse on a 2d plane, no depth*/
			aim = Aaru.Instance.Aim(true);
			xMouse = aim[0];
			/*if not sliding*/
			if (Aaru.Instance.IsSliding() == false) {
				// Turn runs even while finishAnim is set, so a mouse flip can replace a landing
				// clip. Movement waits until the locking clip completes and the player is
				// grounded.
				Turn();
				if (finishAnim == false && Aaru.Instance.Grounded == true) {
					Movement(Input.GetAxis("MovementHorizontal"));
				}	
			} else {
				// Requested every frame while sliding, but SelectState lets state 6 through only
				// once, so PlaySlide is scheduled once per slide.
				SelectState(6);
			}
		}
	}
	
	/*Grounded movement or idle*/
	void Movement(float horInput) {
		// Horizontal input within ±0.1 counts as standing still and shows the look pose; anything
		// beyond that runs.
		if (horInput <= 0.1f && horInput >= -0.1f) {
			SelectState(1);
		} else {
			SelectState(7);
		}
	}
	
	/*if changed direction*/
	void Turn() {
		// Detects the mouse crossing to the other side of the character since the previous frame,
		// with exactly 0 counted as the right side. For example, lastXMouse 0.2 followed by xMouse
		// -0.1 plays a turn.
		if (xMouse >= 0f && lastXMouse < 0f || xMouse < 0f && lastXMouse >= 0f) {
			SelectState(4);
		}
		lastXMouse = xMouse;
	}
	
	/// <summary>
	/// Requests for the current state are dropped, except state 1, which must rerun every frame so
	/// the look frame tracks the mouse. The sprite is first mirrored to the mouse side; look and
	/// slide later set their own facing.
	/// </summary>
	void SelectState(int stateId) {
		/*if different state or new state is looking at mouse*/
		if (stateId != lastStateId || stateId == 1) {
			if (canChangeAnim == true) {
				int dir = MouseDirection();
			
				/*if new direction*/
				if (animBody.scale.x != dir) {
					animBody.scale = new Vector3(dir, 1f, 1f);	
				}
			
				DoState(stateId);
			
				lastStateId = stateId;
			}
		}
	}
	
	/// <summary>
	/// Ids map to clips as follows: 0 idle, 1 look, 2 charge, 3 land, 4 turn, 5 jump, 6 slide, 7
	/// run, 8 fall, 9 death. Any other id does nothing.
	/// </summary>
	void DoState(int stateId) {
		switch (stateId) {
		case 0:
			PlayAnim("Idle");
			break;
		case 1:
			PlayLook();
			break;
		case 2:
			PlayAnim("Charge");
			animBody.animationCompleteDelegate = FinishAnimAir;
			break;
		case 3:
			if (MovingForward()) {
				PlayAnim("Land");
			} else {
				PlayAnim("LandBackwards");
			}
			AudioController.Play("playerJumpLanding");
			// Blocks Movement until FinishAnimGrounded fires, so idle or run cannot cut the
			// landing short.
			finishAnim = true;
			animBody.animationCompleteDelegate = FinishAnimGrounded;
			break;
		case 4:
			PlayTurn();
			break;
		case 5:
			if (MovingForward()) {
				PlayAnim("Jump");
			} else {
				PlayAnim("JumpBackwards");
			}
			AudioController.Play("playerJump");
			animBody.animationCompleteDelegate = FinishAnimAir;
			break;
		case 6:
			// Delayed by 0.3 s. PlaySlide rechecks the slide and lastStateId, so a state change in
			// between cancels it.
			Invoke("PlaySlide", 0.3f);
			break;
		case 7:
			if (MovingForward()) {
				PlayAnim("Run");
			} else {
				PlayAnim("RunBackwards");
			}
			animBody.animationEventDelegate = AnimationEventDelegate;
			break;
		case 8:
			PlayAnim("Fall");
			break;
		case 9:
			// Clears the rotation of this object and of the sprite's parent. canChangeAnim stays
			// false, so SelectState cannot replace the death clip.
			transform.rotation = Quaternion.Euler(Vector3.zero);
			animBody.transform.parent.transform.rotation = Quaternion.Euler(Vector3.zero);
			PlayAnim("Death");
			canChangeAnim = false;
			break;
				
		}
	}
	
	/// <summary>
	/// Resume is needed because PlayLook pauses the sprite to hold a frame; without it the new clip
	/// would stay frozen.
	/// </summary>
	void PlayAnim(string animName) {
		animBody.Play(animName);
		if (animBody.Paused) {
			animBody.Resume();
		}
	}
	
	/// <summary>
	/// Returns true when horizontal input points to the mouse's side, and zero input counts as
	/// forward. For example, xMouse -0.5 with input 0.8 gives false, so the backwards clip plays.
	/// </summary>
	bool MovingForward() {
		if ((xMouse >= 0f && Input.GetAxis("MovementHorizontal") >= 0f) || (xMouse < 0f && Input.GetAxis("MovementHorizontal") <= 0f)) {
			return true;
		}
		return false;
	}
	
	int MouseDirection() {
		/*get the direction the mouse is pointing, either right or left*/
		if (xMouse >= 0f) {
			return 1;
		} 
		return -1;
	}
	
	/// <summary>
	/// Faces the sprite toward the side given by the sign of GroundNormalX and starts at frame 7,
	/// or at frame 0 when the mouse points to the other side. For example, normal x 0.3 with xMouse
	/// -0.2 gives frame 0 and scale 1.
	/// </summary>
	void PlaySlide() {
		if (Aaru.Instance.IsSliding() && !Aaru.Instance.IsCharging && lastStateId == 6) {
			int frame = 7;
		
			/*if slope is to the right*/
			if (Aaru.Instance.GroundNormalX() > 0f) {
				if (xMouse <= 0f) {
					frame = 0;
				}
				if (animBody.scale.x < 0f) {
					animBody.scale = new Vector3(1f, 1f, 1f);
				}
			} else {
				/*if slope is to the left*/
				if (xMouse > 0f) {
					frame = 0;
				}
				if (animBody.scale.x > 0f) {
					animBody.scale = new Vector3(-1f, 1f, 1f);
				}
			}
		
			AudioController.Play("playerSlide");
			StartCoroutine("SlideSound");
		
			animBody.PlayFromFrame("Slide", frame);
			if (animBody.Paused) {
				animBody.Resume();
			}
		}
	}
	
	/// <summary>
	/// Polls every 0.1 s by restarting itself, and stops the slide sound once sliding has ended.
	/// </summary>
	IEnumerator SlideSound() {
		if (!Aaru.Instance.IsSliding()) {
			AudioController.Stop("playerSlide", 1.0f);
			StopCoroutine("SlideSound");
			yield break;
		}
		
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("SlideSound");
	}
	
	/// <summary>
	/// On the ground a turn plays only while xVelocity is nonzero; otherwise the current clip is
	/// left running. In the air, FinishAnimAir decides what follows the turn.
	/// </summary>
	void PlayTurn() {
		if (Aaru.Instance.Grounded == true) {
			if (Aaru.Instance.xVelocity != 0f) {
				if (MovingForward()) {
					PlayAnim("Turn");
				} else {
					PlayAnim("TurnReversed");
				}
				finishAnim = true;
				animBody.animationCompleteDelegate = FinishAnimGrounded;
			}
		} else {
			PlayAnim("TurnInAir");
			animBody.animationCompleteDelegate = FinishAnimAir;
		}
	}
	
	/// <summary>
	/// Holds one frame of the paused Look clip, chosen from the aim angle corrected by the ground
	/// tilt. On flat ground, aim[2] 0 gives rot 90, scale -1 and frame 11, and aim[2] 90 gives rot
	/// 180, scale 1 and frame 21.
	/// </summary>
	void PlayLook() {
		PlayAnim("Look");
		animBody.Pause();
		/*only 22 frames available, so the 360 degrees are split into
		ranges of 8.57 degrees, mirrored on both sides of the character*/
		float rot = aim[2] + 90f + (57.29578f * Aaru.Instance.GroundNormalX());
		// Wraps rot into 0–360 once. Exactly 360 is kept and falls in the frame-0 band.
		if (rot > 360) {
			rot -= 360;
		} else if (rot < 0) {
			rot += 360;
		}
		
		// From 180 up the scale is 1, and below 180 it is -1, replacing the facing that
		// SelectState set.
		int dir = 0;
		if (rot >= 180f) {
			dir = 1;
		} else {
			dir = -1;
		}
		animBody.scale = new Vector3(dir, 1f, 1f);
		
		// Each band is 360/42 ≈ 8.57 degrees wide, and rot and 360 - rot share a frame. For
		// example, 10 and 350 both give frame 1.
		if (rot < 90f || rot >= 270f) {
			if (rot < 4.29f || rot >= 355.71f) {
				//frame 0
				SetFrame(0);
			} else if ((rot >= 4.29f && rot < 12.86f) || (rot >= 347.14f && rot < 355.71f)) {
				SetFrame(1);
			} else if ((rot >= 12.86f && rot < 21.43f) || (rot >= 338.57f && rot < 347.14f)) {
				SetFrame(2);
			} else if ((rot >= 21.43f && rot < 30f) || (rot >= 330f && rot < 338.57f)) {
				SetFrame(3);
			} else if ((rot >= 30f && rot < 38.57f) || (rot >= 321.43f && rot < 330f)) {
				SetFrame(4);
			} else if ((rot >= 38.57f && rot < 47.14f) || (rot >= 312.86f && rot < 321.43f)) {
				SetFrame(5);
			} else if ((rot >= 47.14f && rot < 55.71f) || (rot >= 304.29f && rot < 312.86f)) {
				SetFrame(6);
			} else if ((rot >= 55.71f && rot < 64.29f) || (rot >= 295.71f && rot < 304.29f)) {
				SetFrame(7);
			} else if ((rot >= 64.29f && rot < 72.86f) || (rot >= 287.14f && rot < 295.71f)) {
				SetFrame(8);
			} else if ((rot >= 72.86f && rot < 81.43f) || (rot >= 278.57f && rot < 287.14f)) {
				SetFrame(9);
			} else if ((rot >= 81.43f && rot < 90f) || (rot >= 270f && rot < 278.57f)) {
				SetFrame(10);
			}
		} else {
			if ((rot >= 90f && rot < 98.57f) || (rot >= 261.43f && rot < 270f)) {
				SetFrame(11);
			} else if ((rot >= 98.57f && rot < 107.14f) || (rot >= 252.86f && rot < 261.43f)) {
				SetFrame(12);
			} else if ((rot >= 107.14f && rot < 115.71f) || (rot >= 244.29f && rot < 252.86f)) {
				SetFrame(13);
			} else if ((rot >= 115.71f && rot < 124.29f) || (rot >= 235.71f && rot < 244.29f)) {
				SetFrame(14);
			} else if ((rot >= 124.29f && rot < 132.86f) || (rot >= 227.14f && rot < 235.71f)) {
				SetFrame(15);
			} else if ((rot >= 132.86f && rot < 141.43f) || (rot >= 218.57f && rot < 227.14f)) {
				SetFrame(16);
			} else if ((rot >= 141.43f && rot < 150f) || (rot >= 210f && rot < 218.57f)) {
				SetFrame(17);
			} else if ((rot >= 150f && rot < 158.57f) || (rot >= 201.43f && rot < 210f)) {
				SetFrame(18);
			} else if ((rot >= 158.57f && rot < 167.14f) || (rot >= 192.86f && rot < 201.43f)) {
				SetFrame(19);
			} else if ((rot >= 167.14f && rot < 175.71f) || (rot >= 184.29f && rot < 192.86f)) {
				SetFrame(20);
			} else if (rot >= 175.71f && rot < 184.29f) {
				//frame 21
				SetFrame(21);
			}
		}
	}
	
	void SetFrame(int frameNum) {
		animBody.SetFrame(frameNum);
	}
	
	/// <summary>
	/// Plays a state directly, bypassing SelectState's repeat check, facing and lastStateId, then
	/// locks changes. With stateTime 0 no unlock is scheduled, so the lock lasts until an earlier
	/// pending CanAnim runs.
	/// </summary>
	public void SetState(int stateNum, float stateTime = 0) {
		DoState(stateNum);
		canChangeAnim = false;
		if (stateTime > 0f) {
			CancelInvoke("CanAnim");
			Invoke("CanAnim", stateTime);
		}
	}
	
	/// <summary>
	/// Works like SetState but takes a named clip, a start frame and an explicit facing dir. A
	/// positive stateTime cancels any pending unlock and restarts the timer.
	/// </summary>
	public void SetAnim(string animName, int frameNum, int dir, float stateTime = 0) {
		canChangeAnim = false;
		
		animBody.scale = new Vector3(dir, 1f, 1f);
		
		animBody.PlayFromFrame(animName, frameNum);
		if (animBody.Paused) {
			animBody.Resume();	
		}
		
		if (stateTime > 0f) {
			CancelInvoke("CanAnim");
			Invoke("CanAnim", stateTime);	
		}
	}
	
	/// <summary>
	/// Unlocks animation and sets lastStateId to 1 so any state is accepted next; also lets Aaru
	/// slide again.
	/// </summary>
	void CanAnim() {
		lastStateId = 1;
		canChangeAnim = true;
		Aaru.Instance.CanSlideAgain();
	}
	
	#region Collection
	public void PlayCharge() {
		SelectState(2);
	}
	
	public void PlayLanding() {
		if (!Aaru.Instance.IsCharging) {
			SelectState(3);
		}
	}
	
	/// <summary>
	/// Also ends charging and marks the player as landed after a charge, which makes
	/// AaruChargeRotate.CanCharge pass even in the air.
	/// </summary>
	public void OnJump() {
		SelectState(5);
		Aaru.Instance.IsCharging = false;
		Aaru.Instance.HasLandedAfterCharge = true;
	}
	
	public void OnFall() {
		if (!Aaru.Instance.IsCharging) {
			SelectState(8);
		}
	}
	
	void FinishAnimGrounded(tk2dAnimatedSprite sprite, int clipId) {
		finishAnim = false;
	}
	
	/// <summary>
	/// For charge, jump and air-turn clips: grounded without sliding releases finishAnim, grounded
	/// while sliding switches to run after 0.2 s, and in the air it falls.
	/// </summary>
	void FinishAnimAir(tk2dAnimatedSprite sprite, int clipId) {
		if (Aaru.Instance.Grounded) {
			if (!Aaru.Instance.IsSliding()) {
				finishAnim = false;
			} else {
				Invoke("ChargeSlope", 0.2f);
			}
		} else {
			SelectState(8);
		}
	}
	#endregion
	
	#region Event triggers
	/// <summary>
	/// On frames tagged SmokeRun, the smoke sprite is mirrored by eventInt times the mouse side and
	/// attached to graphicsParent. After 0.2 s, SmokeOnRun plays it and detaches it, leaving the
	/// smoke in place.
	/// </summary>
	void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum) {
		if (frame.eventInfo == "SmokeRun") {
			animEffectsFront.scale = new Vector3(frame.eventInt * MouseDirection(), 1f, 1f);
			Parenting(true, graphicsParent, graphicsEffectsFront);
			Invoke("SmokeOnRun", 0.2f);
		}
	}
	#endregion
	
	void SmokeOnRun() {
		animEffectsFront.Play("RunSmoke");
		AudioController.Play("playerSteps");
		Parenting(false, graphicsParent, graphicsEffectsFront);
	}
	
	#region Parenting
	void Parenting(bool isParenting, Transform parentTransform, Transform transformOne, Transform transformTwo) {
		if (isParenting) {
			transformOne.parent = parentTransform;
			transformOne.position = parentTransform.position;
			transformOne.rotation = parentTransform.rotation;
			transformTwo.parent = parentTransform;
			transformTwo.position = parentTransform.position;
			transformTwo.rotation = parentTransform.rotation;
		} else {
			transformOne.parent = null;
			transformTwo.parent = null;
		}
	}
	
	void Parenting(bool isParenting, Transform parentTransform, Transform transformOne) {
		if (isParenting) {
			transformOne.parent = parentTransform;
			transformOne.position = parentTransform.position;
			transformOne.rotation = parentTransform.rotation;
		} else {
			transformOne.parent = null;
		}
	}
	#endregion
	
	void ChargeSlope() {
		SelectState(7);
	}
	
	#region Debug
	void OnDisable() {
		StopAllCoroutines();
	}
	#endregion
	
	/// <summary>
	/// Sets the side that Turn compares against, so the next frame's crossing check starts from
	/// this value.
	/// </summary>
	public void SetLastXMouse(float dir) {
		lastXMouse = dir;
	}
}
