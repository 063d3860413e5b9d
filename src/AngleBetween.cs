/*
 * Returns the angle in whole degrees of the direction from objectTwo toward objectOne (the player
 * by default), with optional random error, clamping and offset, followed by that unit direction.
 */
using UnityEngine;

public class AngleBetween : MonoBehaviour {
	
	public Transform objectOne, objectTwo;
    public bool objectOneAsPlayer = true;
	public int offsetValue, randAngleError;
	
	private float xPos, yPos, zRotation;
	
	public int[] minMaxAngle = new int[2];
	
	private float[] returnValue = new float[3];
	
	void Start () {
		if (objectOneAsPlayer) {
			objectOne = Aaru.Instance.transform;
		}
	}
	
	public float[] FindAngle () {
		xPos = objectOne.position.x - objectTwo.position.x;
        yPos = objectOne.position.y - objectTwo.position.y;
        float newDistance = Mathf.Sqrt(xPos * xPos + yPos * yPos);
        xPos = xPos / newDistance;
        yPos = yPos / newDistance;
        // 57.29578 converts radians to degrees; the integer error lies between -randAngleError and
        // randAngleError. Atan covers only -90 to 90, so a positive xPos adds 180: objectOne at
        // (1,1) from objectTwo gives 225, at (-1,-1) it stays 45.
        zRotation = Mathf.RoundToInt(Mathf.Atan(yPos / xPos) * 57.29578f + Random.Range(-randAngleError, randAngleError + 1));
        if (xPos > 0) {
			zRotation = zRotation + 180;
		} else if (zRotation < 0) {
		}
		
		// Clamping applies only when both limits are nonzero; an out-of-range angle snaps to the
		// nearer limit.
		if (minMaxAngle[0] != 0 && minMaxAngle[1] != 0) {
			if (zRotation < minMaxAngle[0] || zRotation > minMaxAngle[1]) {
				if (Mathf.Abs(zRotation - minMaxAngle[0]) < Mathf.Abs(zRotation - minMaxAngle[1])) {
					zRotation = minMaxAngle[0];
				} else {
					zRotation = minMaxAngle[1];
				}
			}
		}
			
        // The same array is returned on every call, so a later call overwrites values a caller
        // still holds.
        returnValue[0] = zRotation + offsetValue;
		returnValue[1] = xPos;
		returnValue[2] = yPos;
	
		return returnValue;
	}
}
