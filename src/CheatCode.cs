/*
 * While a level button is hovered, between EnteredButton and ExitedButton, releasing 2 starts
 * capturing typed characters. After four characters, if they spell OPEN in any case, the button's
 * level is marked finished. The menu then either carries on with a checkpoint sound or fades to
 * black and loads a cutscene scene that is due. CutsceneCheck maps the current world and its
 * progress to that scene index.
 */
using UnityEngine;
using System.Collections;

public class CheatCode : MonoBehaviour 
{
	private bool canCheat;
	private bool takeInput;
	
	private string theCode;
	private int inpCount;
	
	private int theLevel;
	
	public void EnteredButton(int level)
	{
		canCheat = true;
		// inpCount is not reset here; only releasing 2 clears it before capture starts.
		theCode = string.Empty;
		
		theLevel = level;
	}
	
	public void ExitedButton(int num)
	{
		canCheat = false;
		takeInput = false;
	}
	
	void Update ()
	{
		if (canCheat)
		{
			if(Input.GetKeyUp(KeyCode.Alpha2))
			{
				theCode = string.Empty;
				inpCount = 0;
				takeInput = true;
			}
			
			if (takeInput)
			{	
				// Input.inputString holds the characters typed this frame, so several can arrive
				// in one Update.
				for (int i = 0; i < Input.inputString.Length; i++)
				{
					inpCount += 1;
					
					theCode += Input.inputString[i];
					
					// Only the count of exactly 4 triggers the check; any mismatch just ends
					// capture until 2 is released again, and further characters from the same
					// frame are appended without a second check.
					if (inpCount == 4)
					{
						takeInput = false;
						
						if (theCode.ToUpper() == "OPEN")
						{
							StartCoroutine("CheatedLevel");
							canCheat = false;
						}
					}
				}
			}
		}
	}
	
	IEnumerator CheatedLevel()
	{
		// Runs FinishedLevel on the hovered level as if it had been cleared, then resets
		// JustFinishedLevel.
		GameInfo.Instance.LevelSelected = theLevel;
		GameInfo.Instance.FinishedLevel();
		GameInfo.Instance.JustFinishedLevel = false;
		
		gameObject.SendMessage("DeactivateButtons");

		// A result of 0 means no cutscene is due.
		int cutsceneLevel = CutsceneCheck();
		
		if (cutsceneLevel == 0)
		{
			AudioController.Play("checkpoint");
			yield return new WaitForSeconds(1);
			gameObject.SendMessage("FinishRotating");
		}
		
		else
		{
			CameraFullscreenEffects camFullEffect = FindObjectOfType(typeof(CameraFullscreenEffects)) as CameraFullscreenEffects;
			camFullEffect.BlackFade(true);
			
			yield return new WaitForSeconds(0.7F);

			// The waits let the 0.7-second fade play and the world audio unload before the scene
			// changes.
			AudioController.UnloadWorldAudio();
			yield return new WaitForSeconds(0.1F);	
			Application.LoadLevel(cutsceneLevel);
		}
	}
	
	private int CutsceneCheck()
	{
		// Each world tests DomainProgress(-1) against thresholds and returns a scene only while
		// its CutsceneProgress flag is still 0; world 1 at progress 5 with CutsceneProgress[4] at
		// 0 returns 30.
		switch (GameInfo.Instance.WorldSelected)
		{
			case 0:
				if (GameInfo.Instance.DomainProgress(-1) == 3 && GameInfo.Instance.CutsceneProgress[2] == 0)
				{
					return (28);
				}
			break;
			
			case 1:
				if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[3] == 0)
				{
					return (29);
				}
				if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[4] == 0)
				{
					return (30);
				}
			break;
			
			case 2:
				if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[5] == 0)
				{
					return (31);
				}
				if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[6] == 0)
				{
					return (32);
				}
			break;
			
			case 3:   
				if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[7] == 0)
				{
					return (33);
				}
				if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[8] == 0)
				{
					return (34);
				}
			break;
			
			case 4: 
				if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[10] == 0)
				{
					return (36);
				}
				if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[11] == 0)
				{
					return (37);
				}
			break;
		}
		
		return 0;
	}
	
	void OnDisable()
	{
		// Stops CheatedLevel if the object is disabled partway through.
		StopAllCoroutines();
	}
}
