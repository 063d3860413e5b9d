/*
 * Shows a tutorial box waitTime after a Player-tagged collider enters the trigger, pausing the
 * level timer and turning off the player's input. DeactivateObject hides the box, resumes the
 * timer and restores movement plus the abilities chosen by turnOnCharge and turnOnTeleport. On a
 * gamepad, a coroutine closes the box when joystick button 0 is released.
 */
using UnityEngine;
using System.Collections;

public class TutorialBoxes : MonoBehaviour {

	public GameObject tutorialBox;
	public string animName;
	public float waitTime;
	public bool turnOnCharge, turnOnTeleport;
	public GameObject tut3EndTrigger;
	private KeyCode enterButton;
	private LevelTimer levelTimerScript;
	
	void Awake() {
		enterButton = KeyCode.JoystickButton0;
	}
	
	void OnTriggerEnter(Collider hit) {
		if (hit.gameObject.tag == "Player") {
			Invoke("ActivateBox", waitTime);
		}
	}
	
	public void ActivateBox() {
		if (!tutorialBox.activeInHierarchy) {
			if (levelTimerScript == null) 	levelTimerScript = (LevelTimer)FindObjectOfType(typeof(LevelTimer));
			levelTimerScript.PauseTimer(true);
			AudioController.Play("tutTutBox");
			Aaru.Instance.TurnOffAllInput(0f);
			tutorialBox.SetActive(true);
			// Turning off this collider stops later entries from scheduling the box again.
			collider.enabled = false;
			if (GameInfo.Instance.GamePad) StartCoroutine("GamePadContinue");
		}
	}
	
	public void DeactivateObject() {
		// Ignored while time is stopped, so a paused game cannot close the box.
		if (Time.timeScale != 0) {
			if (levelTimerScript == null) 	levelTimerScript = (LevelTimer)FindObjectOfType(typeof(LevelTimer));
			levelTimerScript.PauseTimer(false);
			Aaru.Instance.CanMove = true;
			if (turnOnCharge) {
				Aaru.Instance.CanCharge = true;
			}
			if (turnOnTeleport) {
				Aaru.Instance.CanCharge = true;
				Aaru.Instance.CanTeleport = true;
				Aaru.Instance.CanShoot = true;
			}
			Aaru.Instance.CanAnimate = true;
			tutorialBox.SetActive(false);
			
			if (tut3EndTrigger) {
				tut3EndTrigger.SendMessage("ClosedBox");
			}	
		}
	}
	
	IEnumerator GamePadContinue() {
		while (!Input.GetKeyUp(enterButton) || Time.timeScale == 0) {
			yield return null;
		}
		DeactivateObject();
	}

	void OnDisable() {
		StopAllCoroutines();
	}
}
