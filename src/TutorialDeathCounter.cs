/*
 * Survives scene loads and counts reloads of its own scene as deaths at the current checkpoint.
 * Once the count reaches four at a checkpoint not below the level's minimum, it opens the tutorial
 * box and resets the count.
 */
using UnityEngine;

public class TutorialDeathCounter : MonoBehaviour {
	private int[]	checkPointMin = new int[3]{0, 1, 1};
	private int		levelNum, deathCount, cpNum, theCheckPointMin;
	private TutorialBoxes	tutBoxScript;
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
		levelNum = Application.loadedLevel;
		// Only scene indices 4 to 6 fit the table; for example, scene 5 gives a minimum of 1.
		theCheckPointMin = checkPointMin[levelNum - 4];
	}
	
	void OnLevelWasLoaded(int level) {
		if (level != levelNum) {
			Destroy(gameObject);
		} else {
			if (cpNum == GameInfo.Instance.CheckPointNumber) {
				deathCount++;
				if (deathCount >= 4 && theCheckPointMin <= cpNum) {
					deathCount = 0;
					Invoke("TutBox", 0.5f);
				}
			} else {
				cpNum = GameInfo.Instance.CheckPointNumber;
				deathCount = 1;
			}
		}
	}
	
	void TutBox() {
		tutBoxScript = GameObject.Find("TutorialBoxTrigger").GetComponent<TutorialBoxes>();
		tutBoxScript.ActivateBox();
	}
}
