/*
 * After CanStart, waits waitTime seconds, then smooth-damps its Euler angles toward
 * targetRotationT's. Once the z angles are within 5 degrees, it activates animToPlayOnRotFinish
 * and deactivates itself.
 */
using UnityEngine;

public class RotateToPos : MonoBehaviour {

	//
	// Objects
	//

	[SerializeField]
	private Transform targetRotationT;
	[SerializeField]
	private GameObject animToPlayOnRotFinish;

	private bool canStart;


	//
	// Settings
	//

	[SerializeField]
	public float smoothTime = 6f;
	private Vector3 velocity = Vector3.zero;

	/// <summary>
	/// Large default so no rotation starts before CanStart sets the real start time.
	/// </summary>
	private float startRotatingInSecMin = 99999;
	[SerializeField]
	private float waitTime = 6;


	public void CanStart(){
		startRotatingInSecMin = Time.time + waitTime;
		canStart = true;
	}

	private void Update(){

		if (canStart == true) {

			if (Time.time > startRotatingInSecMin) {
				Vector3 targetRotation = targetRotationT.eulerAngles;
				transform.eulerAngles = Vector3.SmoothDamp (transform.eulerAngles, targetRotation, ref velocity, smoothTime);
			}

			// The z check also runs during the wait, so an object already near the target finishes
			// at once.
			if (Mathf.Abs (transform.eulerAngles.z - targetRotationT.eulerAngles.z) < 5f) {

				if (animToPlayOnRotFinish != null) {
					animToPlayOnRotFinish.SetActive (true);
				}
				if (gameObject != null) {
					gameObject.SetActive (false);
				}

			}
		}
	}
}
