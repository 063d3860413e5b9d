/*
 * When the set boulder enters this trigger, it turns on one object, removes another, frees the
 * boulder's first child and later removes this object's parent.
 */
using UnityEngine;

public class BoulderEventDay2 : MonoBehaviour {

	public GameObject theBoulder;
	public GameObject destroyOnHit;
	public GameObject activateOnHit;

	void OnTriggerEnter (Collider hit) 
	{		
		if (hit.gameObject == theBoulder) {
			activateOnHit.SetActive (true);
			Destroy (destroyOnHit, 0.2f);
			theBoulder.transform.GetChild(0).parent = null;
			Destroy(transform.parent.gameObject, 2f);
		}
	}
}
