/*
 * Awake caches settings and scene scripts and then hides the menu, so OnEnable can show the level
 * time and highlight button 0 for gamepad users. Update moves the highlight with the vertical axis
 * and presses it with joystick button 0. The private RestartLevel, Resume and ExitLevel are
 * reached by message, such as a button's buttonMessage sent to its parent; each calls FinishLevel
 * and hides the menu again.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour 
{
	public tk2dSprite blackFade;
	
	private FinishLevel finishLevelScript;
	public TextMesh deathCounter;
	public TextMesh levelTime;
	
	public GameObject[] theButtons;
	private int currentButton;
	private float verticalInput;
	private bool canChangeButton;
	private bool gamePad;
	
	private bool hardcoreMode;
	private LevelTimer levelTimerScript;
	
	private KeyCode enterButton;
	
	private void Awake ()
	{
		enterButton = KeyCode.JoystickButton0;
		gamePad = GameInfo.Instance.GamePad;
		
		// Difficulty 3 hides buttons 1 and 2, leaving only button 0, and ChangeButton then keeps
		// the highlight there.
		if(GameInfo.Instance.GameDifficulty == 3)
		{
			hardcoreMode = true;
			theButtons[1].SetActive(false);
			theButtons[2].SetActive(false);
		}
		
		finishLevelScript = (FinishLevel)FindObjectOfType(typeof(FinishLevel));
		levelTimerScript = (LevelTimer)FindObjectOfType(typeof(LevelTimer));
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		if(gamePad)
		{
			currentButton = 0;
			theButtons[0].GetComponent<TextMesh>().color = Color.red;
		}	
		levelTime.text = levelTimerScript.GetLevelTime().ToString("f1");
	}
	
	private void RestartLevel()
	{
		finishLevelScript.RestartLevel();
		gameObject.SetActive(false);
	}
	
	private void Resume()
	{
		finishLevelScript.ResumeGame();
		gameObject.SetActive(false);
	}
	
	private void ExitLevel()
	{
		finishLevelScript.ExitLevel();
		gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if(gamePad)
		{
			verticalInput = Input.GetAxis("MovementVertical");
			// The stick must come back inside ±0.6 before the next move, so holding it moves just
			// one step.
			if (verticalInput < -0.6f || verticalInput > 0.6f)
			{
				if(canChangeButton)
				{
					canChangeButton = false;
					ChangeButton();
				}	
			}	
			else
			{
				canChangeButton = true;
			}
			
			if(Input.GetKeyUp(enterButton))
			{
				if(GameInfo.Instance.CanClick)
				{
					theButtons[currentButton].SendMessage("ButtonPressed");
				} 
			}
		}  //gamePad
	}
	
	private void ChangeButton()
	{
		theButtons[currentButton].SendMessage("ButtonExit");
		if(!hardcoreMode)
		{
			int direction;
			if(verticalInput > 0.6f)
				direction = -1;
			else
				direction = 1; 	
	
			// Pushing up (above 0.6) goes to the previous button, wrapping over three buttons:
			// from 0, up goes to 2.
			currentButton += direction; 
			if(currentButton < 0)
			{
				currentButton = 2;
			}
			else if(currentButton >= 3)
			{
				currentButton = 0;
			}
		}
		theButtons[currentButton].SendMessage("ButtonEnter");	
	}

}
