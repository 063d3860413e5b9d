/*
 * Sets up the player's abilities in the tutorial level chosen by tutorialNumber. Start freezes the
 * player at checkpoint 0 of tutorial 1. FinishedLoading unfreezes the player, may start the intro
 * cutscene, schedules TurnOff after 0.2 seconds and creates a persistent death counter if none
 * exists. TurnOff grants abilities by tutorial and checkpoint. For tutorial 1 at checkpoint 0 it
 * also runs a timed sequence that ends by opening the tutorial box, unless Tut1NoBox ran first.
 */
using UnityEngine;
using System.Collections;

public class TutorialSpecific : MonoBehaviour {
	public	int  tutorialNumber;
	GameObject tut1Cutscene;
	bool turnOnTut1Box = true;
	
	IEnumerator Start() {
		// The cutscene object is remembered only when tutorial 1's cutscene is unseen and no
		// CutscenePlaying object exists. FinishedLoading plays it only if this lookup found
		// something.
		if (tutorialNumber == 1 && GameInfo.Instance.CutsceneProgress[1] == 0 && GameObject.Find("CutscenePlaying") == null) {
			tut1Cutscene = GameObject.Find("IngameCutsceneAudio");
		}
		yield return new WaitForSeconds(0.1f);
		if (tutorialNumber == 1 && GameInfo.Instance.CheckPointNumber == 0) {
			Aaru.Instance.StopAaru(true);
		}
	}
	
	void FinishedLoading() {
		if (tutorialNumber == 1) {
			if (GameInfo.Instance.CheckPointNumber == 0) Aaru.Instance.StopAaru(false);
			if (GameInfo.Instance.CutsceneProgress[1] == 0 && tut1Cutscene != null) {
				FindObjectOfType<LevelTimer>().TurnOff();
				StartCoroutine("Tut1Cutscene");
			}
		}
		Invoke("TurnOff", 0.2f);
		// Looked up by name, so a counter left from an earlier load of this scene is reused
		// instead of duplicated.
		if (!GameObject.Find("DeathCounter")) {
			GameObject countObj = new GameObject("DeathCounter");
			countObj.AddComponent("TutorialDeathCounter");
		}
	}
	
	private void ResetBlackFade() {
		AlphaFade blackFade = GameObject.Find("BlackFade").GetComponent<AlphaFade>();
		blackFade.alphaStep = 0.04f;
		blackFade.fadeIn = true;
		blackFade.gameObject.SetActive(false);
	}
	
	public void TurnOff() {
		if (tutorialNumber == 1) {
			Aaru.Instance.CanMove = true;
			if (GameInfo.Instance.CheckPointNumber == 0) StartCoroutine("Tut1Timeline");
		} else if (tutorialNumber == 2) {
			Aaru.Instance.CanMove = true;
			if (GameInfo.Instance.CheckPointNumber > 0) Aaru.Instance.CanCharge = true;
		} else {
			Aaru.Instance.CanMove = true;
			Aaru.Instance.CanCharge = true;
			if (GameInfo.Instance.CheckPointNumber > 0) {	
				Aaru.Instance.CanShoot = true;
				Aaru.Instance.CanTeleport = true;
			}
		}
	}
	
	IEnumerator Tut1Timeline() {
		yield return new WaitForSeconds(0.9f);
		ObjectMessagesMultiple actZone = gameObject.GetComponent<ObjectMessagesMultiple>();
		actZone.ActivateTheZone(0);
		yield return new WaitForSeconds(0.1f);
		Aaru.Instance.ScreenShake(0.4f, 0.2f, 0.02f);
		yield return new WaitForSeconds(1f);
		// Adds a further five seconds on keyboard, or when DomainTut[0] is 1.
		if (!GameInfo.Instance.GamePad || GameInfo.Instance.DomainTut[0] == 1) {
			yield return new WaitForSeconds(5);
		}
		if (turnOnTut1Box) {
			TutorialBoxes tutBox = GameObject.Find("TutorialBoxTrigger").GetComponent<TutorialBoxes>();
			tutBox.ActivateBox();
		}
	}
	
	IEnumerator Tut1Cutscene() {
		yield return new WaitForSeconds(1f);
		
		// Actually start the cutscene
		tut1Cutscene.SendMessage("StartSubtitles");
	}
	
	private void Tut1NoBox() {
		turnOnTut1Box = false;
	}
	
	public void Tut1Finish() {
		GameInfo.Instance.CutsceneProgress[1] = 1;
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
}
