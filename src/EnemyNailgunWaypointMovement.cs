/*
 * Moves between waypoints like its base class, but eases the speed. Within slowDownDistance of a
 * target it slows by slowDownAcceleration per second down to about minSlowDownSpeed. After each
 * waypoint it speeds back up to the speed captured in Start, then begins slowing again.
 */
using UnityEngine;

public class EnemyNailgunWaypointMovement : WaypointMovement 
{	
	protected float slowDownDistance = 2.0f;
	protected float minSlowDownSpeed = 0.35f;
	protected float slowDownAcceleration = 2.0f;
	protected bool approaching = true;
	protected float startMovementSpeed = 0.1f;
	
	void Start()
	{
		startMovementSpeed = movementSpeed;
		base.Start();
	}
	
	protected override void Update()
	{
		if (isMoving)
		{
			movementObject.position = Vector3.MoveTowards(movementObject.position, wayPoints[targetPoint].position, movementSpeed * Time.deltaTime);

			if (movementObject.position == wayPoints[targetPoint].position)
			{
				// The speed is saved and restored around AtWaypoint, so any change AtWaypoint
				// makes to movementSpeed is undone. Clearing approaching then starts the ramp back
				// up from the reduced speed.
				float tempMoveSpeed = movementSpeed;
				isMoving = false;
				AtWaypoint();
				approaching = false;		
				movementSpeed = tempMoveSpeed;
			}
			
			if(approaching)
			{
				if(Vector3.Distance(wayPoints[targetPoint].position, movementObject.position) < slowDownDistance && movementSpeed > minSlowDownSpeed)
				{
					// The check runs before the subtraction, so the speed can fall up to one
					// frame's step below minSlowDownSpeed.
					movementSpeed -= slowDownAcceleration * Time.deltaTime;
				}
			}
			else if(!approaching)
			{
				if(movementSpeed < startMovementSpeed)
					movementSpeed += slowDownAcceleration * Time.deltaTime;
				else
					approaching = true;
			}
		}	
	}
}
