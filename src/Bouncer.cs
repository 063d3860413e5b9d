/*
 * Launches the player or bullets that touch this trigger. On entry it ungrounds the player or
 * clears a bullet's vertical speed. While they stay inside, it keeps overwriting their velocity
 * with the configured values, where -1 on an axis means leave that axis alone.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour {
	public float xVelocity = -1f;
	public float yVelocity = 25;
	public bool pushBullet = false;
	public bool pushPlayer = true;
	
	
	void OnTriggerEnter(Collider hit) {
		
        if(pushPlayer && hit.gameObject.tag == "Player") {
            Aaru.Instance.Grounded = false;
		}
		if(pushBullet && hit.gameObject.tag == "Bullet" && yVelocity != -1f) {
			hit.rigidbody.velocity = new Vector3(hit.rigidbody.velocity.x, 0f, 0);
		}
	}


    void OnTriggerStay(Collider hit) {

        if (pushPlayer && hit.gameObject.tag == "Player") {
            Aaru.Instance.Grounded = false;
            Aaru.Instance.HasLandedAfterCharge = true;
            Aaru.Instance.PlayAnimState(5, 0.1f);
            // With the defaults, y is set to 25 on every stay callback, and x, being -1, stays
            // unchanged.
            if (yVelocity != -1f) Aaru.Instance.yVelocity = yVelocity;
            if (xVelocity != -1f) Aaru.Instance.xVelocity = xVelocity;
        }
        if (pushBullet && hit.gameObject.tag == "Bullet") {
            if (yVelocity != -1f)
                hit.rigidbody.velocity = new Vector3(hit.rigidbody.velocity.x, yVelocity, 0f);
            if (xVelocity != -1f)
                hit.rigidbody.velocity = new Vector3(xVelocity, hit.rigidbody.velocity.y, 0f);
        }
    }
}
