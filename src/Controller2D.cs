/*
 * Turns horizontal axis and jump input into CharacterMotor commands each frame. On a gamepad it
 * also runs a coroutine that lets a jump press in mid-air start a charge on Aaru. Awake picks the
 * jump axis once, from GameInfo's gamepad setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]
public class Controller2D : MonoBehaviour {

	private CharacterMotor motor;
	private Vector3 directionVector;
	private float directionLength;
	private float inpAxis;
	private bool gamePad;
	private string jumpInput;

	public LayerMask wallsLayer;
	public bool canMove = true;
	
	// Use this for initialization
	void Awake () {
		motor = gameObject.GetComponent<CharacterMotor>();
		gamePad = GameInfo.Instance.GamePad;
		// Only the gamepad path starts the charge coroutine, so keyboard input never attempts a
		// charge here.
		if(gamePad){
			jumpInput = GameInfo.Instance.GamePadInput[1];
			StartCoroutine("ChargeInputCheck");
		}
		else{
			jumpInput = GameInfo.Instance.GamePadInput[0];
		}
	}
	
	// Update is called once per frame
	void Update () {
		inpAxis = Input.GetAxis("MovementHorizontal");
		
		// Gamepad stick values snap to full steps: 0.3 becomes 1, -0.5 becomes -1, and anything
		// inside ±0.1 becomes 0.
		if(gamePad){
			if(inpAxis >= 0.1f){
				inpAxis = Mathf.Ceil(inpAxis);
			}
			else if(inpAxis <= -0.1f){
				inpAxis = Mathf.Floor(inpAxis);
			}
			else{
				inpAxis = 0f;
			}
		}
		
		directionVector = new Vector3(inpAxis, 0, 0);
		motor.inputMoveDirection = directionVector;
		// Jump is held off while Aaru is charging.
		motor.inputJump = Input.GetAxis(jumpInput) > 0.1f && !Aaru.Instance.IsCharging;
	}
	
	/// <summary>
	/// Waits for a press, tries one charge if the motor is airborne, then waits for release, so one
	/// press gives at most one charge attempt.
	/// </summary>
	IEnumerator ChargeInputCheck(){
		while(true){
			while(Input.GetAxis(jumpInput) < 0.1f){
				yield return null;
			}
			
			if(motor.IsJumping() || (!motor.IsGrounded())){
				if(CanCharge()){
					Aaru.Instance.TryCharge();
				}
			}
			
			while(Input.GetAxis(jumpInput) > 0.1f){
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// A charge is allowed while rising; otherwise only when no wall-layer collider lies within 2.2
	/// units straight below.
	/// </summary>
	bool CanCharge(){
		bool canCharge = false;
		
		if(motor.movement.velocity.y > 0.0f ){
			canCharge = true;
		}
		else{
			canCharge = !Physics.Raycast(transform.position, Vector3.down, 2.2f, wallsLayer);
		}
		
		return(canCharge);
	}
}
