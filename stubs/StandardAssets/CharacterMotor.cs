// Stand-in for the engine's standard-asset CharacterMotor script (a plain replacement, see README).
using UnityEngine;

[System.Serializable]
public class CharacterMotorMovement {
	public float maxSidewaysSpeed = 10f;
	public float gravity = 28f;
	public Vector3 velocity;
}

[System.Serializable]
public class CharacterMotorJumping {
	public bool enabled = true;
}

[System.Serializable]
public class CharacterMotorSliding {
	public bool enabled = true;
}

// Moves its object through the CharacterController each frame. OnJump and OnFall are broadcast
// (the animation state sits on a child), OnLand is sent to the object itself (Aaru).
[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour {
	public bool canControl = true;
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump = false;
	public bool grounded = false;
	public Vector3 groundNormal = Vector3.zero;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	const float groundAcceleration = 30f, airAcceleration = 20f, jumpHeight = 3.5f, slideSpeed = 15f, stickDown = 0.05f, jumpBuffer = 0.2f;
	CharacterController controller;
	bool isJumping, holdingJump, lastInputJump;
	float jumpPressTime = -100f;

	void Awake() {
		controller = GetComponent<CharacterController>();
	}

	void Update() {
		float dt = Time.deltaTime;
		if (dt <= 0f) return;
		// A press counts for a short while, so one made just before landing still jumps.
		if (inputJump && !lastInputJump) jumpPressTime = Time.time;
		lastInputJump = inputJump;

		Vector3 v = movement.velocity;
		float desired = 0f;
		if (IsSliding()) desired = Mathf.Sign(groundNormal.x) * slideSpeed;
		else if (canControl) desired = Mathf.Clamp(inputMoveDirection.x, -1f, 1f) * movement.maxSidewaysSpeed;
		v.x = Mathf.MoveTowards(v.x, desired, (grounded ? groundAcceleration : airAcceleration) * dt);

		// On the ground upward speed is dropped; scripts that launch the player clear grounded first.
		if (grounded) v.y = Mathf.Min(0f, v.y);
		if (isJumping && holdingJump && !inputJump) {
			holdingJump = false;
			if (v.y > 0f) v.y *= 0.5f;
		}
		v.y -= movement.gravity * dt;
		if (grounded && jumping.enabled && canControl && Time.time - jumpPressTime < jumpBuffer) {
			v.y = Mathf.Sqrt(2f * Mathf.Max(0f, movement.gravity) * jumpHeight);
			grounded = false;
			isJumping = holdingJump = true;
			jumpPressTime = -100f;
			movement.velocity = v;
			BroadcastMessage("OnJump", SendMessageOptions.DontRequireReceiver);
			v = movement.velocity;
		}
		movement.velocity = v;

		// A grounded motor presses down a little so it keeps finding the ground even with no gravity.
		groundNormal = Vector3.zero;
		CollisionFlags flags = controller.Move(v * dt + (grounded ? Vector3.down * stickDown : Vector3.zero));
		bool below = (flags & CollisionFlags.Below) != 0;
		if (below && movement.velocity.y < 0f) movement.velocity.y = 0f;
		if ((flags & CollisionFlags.Above) != 0 && movement.velocity.y > 0f) movement.velocity.y = 0f;
		if ((flags & CollisionFlags.Sides) != 0) movement.velocity.x = 0f;
		if (below && groundNormal == Vector3.zero) groundNormal = Vector3.up;

		if (!grounded && below) {
			grounded = true;
			isJumping = false;
			SendMessage("OnLand", SendMessageOptions.DontRequireReceiver);
		} else if (grounded && !below) {
			grounded = false;
			if (!isJumping) BroadcastMessage("OnFall", SendMessageOptions.DontRequireReceiver);
		}
	}

	// Sent by CharacterController.Move; a hit on the top of a collider gives the ground's normal,
	// the most upward face of the (possibly turned) collider.
	void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.moveDirection.y >= 0f || Mathf.Abs(controller.bounds.min.y - hit.collider.bounds.max.y) > 0.01f) return;
		Vector3 n = hit.transform.up, r = hit.transform.right;
		if (Mathf.Abs(r.y) > Mathf.Abs(n.y)) n = r;
		groundNormal = n.y < 0f ? -n : n;
	}

	public bool IsJumping() {
		return isJumping;
	}

	public bool IsGrounded() {
		return grounded;
	}

	// Sliding happens on ground steeper than the controller's slope limit.
	public bool IsSliding() {
		return grounded && sliding.enabled && groundNormal.y > 0f && groundNormal.y <= Mathf.Cos(controller.slopeLimit * Mathf.Deg2Rad);
	}
}
