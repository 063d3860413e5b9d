// Stand-in for the engine's standard-asset cameraScrolling script (a plain replacement, see README).
using UnityEngine;

// Sits on a camera; while enabled, each LateUpdate brings the camera toward its target's x and y,
// at once after a snapped SetTarget. The camera keeps its own z.
public class cameraScrolling : MonoBehaviour {
	const float springiness = 4f;
	Transform target;
	bool snap;

	public void SetTarget(Transform newTarget, bool snap) {
		target = newTarget;
		this.snap = snap;
	}

	void LateUpdate() {
		if (target == null) return;
		Vector3 pos = transform.position;
		Vector3 goal = new Vector3(target.position.x, target.position.y, pos.z);
		transform.position = snap ? goal : pos + (goal - pos) * Mathf.Clamp01(springiness * Time.deltaTime);
		snap = false;
	}
}
