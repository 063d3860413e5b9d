/*
 * Keeps a working copy of display, audio and gameplay settings for a settings screen. OnEnable
 * reloads every value from GameInfo.Instance and fills the labels. The private Change methods step
 * or toggle the copy and refresh one label each. ApplySettings writes the copy back, saves, and
 * sends GoBack to the parent. Cancel, or joystick button 1 while CanClick is set, sends GoBack
 * with nothing written. On/off options are held as 1 for on and -1 for off, so a toggle is a sign
 * flip. A changed resolution goes through a coroutine that ends by loading scene 2.
 */
using UnityEngine;
using System.Collections;

public class SettingsMenu : MonoBehaviour {
	
	// Resolution
	
	private Resolution[] resolutions;
	private int currentRes;
	/// <summary>
	/// maxRes is the last index of Screen.resolutions, or -1 if the list is empty. startRes records
	/// the index found at OnEnable so ApplySettings can tell whether the choice changed.
	/// </summary>
	private int maxRes;
	private int startRes;
	public TextMesh resolutionText;
	
	// VSync
	
	private int currentVSync;
	public TextMesh vsyncText;
	
	//Gamepad
	
	private bool gamePad;
	private int currentGamepad;
	public TextMesh gamepadText;
	
	// Volume
	
	private int foliesVolume;
	public TextMesh foliesText;
	private int musicVolume;
	public TextMesh musicText;
	
	//Checkpoints
	
	private int currentCheckpoints;
	public TextMesh checkpointsText;
	
	//Display Timer
	
	private int currentDisplayTimer;
	public TextMesh displayTimerText;
	
	//Screenshake
	
	private int currentScreenshake;
	public TextMesh screenshakeText;
	
	//Language
	
	private int currentLanguage;
	public TextMesh languageText;
	/// <summary>
	/// languages, chargeMovement and chargeAim each hold seven entries indexed by the same language
	/// number. ChangeLanguage wraps that number over 0 to 6 to stay inside them.
	/// </summary>
	private string[] languages = new string[] {"English", "Espa$ol", "Français", "Português(BR)", "ру́сский", "Dansk", "Deutsch"};
	
	//Charge Direction
	
	private int chargeToAim;
	public TextMesh chargeDirText;
	private string[] chargeMovement = new string[] {"Movement", "Movimiento", "Mouvement", "Movimento", "Движение", "Bev¢gelse", "Bewegen"};
	private string[] chargeAim = new string[] {"Aim", "Ret%cula", "Visée", "Mira", "Цель", "Sigte", "Zielen"};
	
	//Fonts
	
	private Font selnoviaFont;
	private Font freeSansFont;
	 
	
	void Awake() {
		resolutions = Screen.resolutions;
		maxRes = resolutions.Length-1;
		
		// Language Fonts
		
		selnoviaFont = languageText.font;
		
		// The default font is taken from languageText before anything changes it, so it can be
		// restored when leaving language 4. FreeSans is loaded from a Resources folder.
		freeSansFont = (Font) Resources.Load("FreeSans", typeof(Font));
		
		
	} //Awake
	
	void Update() {
		
		if (Input.GetKeyDown(KeyCode.JoystickButton1) && GameInfo.Instance.CanClick) {
			Cancel();
		} //if back is pressed
		
	} //Update
	
	void OnEnable() {
		
		// Resolution
		
		currentRes = maxRes;
		// Looks for the entry whose width and height both match the current screen resolution.
		// With no match, currentRes stays at maxRes, the last entry.
		for (int i = 0; i < resolutions.Length; i++) {
			if (resolutions[i].width == Screen.currentResolution.width) {
				if (resolutions[i].height == Screen.currentResolution.height) {
					currentRes = i;
					break;
				}
			}
		}
		startRes = currentRes;
		
		//VSync
		
		currentVSync = GameInfo.Instance.VSync;
		// Any stored VSync other than 1 is treated as off (-1), so the sign-flip toggle always
		// starts from 1 or -1.
		if (currentVSync != 1) {
			currentVSync = -1;
		}
		
		// Gamepad
		
		gamePad = GameInfo.Instance.GamePad;
		if(gamePad) {
			currentGamepad = 1;	
		} else {
			currentGamepad = -1;	
		}
		
		// Volume
		
		foliesVolume = GameInfo.Instance.VolumeSettingFolies;
		musicVolume = GameInfo.Instance.VolumeSettingMusic;
		
		// Checkpoints
		
		if (GameInfo.Instance.GameDifficulty == 1) {
			currentCheckpoints = 1;
		} else {
			currentCheckpoints = -1;
		}
		
		// Display Timer
		
		currentDisplayTimer = GameInfo.Instance.DisplayTimer;
		
		// Screenshake
		
		currentScreenshake = GameInfo.Instance.ScreenShake;
		
		// Language
		
		currentLanguage = GameInfo.Instance.GameLanguage;
		
		chargeToAim = GameInfo.Instance.ChargeToAim;
		
	
		// Language 4 switches both the language and charge-direction labels to FreeSans at size
		// 50. Every other language uses the default font at size 70, and each label's renderer
		// gets the matching font material.
		if (currentLanguage == 4) {
			languageText.font = freeSansFont;
			languageText.renderer.material = freeSansFont.material;
			languageText.fontSize = 50;
			chargeDirText.font = freeSansFont;
			chargeDirText.renderer.material = freeSansFont.material;
			chargeDirText.fontSize = 50;
		} else {
			languageText.font = selnoviaFont;
			languageText.renderer.material = selnoviaFont.material;
			languageText.fontSize = 70;
			chargeDirText.font = selnoviaFont;
			chargeDirText.renderer.material = selnoviaFont.material;
			chargeDirText.fontSize = 70;
		}
		
		languageText.text = languages[currentLanguage];
		
		// Set Text
		
		resolutionText.text = resolutions[currentRes].width + "x" + resolutions[currentRes].height;
		
		foliesText.text = foliesVolume.ToString();
		
		musicText.text = musicVolume.ToString();

		gamepadText.text = OnOffValues(currentGamepad);
		
		vsyncText.text = OnOffValues(currentVSync);
		
		checkpointsText.text = OnOffValues(currentCheckpoints);
		
		displayTimerText.text = OnOffValues(currentDisplayTimer);
		
		screenshakeText.text = OnOffValues(currentScreenshake);
	
		// The charge label is picked with the saved GameInfo language, not currentLanguage, so it
		// stays in that language while the picker moves.
		if (chargeToAim == 1) {
			chargeDirText.text = chargeAim[GameInfo.Instance.GameLanguage];
		} else {
			chargeDirText.text = chargeMovement[GameInfo.Instance.GameLanguage];
		}
				
	} //OnEnable
	
	/// <summary>
	/// Only 1 counts as on and shows "X"; -1, 0 or any other value shows an empty label.
	/// </summary>
	private string OnOffValues(int theValue) {
		if(theValue == 1) {
			return "X";
		} else {
			return string.Empty;	
		}
	}
	
		
	private void ChangeResolution(int dir) {
	
		currentRes += dir;
		
		// Wraps instead of clamping. With five resolutions maxRes is 4, so stepping +1 from 4
		// gives 0 and -1 from 0 gives 4.
		if (currentRes > maxRes) {
			currentRes = 0;
		} else if (currentRes < 0) {
			currentRes = maxRes;
		}
		
		// display the resolution the game will change to
		
		resolutionText.text = resolutions[currentRes].width + "x" + resolutions[currentRes].height;
		
	} //ChangeResolution
	
	
	private void ChangeChargeDir() {
		
		// The sign flip swaps 1 and -1, and the label is chosen from the new value.
		chargeToAim *= -1;
		
		if (chargeToAim == 1) {
			chargeDirText.text = chargeAim[GameInfo.Instance.GameLanguage];
		} else {
			chargeDirText.text = chargeMovement[GameInfo.Instance.GameLanguage];
		}
		
	} // ChangeChargeDir
	
	
	private void ChangeVSync() {
		
		currentVSync *= -1;
		
		vsyncText.text = OnOffValues(currentVSync);
		
	} // ChangeVSync
	

	private void ChangeGamepad() {
		
		currentGamepad *= -1;
		
		gamepadText.text = OnOffValues(currentGamepad);
		
		if(currentGamepad == 1) {
			gamePad = true;	
		} else {
			gamePad = false;	
		}
		
	} //ChangeGamepad
	
	
	private void ChangeCheckpoints() {
		
		currentCheckpoints *= -1;
		
		checkpointsText.text = OnOffValues(currentCheckpoints);
		
	} //ChangeCheckpoints
	
	
	private void ChangeDisplayTimer() {
		
		currentDisplayTimer *= -1;
		
		displayTimerText.text = OnOffValues(currentDisplayTimer);
		
	} //ChangeDisplayTimer
	
	
	private void ChangeScreenshake() {
		
		currentScreenshake *= -1;
		
		screenshakeText.text = OnOffValues(currentScreenshake);
		
	} //ChangeScreenshake
	

	private void ChangeFoliesVolume(int dir) {
		
		foliesVolume += dir * 10;
		
		// Steps by 10 and wraps rather than clamps: 100 + 10 = 110 becomes 0, and 0 - 10 = -10
		// becomes 100.
		if (foliesVolume > 100) {
			foliesVolume = 0;
		} else if (foliesVolume < 0) {
			foliesVolume = 100;
		}
		
		foliesText.text = foliesVolume.ToString();
	}
	
	
	private void ChangeMusicVolume(int dir) {
		
		musicVolume += dir * 10;
		
		if (musicVolume > 100) {
			musicVolume = 0;
		} else if (musicVolume < 0) {
			musicVolume = 100;
		}
		
		musicText.text = musicVolume.ToString();
	}

	
	/// <summary>
	/// Leaving language 4 restores the default font at size 70 before the step, and landing on 4
	/// switches to FreeSans at 50. This way the label font matches the new index after every step.
	/// </summary>
	private void ChangeLanguage(int dir) {
		
		if (currentLanguage == 4) {
			languageText.font = selnoviaFont;
			languageText.renderer.material = selnoviaFont.material;
			languageText.fontSize = 70;
		}
		
		currentLanguage += dir;
		
		if (currentLanguage > 6) {
			currentLanguage = 0;
		} else if (currentLanguage < 0) {
			currentLanguage = 6;
		}
		
		if (currentLanguage == 4) {
			languageText.font = freeSansFont;
			languageText.renderer.material = freeSansFont.material;
			languageText.fontSize = 50;
		}
		
		languageText.text = languages[currentLanguage];
		
	} //ChangeLanguage
	
		
	private void ApplySettings() {
		
		// The resolution coroutine runs when a different entry was picked or the game is windowed.
		// It keeps the current full-screen flag.
		if (currentRes != startRes || !Screen.fullScreen) {
			StartCoroutine("DoResolutionChanges");
		}
		
		//VSync

		if (currentVSync == 1) {
			QualitySettings.vSyncCount = 1;
		} else {
			// Anything not 1 is normalized to -1 before storing, and the two states map to a
			// vSyncCount of 1 or 0.
			currentVSync = -1;
			QualitySettings.vSyncCount = 0;
		}
		GameInfo.Instance.VSync = currentVSync;
		
		//Gamepad
		
		GameInfo.Instance.GamePad = gamePad;
		
		//Volume
		
		GameInfo.Instance.VolumeSettingFolies = foliesVolume;
		// Stored volume runs 0 to 100, and the category gets half of that fraction: 80 gives 80 ×
		// 0.01 × 0.5 = 0.4.
		AudioController.SetCategoryVolume("Folies", foliesVolume * .01f * .5f);
		
		GameInfo.Instance.VolumeSettingMusic = musicVolume;
		AudioController.SetCategoryVolume("Music", musicVolume * .01f * .5f);
		
		// Display Timer
		
		GameInfo.Instance.DisplayTimer = currentDisplayTimer;
		
		// Screen Shake
		
		GameInfo.Instance.ScreenShake = currentScreenshake;
		
		// Language
		
		GameInfo.Instance.GameLanguage = currentLanguage;
		
		// Charge to Aim
		
		GameInfo.Instance.ChargeToAim = chargeToAim;
		
		// Checkpoints
		
		if(currentCheckpoints == 1) {
			// Checkpoints on stores difficulty 1 and off stores 2, so a stored difficulty other
			// than 1 or 2 becomes 2 after applying.
			GameInfo.Instance.GameDifficulty = 1;
		} else {
			GameInfo.Instance.GameDifficulty = 2;
		}
		
		GameInfo.Instance.SaveGame();
		
		// GoBack is sent right after saving, while the resolution coroutine started above may
		// still be waiting out its frames.
		transform.parent.SendMessage("GoBack");
		
	} //ApplySettings
	
	
	IEnumerator DoResolutionChanges() {
		
		// Uses the index chosen in the menu and the current full-screen flag. The two frame waits
		// that follow come before the cursor clip refresh, the aspect message to the main camera,
		// and the load of scene 2.
		Screen.SetResolution(resolutions[currentRes].width, resolutions[currentRes].height, Screen.fullScreen);
		
		yield return null;
		
		yield return null;
		
		GameInfo.Instance.RefreshScreenClipCursor();
		
		Camera.main.SendMessage("RunAspectUtility");
		
		Application.LoadLevel(2);
	
	}
	
	
	/// <summary>
	/// Leaves without writing to GameInfo. Edited values stay only in these fields until the next
	/// OnEnable overwrites them.
	/// </summary>
	private void Cancel() {
		transform.parent.SendMessage("GoBack");
	} //Cancel
	
	
	/// <summary>
	/// Stopping all coroutines means that disabling the menu before DoResolutionChanges finishes
	/// cancels the refresh and scene load. The resolution change itself has already been requested
	/// by then.
	/// </summary>
	void OnDisable() {
		StopAllCoroutines();	
	}
	
	
} //SettingsMenu
