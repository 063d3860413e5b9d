using UnityEngine;

/// <summary>
/// Writes the level and world only while WorldSelected is -1, so numbers already chosen elsewhere
/// are kept.
/// </summary>
public class LevelInfo : MonoBehaviour {

	//public variables
	public int levelNum;
	public int worldNum;

	// Use this for initialization
	void Awake () {
		//first determine whether to set level number
		//if the level is a special level, the level num will not be set by load level screen
		if (GameInfo.Instance.WorldSelected == -1){
			GameInfo.Instance.LevelSelected = levelNum;
			GameInfo.Instance.WorldSelected = worldNum;
		}
	}
}
