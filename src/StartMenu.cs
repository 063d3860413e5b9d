/*
 * Runs the title menu. Its private handlers switch between the main buttons and the settings,
 * extras and extras-hardcore panels: they fade one set, tell whatMenuObject which menu number is
 * showing, and enable the other set. Each switch restarts CanClick, which holds input off for 0.7
 * seconds. Playing either loads the intro cutscene on a first run, or rotates the domain circle to
 * the saved world, fades the menu and music, and hands over to the selection menu two seconds
 * later. The hardcore button appears only when DomainDawn[4] is 1.
 */
using UnityEngine;
using System.Collections;

public class StartMenu : MonoBehaviour {

	public GameObject whatMenuObject;
		
	public GameObject playButton;
	public GameObject settingsButton;
	public GameObject extrasButton;
	public GameObject exitButton;
	public GameObject hardcoreButton;
	private bool hardcoreActive;
	
	public GameObject settingsMenu;
	public GameObject extrasMenu;
	public GameObject extrasHardcore;
	
	// Domain Rotation
	public RotateToDegrees domainCircleRotate;
	/// <summary>
	/// Target z angle per world index; worlds 0 and 4 both map to 270.
	/// </summary>
	private int[] domainRotations = new int[5] {270, 0, 90, 180, 270};

	void Awake() {
		hardcoreActive = GameInfo.Instance.DomainDawn[4] == 1;
		
		hardcoreButton.SetActive(hardcoreActive);
		
	} // Awake
	
	void Start() {
		settingsMenu.SetActive(false);
		extrasMenu.SetActive(false);
	} //Start
	
	
	void OnEnable() {
		
		StartCoroutine("CanClick");
		
		// The domain circle only starts rotating when no world is selected (-1).
		if (GameInfo.Instance.WorldSelected == -1) {
			domainCircleRotate.SendMessage("StartRotate");
		}
			 
	} //OnEnable
	
	
	void PlayTheGame() {
		GameInfo.Instance.CanClick = false;
			
		// A CutsceneProgress[0] of 0 sends the player to the intro cutscene after a 0.8 second
		// fade to black; any other value continues the game.
		if (GameInfo.Instance.CutsceneProgress[0] == 0) {
			StartCoroutine("FirstTime");
		} else {
			ContinueGame();
		}
		
	} //PlayTheGame
	
	
	IEnumerator FirstTime() {
		
		CameraFullscreenEffects camFullEffect = (CameraFullscreenEffects)FindObjectOfType(typeof(CameraFullscreenEffects));
		camFullEffect.BlackFade(true);
		
		yield return new WaitForSeconds(0.8f);
		
		Application.LoadLevel("Cutscene_Intro");
		
	} //FirstTime
	
	
	void ContinueGame() {
		
		domainCircleRotate.SendMessage("StopRotating");
		
		// A negative RotateToWorld is raised to 0 so it can index domainRotations.
		if(GameInfo.Instance.RotateToWorld < 0) {
			GameInfo.Instance.RotateToWorld = 0;
		}
			
		int worldNum = GameInfo.Instance.RotateToWorld;
		
		// Example: target 0 with the circle at z 350 gives 0.5 × 350 = 175, folded to 180 - 175 =
		// 5, so RotateToAngle gets 10. The fold keeps rotateTime between 0 and 90.
		float rotateTime = 0.5f * Mathf.Abs(domainRotations[worldNum] - Mathf.Abs(domainCircleRotate.transform.rotation.eulerAngles.z));
		if (rotateTime > 90) {
			rotateTime = 180 - rotateTime;
		}
		
		domainCircleRotate.RotateToAngle(new Vector3(0, 0, domainRotations[worldNum]), rotateTime + 5f, 0);
		
		if(GameInfo.Instance.OnlineScores()) {
			GameInfo.Instance.highScoreInterface.ForceUpdateDomain(worldNum, -1);
		}
			
		gameObject.SendMessage("MakeButtonsFade");
		gameObject.SendMessage("MakeTextFade");
		MenuButtonsFade();
		
		AudioController.StopMusic(3.5f);
		
		GameInfo.Instance.WorldSelected = worldNum;
		Camera.main.animation.Play();
		
		// GoToSelectionMenu runs two seconds later. Deactivating this object at that point
		// triggers OnDisable, which stops any running coroutines.
		Invoke("GoToSelectionMenu", 2);		
	} //ContinueGame
	
	
	private void GoToSelectionMenu() {
		whatMenuObject.SendMessage("SelectionMenu");
		gameObject.SetActive(false);
	} //GoToSelectionMenu
	
	
	private void MenuButtonsFade() {
		playButton.SendMessage("MakeButtonsFade");
		settingsButton.SendMessage("MakeButtonsFade");
		extrasButton.SendMessage("MakeButtonsFade");
		exitButton.SendMessage("MakeButtonsFade");
		// MakeTextFade goes to extrasButton only when the hardcore button is hidden.
		if (hardcoreButton.activeInHierarchy) {
			hardcoreButton.SendMessage("MakeButtonsFade");
		} else {
			extrasButton.SendMessage("MakeTextFade");
		}
	} //MenuButtonsFade
	
	
	private void MenuButtonsActivate() {
		playButton.SetActive(true);
		settingsButton.SetActive(true);
		extrasButton.SetActive(true);
		exitButton.SetActive(true);
		// The hardcore button gets back the visibility decided in Awake.
		hardcoreButton.SetActive(hardcoreActive);
	} //MenuButtonsActivate
	
	
	private void Settings () {
		
		MenuButtonsFade();
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 2);
		settingsMenu.SetActive(true);
		
	} //Settings
	
	private void GoBack () {
		
		settingsMenu.SendMessage("MakeButtonsFade");
		settingsMenu.SendMessage("MakeTextFade");
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 1);
		MenuButtonsActivate();

	} //GoBack
	
	
	private void ExtrasMenu() {
		MenuButtonsFade();
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 8);
		extrasMenu.SetActive(true);
	} //ExtrasMenu
	
	private void LeaveExtras() {
		extrasMenu.SendMessage("MakeButtonsFade");
		extrasMenu.SendMessage("MakeTextFade");
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 1);
		MenuButtonsActivate();
	} //LeaveExtras
	
	
	private void ExtrasHardcore() {
		extrasMenu.SendMessage("MakeButtonsFade");
		extrasMenu.SendMessage("MakeTextFade");
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 9);
		extrasHardcore.SetActive(true);
	} //ExtrasHardcore
	
	private void LeaveExtrasHardcore() {
		extrasHardcore.SendMessage("MakeButtonsFade");
		extrasHardcore.SendMessage("MakeTextFade");
		
		StartCoroutine(CanClick());
		
		whatMenuObject.SendMessage("ChangeMenu", 1);
		MenuButtonsActivate();
	} //LeaveExtrasHardcore
	
	
	private void PlayHardcore() {
		GameInfo.Instance.CanClick = false;
		
		CameraFullscreenEffects camFullEffect = (CameraFullscreenEffects)FindObjectOfType(typeof(CameraFullscreenEffects));
		camFullEffect.BlackFade(true);
		
		GameObject gameInfo = GameObject.Find("GameInfo");
		// Ends by adding a HardcoreMode component to the object named GameInfo; no scene is loaded
		// here.
		gameInfo.AddComponent<HardcoreMode>();
	} //PlayHardcore
	
	
	private void Exit() {
		Application.Quit();
	}
	
	
	/// <summary>
	/// Sets CanClick to false every frame for 0.7 seconds, overriding any other set to true in that
	/// window, then sets it true. If OnDisable stops this early, CanClick is left false.
	/// </summary>
	IEnumerator CanClick() {
		float timer = Time.time;
		
		while (Time.time - timer < 0.7f) {
			GameInfo.Instance.CanClick = false;
			yield return null;
		}
	
		GameInfo.Instance.CanClick = true;
	} //CanClick
	
	
	void OnDisable() {
		StopAllCoroutines();	
	}
	
} //StartMenu
