/*
 * On Start, plays the Animator state named clipname on this object.
 */
using UnityEngine;

public class playAnimator : MonoBehaviour {

	[SerializeField]
	private string clipname;

	//
	// Init
	void Start () {
		if (clipname != null) {
			GetComponent<Animator> ().Play (clipname);
		}
	}

}
