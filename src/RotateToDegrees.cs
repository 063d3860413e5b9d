using UnityEngine;

/// <summary>
/// The menu's domain circle: spins slowly after StartRotate, stops on StopRotating, and
/// RotateToAngle turns it to a given angle at a given speed in degrees per second.
/// </summary>
public class RotateToDegrees : MonoBehaviour
{
	public float idleSpeed = 5f;
	private bool idleRotating;
	private bool turning;
	private float targetAngle;
	private float turnSpeed;
	private int turnDirection;

	void StartRotate()
	{
		idleRotating = true;
	}

	void StopRotating()
	{
		idleRotating = false;
		turning = false;
	}

	/// <summary>
	/// direction 0 takes the shorter way; 1 turns counterclockwise, -1 clockwise.
	/// </summary>
	public void RotateToAngle(Vector3 angle, float speed, int direction)
	{
		targetAngle = angle.z;
		turnSpeed = speed;
		turnDirection = direction;
		idleRotating = false;
		turning = true;
	}

	void Update()
	{
		float z = transform.eulerAngles.z;
		if (turning)
		{
			float remaining = turnDirection == 0 ? Mathf.Repeat(targetAngle - z + 180f, 360f) - 180f : Mathf.Repeat(turnDirection * (targetAngle - z), 360f) * turnDirection;
			float step = turnSpeed * Time.deltaTime;
			if (Mathf.Abs(remaining) <= step)
			{
				z = targetAngle;
				turning = false;
			}
			else
				z += Mathf.Sign(remaining) * step;
		}
		else if (idleRotating)
			z += idleSpeed * Time.deltaTime;
		transform.eulerAngles = new Vector3(0, 0, z);
	}
}
