/*
 * Plays ballSackHit whenever a bullet collides with this object.
 */
using UnityEngine;

public class BallSackHit : MonoBehaviour {
	
	void OnCollisionEnter (Collision hit) {
		if (hit.gameObject.tag == "Bullet") {
			AudioController.Play ("ballSackHit");
		}
	}
}
