/*
 * Fire2 moves this object to a random TeleportPoint-tagged object, with pre- and post-teleport
 * messages sent around the move.
 */
using UnityEngine;

public class Teleport : MonoBehaviour {
	
	GameObject[] teleportPoints;
	
	// Use this for initialization
	void Start () {
		teleportPoints = GameObject.FindGameObjectsWithTag("TeleportPoint");
	}
	
	void Update () {
		if(Input.GetButtonDown("Fire2")){
			gameObject.SendMessage("DoTeleportEffectPre");
			// Integer Random.Range excludes its maximum, so the index stays within the array.
			transform.position = teleportPoints[Random.Range(0, teleportPoints.Length)].transform.position;
			gameObject.SendMessage("DoTeleportEffectPost");
		}
		
		
	}
}
