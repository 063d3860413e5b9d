/*
 * Moves at startSpeed until the first waypoint is reached, then at lateSpeed from then on.
 */
using UnityEngine;

public class WayPointMovementFastFirst : WaypointMovement {

	[SerializeField]
	private float startSpeed = 12;

	[SerializeField]
	private float lateSpeed = 4;

	private bool first = true;

	void Update(){

		// Forced before every base update, so until the first waypoint any other change to
		// movementSpeed is overwritten.
		if (first)
			movementSpeed = startSpeed;

		base.Update ();
	}

	protected override void AtWaypoint(){
		base.AtWaypoint ();
		first = false;
		movementSpeed = lateSpeed;
	}
}
