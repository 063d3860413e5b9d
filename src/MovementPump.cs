/*
 * Drives a WaypointMovement when the Player-tagged collider enters or leaves this trigger. Each
 * crossing stops the movement, advances to the next waypoint, sets enterSpeed or exitSpeed, and
 * restarts with enterWait or exitWait. Entering can start a screen shake after enterWait, and
 * leaving stops it. soundNames[0] plays on entering and soundNames[1] on leaving, each fading the
 * other out over 1 second. AtTheWaypoint stops both sounds, and stops the shake if the player is
 * still inside.
 */
using UnityEngine;

public class MovementPump : MonoBehaviour {
	
	public WaypointMovement waypointMovementScript;
	public float enterSpeed = 4;
	public float exitSpeed = 2;
	public float enterWait = 0.15f;
	public float exitWait = 0.3f;
	
	public bool screenShake = false;
	public float screenShakeSize = 0.3f;
	
	public string[] soundNames;
	
	private bool playSound = false;
	private bool isInside = false;
	
	
	void Start() {
		// Sounds are used only when exactly two names are set. Any other count skips every
		// AudioController call, which keeps the [0] and [1] indexing in range.
		if(soundNames.Length == 2) {
			playSound = true;
		}
	} //Start
	
	
	void OnTriggerEnter(Collider hit) {
		
		if (hit.gameObject.tag == "Player") {
			
			isInside = true;
			
			if(playSound) {
				AudioController.Play(soundNames[0]);
				AudioController.Stop(soundNames[1], 1f);
			}
			
			waypointMovementScript.StopMovement(0);
			waypointMovementScript.NextWaypoint();
			waypointMovementScript.ChangeSpeed(enterSpeed);
			waypointMovementScript.StartMovement(enterWait);
			
			if(screenShake) {
				Invoke("StartTheShake", enterWait);
			}
		} // if Player
		
	} //OnTriggerEnter
	
	
	void StartTheShake() {
		Aaru.Instance.ScreenShake(0, screenShakeSize, 0.05f);	
	}
	
	
	void OnTriggerExit(Collider hit) {
		if (hit.gameObject.tag == "Player") {
		
			isInside = false;
			
			if(playSound) {
				AudioController.Play(soundNames[1]);
				AudioController.Stop(soundNames[0], 1f);
			}
			
			waypointMovementScript.StopMovement(0);
			waypointMovementScript.NextWaypoint();
			waypointMovementScript.ChangeSpeed(exitSpeed);			
			waypointMovementScript.StartMovement(exitWait);
			
			if(screenShake) {
				// The shake stop is passed enterWait + 0.05, with the defaults 0.2, rather than a
				// delay based on exitWait.
				Aaru.Instance.StopScreenShake(enterWait + 0.05f);
			}
			
		} // if Player
		
	} //OnTriggerExit
	
	
	public void AtTheWaypoint() {
		if(isInside) {
			if(screenShake) {
				Aaru.Instance.StopScreenShake(0.1f);
			}
		}
		
		if(playSound) {
			AudioController.Stop(soundNames[0], 1f);
			AudioController.Stop(soundNames[1], 1f);
		}
	} // AtTheWaypoint
	
	
} //MovementPump
