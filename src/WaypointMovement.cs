using UnityEngine;
// Here you can change an object between two or more moving points in space, simulating the movement a real object would have.

public class WaypointMovement : MonoBehaviour {

	public bool startMoving = true;			// You can choose to call the function from the console instead of starting the code on Start
	public Transform movementObject;		// Determines which is the object we are changing the position. If you don't set anything in Unity Interface, it will be the gameobject which this script is attached to.
	public GameObject wayPointParent;			// Determines where the script will search the position for the waypoints
	public float startTime;				// The time before the movement start
	protected Transform[] wayPoints;
	private int pointCount;				// Used to determine the number of waypoints childs on the container object
	protected int targetPoint;			// Number of the waypoint we are moving the object to
	private int lastPoint;				// Used to detect the last point in which we were
	public float movementSpeed = 2.0f;	// The object speed
	public int startingPoint = 1;		// Determines at which waypoint the object will start, by default it is the first waypoint
	public Mode movement;				// Determines the behaviour of the movement
	public Transform sendMessageReceiver; // Here you set the object the message "AtTheWaypoint" will be sent

	public enum Mode {NormalNext, NormalRandom, Stop, Teleport, SendMessage}
	protected bool isMoving;				// Indicates the movement
	[SerializeField]private bool sendMessageOnOthers;	// Here you set if you want the message only when reaching end point or when crossing any waypoint

	// Use this for initialization
	public void Start () {
		// If the movement object is not set, then the gameobject this script is attached to will be selected
		if(movementObject == null){
			movementObject = transform;
		}

		// Search for number of childs and positions of the wayoint container object
		wayPoints = wayPointParent.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren includes the container's own Transform at index 0, so waypoints
		// start at index 1; pointCount counts direct children only, so it equals the last index
		// while waypoints have no children of their own.
		pointCount = wayPointParent.transform.childCount;

		// Sets the waypoint we want as starting point
		targetPoint = startingPoint;
		// If we have chosen the random movement but set the waypoint as 0, then the code will choose another waypoint, except 0
		if(targetPoint == 0){
			// Index 0 is the container, so a random waypoint from 1 up is picked instead.
			ChangeWaypoint();
		}

		// Sets the object moving into a waypoint
		if(startMoving){
			StartMovement(startTime);
		}
	}

	// Function which do the job, move from the active point into another
	protected virtual void Update () {
		// If the object is set to move, then do it
		if (isMoving) {
			movementObject.position = Vector3.MoveTowards(movementObject.position, wayPoints[targetPoint].position, movementSpeed * Time.deltaTime);
			// Check if we arrived at the waypoint, if so start code to act accordingly to the type of movement we are doing
			if(movementObject.position == wayPoints[targetPoint].position){
				isMoving = false;
				AtWaypoint();
			}
		}
	}
	
	// Start the movement
	public void StartMovement(float startTime = 0){
		// Invoke finds the method by name, so StartTheMovement must keep this exact name.
		Invoke("StartTheMovement", startTime);
	}
	void StartTheMovement(){
		isMoving = true;
	}
	
	// Stop the movement
	public void StopMovement(float stopTime = 0){
		Invoke("StopTheMovement", stopTime);
	}
	void StopTheMovement(){
		isMoving = false;
	}
	
	// Code actions when the object arrives at each waypoint
	protected virtual void AtWaypoint(){
		switch(movement){
			case Mode.NormalNext:
				isMoving = true;
				NextWaypoint();
				if(sendMessageOnOthers){sendMessageReceiver.SendMessage("AtTheWaypoint");}
				break;
			case Mode.NormalRandom:
				isMoving = true;
				ChangeWaypoint();
				if(sendMessageOnOthers){sendMessageReceiver.SendMessage("AtTheWaypoint");}
				break;
			case Mode.Stop:
				StopMovement();
				if(sendMessageOnOthers){sendMessageReceiver.SendMessage("AtTheWaypoint");}
				break;
			case Mode.Teleport:
				isMoving = true;
				// targetPoint is left unchanged, so the object jumps to the first waypoint and
				// travels again toward the one it just reached.
				movementObject.position = wayPoints[1].position;
				if(sendMessageOnOthers){sendMessageReceiver.SendMessage("AtTheWaypoint");}
				break;
			case Mode.SendMessage:
				// isMoving stays false here, so the object halts after the message.
				sendMessageReceiver.SendMessage("AtTheWaypoint");
				break;
		}
	}
	
	// Specific code for each type of movement (they can be called from the Editor too)
	// The next waypoint
	public void NextWaypoint(){
		targetPoint ++;
		// Index 0 is the container, so the loop wraps to 1; with three childless waypoints Length
		// is 4 and 3 goes to 1.
		if(targetPoint >= wayPoints.Length){
			targetPoint = 1; // if it has arrived at the end, I return the first waypoint 
		}
	}
	// A random waypoint
	public void ChangeWaypoint(){
		// Saves the waypoint we just were, then change to the choosen one
		lastPoint = targetPoint;
		targetPoint = Random.Range(1, pointCount + 1); // Choose a random waypoint
		// Needs at least two waypoints, otherwise no other value exists and this loop never exits.
		while(targetPoint == lastPoint){ // If we choose the same waypoint we were, then keep searching for other
			targetPoint = Random.Range(1, pointCount + 1);
		}
	}
	// A chosen waypoint
	public void SetWaypoint(int pointNum){
		// Not range-checked; pointNum must be a waypoint index, 1 or above.
		targetPoint = pointNum;
	}
		
	// Chenge the movement speed
	public void ChangeSpeed (float newSpeed){
		movementSpeed = newSpeed;
	}
	
	// Changes the waypoint container
	public void ChangeWaypointsParent (GameObject newWaypointParent){
		// targetPoint is kept, so it must also be a valid index in the new container.
		wayPoints = newWaypointParent.GetComponentsInChildren<Transform>();
		pointCount = newWaypointParent.transform.childCount;
	}
}
