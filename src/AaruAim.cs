using UnityEngine;

/// <summary>
/// Tracks one aim direction from the mouse or aim stick and a second one from the movement axes.
/// Each is a unit vector plus a z angle in degrees.
/// </summary>
public class AaruAim : MonoBehaviour {
	/// <summary>
	/// Starting at -1 matches gamePadAngle, so aim begins pointing left.
	/// </summary>
	private float xPos=-1, length, lengthMove;
	private float xPosMove=-1;
	private float yPos, yPosMove;
	private float lastXPos=1, lastXPosMove=1;
	private float lastYPos, lastYPosMove;
	private float zRotation, zRotationMove;
	private bool gamePad;
	private bool mouseAim;
	private bool justMoved;
	private float justMovedTimer;
	private bool justMovedUp;
	private float justMovedUpTimer;
	private float justMovedUpValue;
	private bool justMovedRight;
	private float justMovedRightTimer;
	private float justMovedRightValue;
	private Vector2 gamePadAngle = new Vector2(-1,0);
	private Vector2 movementAngle = new Vector2(-1,0);


	void Start () {
		// Both settings are read once, so later changes in GameInfo apply only after a new Start.
		gamePad = GameInfo.Instance.GamePad;
		mouseAim = GameInfo.Instance.ChargeToAim == 1;
	}

	void Update () {
		//get controller or mouse angle first
		if (!gamePad) {
			// Offset in screen pixels from the character to the cursor.
			xPos = Input.mousePosition.x - Camera.main.WorldToScreenPoint(transform.position).x;
			yPos = Input.mousePosition.y - Camera.main.WorldToScreenPoint(transform.position).y;
		} else{
			gamePadAngle = new Vector2(Input.GetAxis("AimHorizontal"),Input.GetAxis("AimVertical"));
			if(Vector2.SqrMagnitude(gamePadAngle) > 0.3f){ //deadzone check before we set xpos and ypos
				xPos = gamePadAngle.x;
				yPos = gamePadAngle.y;
			}
		}
		//get the normalized vec2
		length =Mathf.Sqrt ((xPos * xPos) + (yPos * yPos));
		//reset to last aim if we are just starting out, and prevent controller drift
		if (xPos == 0 && yPos == 0 || (gamePad && length < .35f )) {
			xPos = lastXPos;
			yPos = lastYPos;
		} else {
			xPos = xPos/length;
			yPos = yPos/length;
			//get the angle to rotate
			zRotation = Mathf.Atan( yPos/ xPos) * Mathf.Rad2Deg;
			//extra 180 degrees because it's inverted, just flip it since that makes more sense
			if (xPos >= 0) {
				zRotation += 180;
			}
			// Turns at most 1850 degrees per second toward the aim.
			transform.rotation = Quaternion.RotateTowards( transform.rotation , Quaternion.Euler(0,0,zRotation) , 1850 * Time.deltaTime);
			lastXPos = xPos;
			lastYPos = yPos;
		}



		//do it again if we are not in mouse aim, but for movement angle
		if (!mouseAim) { //mouse aim will be set up in aaru
			movementAngle = new Vector2(Input.GetAxis("MovementHorizontal"),Input.GetAxis("MovementVertical"));
			if(Vector2.SqrMagnitude(movementAngle) > 0.3f){ //if input is great enough, set this input to move the aim
				xPosMove = movementAngle.x;
				yPosMove = movementAngle.y;
				justMoved = true;
			}else if(justMoved){ //if we just stopped moving, then start the timer
				justMovedTimer = Time.time;
				justMoved = false;
			}else if(Time.time - justMovedTimer >= .2f){ //set our timer and add some buffer so that we can easily release a direction and charge that way
				//means we moved, and waited in place
				xPosMove = 0;
				yPosMove = 1;
			}
			if(!gamePad){ //add a little bit of buffer on the x and y axis (diagonals were rough, now it's easier to release both axis at once)
				// Keyboard axes keep their last value for 0.05 s after release. Letting go of two
				// diagonal keys on different frames then keeps the diagonal.
				if(movementAngle.y!=0){ //if we started moving in the y direction, save the time, and the direction
					justMovedUp = true;
					justMovedUpValue = movementAngle.y;
				}else if(justMovedUp){ //if we released the axis, then save the time.
					justMovedUpTimer = Time.time;
					justMovedUp = false;
				}else if(Time.time - justMovedUpTimer < .05f){ //add some buffer after we released for some small time, (so that way we can release diagonals without messing up the angle)
					yPosMove = justMovedUpValue;
				}
				//same for right and left
				if(movementAngle.x!=0){
					justMovedRight = true;
					justMovedRightValue = movementAngle.x;
				}else if(justMovedRight){
					justMovedRightTimer = Time.time;
					justMovedRight = false;
				}else if(Time.time - justMovedRightTimer < .05f){
					xPosMove = justMovedRightValue;
				}
			}
			//normalize the x and y positions
			lengthMove = Mathf.Sqrt ((xPosMove * xPosMove) + (yPosMove * yPosMove));
			xPosMove = xPosMove/lengthMove;
			yPosMove = yPosMove/lengthMove;
			zRotationMove = Mathf.Atan( yPosMove/ xPosMove) * Mathf.Rad2Deg;
			if (xPosMove >= 0) {
				zRotationMove += 180;
			}

			//save the last movement direction. 
			lastXPosMove = xPosMove;
			lastYPosMove = yPosMove;
		}
	}

	/// <summary>
	/// Returns {x, y, angle}. With mouse aim on, the movement fields are never updated, so
	/// cursorAim false returns their initial or last values.
	/// </summary>
	public float[] Aim( bool cursorAim = true){ //we need this script to be on aaru's first child, so that when we have to flip him, we can flip this too (when he is grounded; no use flipping it while he's not grounded)
		if (cursorAim) {
			return new float[]{ xPos , yPos , zRotation }; //return normal aim stuffs
		}
		//aim with the movement direction instead
		Aaru.Instance.SetLastXMouse (xPosMove);
		return new float[]{ xPosMove , yPosMove , zRotationMove };
	}//end Aim
}
