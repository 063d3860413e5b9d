/*
 * On scene start, either calls FullscreenBlackFade(false) or, after a death, sends PlayScreen to
 * the death screen 0.1 s in. Another 0.1 s later it sends FinishedLoading to each listed object
 * and, for scene indices 7 to 26 inclusive, turns the player's input back on.
 */
using UnityEngine;
using System.Collections;

public class AndroidEminemTextureParent : MonoBehaviour {
	
	[SerializeField]
	private GameObject[] messageObjects;
	
	void Start () {
		StartCoroutine ("StartLevel");
	}
	
	private IEnumerator StartLevel() {
		if (!GameInfo.Instance.JustDied) {
			Aaru.Instance.FullscreenBlackFade(false);
		} else {
        	yield return new WaitForSeconds(0.1f);
            GameObject.Find("DeathScreen").SendMessage("PlayScreen");
		}
        yield return new WaitForSeconds(0.1f);
		if(messageObjects != null) {
			for(int i = 0; i < messageObjects.Length; i++) {
				messageObjects[i].SendMessage("FinishedLoading");
			}
		}
		
		if (Application.loadedLevel >= 7 && Application.loadedLevel <= 26) {
			Aaru.Instance.TurnOnAllInput();
			Aaru.Instance.HasLandedAfterCharge = true;
		}
	}
}
