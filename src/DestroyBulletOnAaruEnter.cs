/*
 * On player entry, calls the player's DestroyBullet and removes this object.
 */
using UnityEngine;

public class DestroyBulletOnAaruEnter : MonoBehaviour {
	void OnTriggerEnter (Collider hit) {		
		if(hit.gameObject.tag == "Player")
		{
			Aaru.Instance.DestroyBullet();
			Destroy(this.gameObject);
		}
	}
}
