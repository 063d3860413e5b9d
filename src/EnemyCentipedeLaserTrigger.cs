/*
 * Enables its collider 1.1 seconds after start and tells any EnemyCentipedePlatform it leaves that
 * the laser hit it.
 */
using UnityEngine;

public class EnemyCentipedeLaserTrigger : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Invoke("TurnOnCollider", 1.1f);
	}
	
	void TurnOnCollider () {
		collider.enabled = true;
	}
	
	void OnTriggerExit (Collider hit) {
		if(hit.gameObject.name == "EnemyCentipedePlatform"){
			hit.gameObject.SendMessage("LaserHit");
		}
	}
}
