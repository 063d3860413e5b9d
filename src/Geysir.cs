using UnityEngine;

/// <summary>
/// A geysir rising and falling through its waypoints. WaypointMovement (in SendMessage mode, with
/// this object as receiver) reports each arrival; the geysir then sets the next leg's speed and
/// the wait before it, cycling through three legs.
/// </summary>
public class Geysir : MonoBehaviour
{
	public WaypointMovement waypointMovementScript;
	public float[] moveSpeed = new float[3];
	public float[] waitTime = new float[3];
	public int waypointNum;
	public bool mediumSound;
	public bool slowSound;

	void Awake()
	{
		if (waypointMovementScript == null)
			waypointMovementScript = GetComponent<WaypointMovement>();
	}

	public virtual void AtTheWaypoint()
	{
		waypointMovementScript.NextWaypoint();
		waypointMovementScript.ChangeSpeed(moveSpeed[waypointNum]);
		waypointMovementScript.StartMovement(waitTime[waypointNum]);
		waypointNum = (waypointNum + 1) % 3;
	}
}
