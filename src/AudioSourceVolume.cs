/*
 * Scales the volume by half the folies percentage, so 80 gives 0.4 times.
 */
using UnityEngine;

public class AudioSourceVolume : MonoBehaviour {
	
	void Awake () {
		audio.volume *= GameInfo.Instance.VolumeSettingFolies * 0.01f* 0.5f;
	}
}
