/*
 * Edits controller-facing settings: volumes, checkpoints, timer, screen shake, language, charge
 * direction, and which inputNames entry charge, shoot and teleport use. OnEnable reads GameInfo,
 * and CheckName records each assigned name's index. CheckButtonValues then turns any two actions
 * that share an index red and sets sameButton. ApplySettings writes back and saves only while
 * sameButton is clear; otherwise it shows errorMessage until the vertical movement axis is pushed.
 * The charge-direction label shows a stick name per language, and its font is shrunk until the
 * label is at most 11 units wide.
 */
using UnityEngine;
using System.Collections;

public class SettingsMenuConsoles : MonoBehaviour {
	
	// input names
	
	private string[] inputNames = new string[] {"RB", "RT", "LB", "LT", "MovementVerticalJump"};
	/// <summary>
	/// inputNames has five entries and CheckName searches all five. The Change methods, however,
	/// wrap indices over 0 to 3, so index 4 is reached only when it is the stored name.
	/// </summary>
	private string jumpInput;
	private string chargeInput;
	private string shootInput;
	private string teleportInput;
	
	// input text
	
	public TextMesh jumpText;
	public TextMesh chargeText;
	public TextMesh shootText;
	public TextMesh teleportText;
	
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
	private string[] languages = new string[] {"English", "Espa$ol", "Français", "Português(BR)", "ру́сский", "Dansk", "Deutsch"};
	
	//Charge Direction
	
	private int chargeToAim;
	public TextMesh chargeDirText;
	/// <summary>
	/// One stick label per language index, identical across all seven. chargeToAim of 1 selects
	/// rightStick and -1 selects leftStick.
	/// </summary>
	private string[] leftStick = new string[] {"LS", "LS", "LS", "LS", "LS", "LS", "LS"};
	private string[] rightStick = new string[] {"RS", "RS", "RS", "RS", "RS", "RS", "RS"};
	
	//Fonts
	
	private Font selnoviaFont;
	private Font freeSansFont;
	
	// Error message
	
	public GameObject errorMessage;
	
	// Back Button
	private KeyCode backButton = KeyCode.JoystickButton1;
	
	// Same Button Values
	
	private int currentJump = -1;
	/// <summary>
	/// Indices into inputNames, -1 until CheckName finds a match. They are not reset between
	/// enables, so an unknown stored name keeps the previous index. On the first enable, two
	/// unknown names both stay -1 and count as the same button.
	/// </summary>
	private int currentCharge = -1;
	private int currentShoot = -1;
	private int currentTeleport = -1;
	
	/// <summary>
	/// Label color when no actions clash. CheckButtonValues swaps in errorColor for the ones that
	/// do.
	/// </summary>
	private Color normalColor = new Color(0.588f, 0.588f, 0.588f, 1f);
	private Color errorColor = Color.red;
	private bool sameButton = false;
	
	void Awake() {
		
		// Language Fonts
		
		selnoviaFont = languageText.font;
		
		freeSansFont = (Font) Resources.Load("FreeSans", typeof(Font));
		
		// Set Back Button
		
		backButton = KeyCode.JoystickButton1;
		
	} //Awake
	
	
	void OnEnable() {
		
		// Slot 0 is not read, so the jump text and currentJump are left as they were. Slots 1 to 3
		// map to charge, shoot and teleport here and in ApplySettings.
		chargeInput = CheckName(1);
		shootInput = CheckName(2);
		teleportInput = CheckName(3);
		
		chargeText.text = chargeInput;
		shootText.text = shootInput;
		teleportText.text = teleportInput;
		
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
		
		// Charge Direction
		
		chargeToAim = GameInfo.Instance.ChargeToAim;

		if (currentLanguage == 4) {
			languageText.font = freeSansFont;
			languageText.renderer.material = freeSansFont.material;
			languageText.fontSize = 50;
		} else {
			languageText.font = selnoviaFont;
			languageText.renderer.material = selnoviaFont.material;
			languageText.fontSize = 70;
		}
		
		languageText.text = languages[currentLanguage];
		
		// Set Text
		
		foliesText.text = foliesVolume.ToString();
		musicText.text = musicVolume.ToString();
		checkpointsText.text = OnOffValues(currentCheckpoints);
		displayTimerText.text = OnOffValues(currentDisplayTimer);
		screenshakeText.text = OnOffValues(currentScreenshake);
		
		if (chargeToAim == 1) {
			chargeDirText.text = rightStick[GameInfo.Instance.GameLanguage];
		} else {
			chargeDirText.text = leftStick[GameInfo.Instance.GameLanguage];
		}
		
		// Runs after CheckName has set the indices, so the labels open already colored by any
		// clash in the saved assignment.
		CheckButtonValues();
		
		StartCoroutine("OnEnableRoutine");
		
	} //OnEnable
	
	
	/// <summary>
	/// Waits 0.05 seconds, then lowers chargeDirText's font size one step at a time while its
	/// rendered world-space width exceeds 11.
	/// </summary>
	IEnumerator OnEnableRoutine() {
		
		yield return new WaitForSeconds(0.05f);
		
		while (chargeDirText.renderer.bounds.size.x > 11) {
			chargeDirText.fontSize--;
		}
		
	} //OnEnableRoutine
	
	
	void Update() {
		
		// backButton is joystick button 1, and it is only honored while GameInfo allows clicks.
		if (Input.GetKeyDown(backButton) && GameInfo.Instance.CanClick) {
			Cancel();
		} //if back is pressed
	
	} //Update
	
	
	/// <summary>
	/// Checks each of the three pairs, and every action in a matching pair turns red. If all three
	/// match, all three turn red, and sameButton is true when any pair matched. The error message
	/// is hidden first; only ApplySettings shows it again.
	/// </summary>
	private void CheckButtonValues() {
		
		Color colorCharge = normalColor;
		Color colorShoot = normalColor;
		Color colorTeleport = normalColor;
		
		sameButton = false;
		errorMessage.SetActive(false);
		
		if (currentCharge == currentShoot) {
			colorCharge = errorColor;
			colorShoot = errorColor;
			sameButton = true;
		}
		
		if (currentCharge == currentTeleport) {
			colorCharge = errorColor;
			colorTeleport = errorColor;
			sameButton = true;
		}
		
		if (currentShoot == currentTeleport) {
			colorShoot = errorColor;
			colorTeleport = errorColor;
			sameButton = true;
		}
		
		// Only the RGB changes, and each label keeps its present alpha, since normalColor and red
		// are both fully opaque.
		colorCharge.a = chargeText.color.a;
		colorShoot.a = shootText.color.a;
		colorTeleport.a = teleportText.color.a;
		
		chargeText.color = colorCharge;
		shootText.color = colorShoot;
		teleportText.color = colorTeleport;
		
	} // CheckButtonValues
	
	
	/// <summary>
	/// Looks up the stored name for the slot, records its index and returns it; an unknown name
	/// returns "R1" and leaves the index unchanged.
	/// </summary>
	private string CheckName(int slot) {
		// Example: if slot 2 holds "LB", the match is at i = 2, so currentShoot becomes 2 and "LB"
		// is returned.
		for (int i = 0; i < 5; i++) {
			if (inputNames[i] == GameInfo.Instance.GamePadInput[slot]) {
				switch (slot) {
				case 0:
					currentJump = i;
					break;
				case 1:
					currentCharge = i;
					break;
				case 2:
					currentShoot = i;
					break;
				case 3:
					currentTeleport = i;
					break;
				} // switch
				return inputNames[i];
			}
		}
		
		return "R1";
		
	} // CheckName
	
	
	private void ChangeCharge(int dir) {
		currentCharge += dir;
		
		// Wraps over the first four inputs only: 3 + 1 gives 0 and 0 - 1 gives 3. Shoot and
		// teleport follow the same rule.
		if (currentCharge > 3) {
			currentCharge = 0;
		} else if (currentCharge < 0) {
			currentCharge = 3;
		}
		
		chargeInput = inputNames[currentCharge];
		chargeText.text = chargeInput;
		
		CheckButtonValues();
	} //ChangeCharge
	
	
	private void ChangeShoot(int dir) {
		currentShoot += dir;
		
		if (currentShoot > 3) {
			currentShoot = 0;
		} else if (currentShoot < 0) {
			currentShoot = 3;
		}
		
		shootInput = inputNames[currentShoot];
		shootText.text = shootInput;
		
		CheckButtonValues();
	} //ChangeShoot
	
	
	private void ChangeTeleport(int dir) {
		currentTeleport += dir;
		
		if (currentTeleport > 3) {
			currentTeleport = 0;
		} else if (currentTeleport < 0) {
			currentTeleport = 3;
		}
		
		teleportInput = inputNames[currentTeleport];
		teleportText.text = teleportInput;
		
		CheckButtonValues();
	} //ChangeTeleport
	
	
	private void ChangeChargeDir() {
		
		chargeToAim *= -1;
		
		if (chargeToAim == 1) {
			chargeDirText.text = rightStick[GameInfo.Instance.GameLanguage];
		} else {
			chargeDirText.text = leftStick[GameInfo.Instance.GameLanguage];
		}
		
		// Shrinks right after the text changes, with no frame wait as in OnEnableRoutine. Font
		// size only goes down, here and there.
		while (chargeDirText.renderer.bounds.size.x > 11) {
			chargeDirText.fontSize--;
		}
		
	} // ChangeChargeDir
	
	
	private string OnOffValues(int theValue) {
		if(theValue == 1) {
			return "X";
		} else {
			return string.Empty;	
		}
	}
	
	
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
	
	
	
	/// <summary>
	/// Nothing is written while two actions share an input. Slots 1 to 3 of GamePadInput take the
	/// chosen names, and slot 0 is left as stored.
	/// </summary>
	private void ApplySettings() {
		
		if (!sameButton) {

			GameInfo.Instance.GamePadInput[1] = chargeInput;
			GameInfo.Instance.GamePadInput[2] = shootInput;
			GameInfo.Instance.GamePadInput[3] = teleportInput;
		
			//Volume
			
			GameInfo.Instance.VolumeSettingFolies = foliesVolume;
			// Volumes are stored as 0 to 100, and the category gets half the fraction, so 50 sets
			// 0.25.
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
				// Checkpoints on stores difficulty 1 and off stores 2.
				GameInfo.Instance.GameDifficulty = 1;
			} else {
				GameInfo.Instance.GameDifficulty = 2;
			}
			
			GameInfo.Instance.SaveGame();
			
			transform.parent.SendMessage("GoBack");
		} else {
			// Checked again here, so the flag stays set while the clash remains.
			CheckButtonValues();
			StartCoroutine("ErrorMessage");
		} // if !sameButton
		
	} //ApplySettings
	
	
	/// <summary>
	/// Shows errorMessage and polls once per frame, hiding it once the MovementVertical axis goes
	/// past 0.6 in either direction.
	/// </summary>
	IEnumerator ErrorMessage() {
		errorMessage.SetActive(true);
		
		while (true) {
			float verticalInput = Input.GetAxis("MovementVertical");
			
			if (verticalInput < -0.6f || verticalInput > 0.6f) {
				break;
			} // if verticalInput
			
			yield return null;
		} // infinite loop
		
		errorMessage.SetActive(false);
		
	} // ErrorMessage Coroutine
	
	
	/// <summary>
	/// Returns without writing to GameInfo; the next OnEnable reloads every value.
	/// </summary>
	private void Cancel() {
		transform.parent.SendMessage("GoBack");
	} //Cancel
	

} //SettingsMenuConsoles
