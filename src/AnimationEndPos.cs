/*
 * Once the saved checkpoint reaches checkPointEndPos (0 disables this), jumps the default
 * animation to its end so the object starts in its final pose.
 */
using UnityEngine;

public class AnimationEndPos : MonoBehaviour {
	
	public int checkPointEndPos;
	
	void Awake () {
		if (GameInfo.Instance.CheckPointNumber >= checkPointEndPos && checkPointEndPos != 0) {
			gameObject.animation[gameObject.animation.clip.name].time = gameObject.animation[gameObject.animation.clip.name].length;
			gameObject.animation.Play();
		}
	}
}
