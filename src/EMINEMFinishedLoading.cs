/*
 * Holds back the start of a level until every registered starting texture has loaded. Each
 * TextureCount call registers one texture, and the first call records a real-time start and arms a
 * nine-second fallback. When FinishedLoading has been called as often as TextureCount,
 * StartPlaying runs once. It fades in or shows the death screen, notifies messageObjects, and
 * re-enables input for level indices 7 to 26. If play has not started after nine seconds,
 * ErrorStart resets the checkpoint and exits toward level 2.
 */
using UnityEngine;
using System.Collections;

public class EMINEMFinishedLoading : MonoBehaviour 
{
	private int textureCounter = 0;
	private int finishedCounter = 0;
	private bool gameStarted = false;
	private float startTime;

	public GameObject[] messageObjects;

	public void TextureCount() 
	{				
		textureCounter++;	
		if(textureCounter == 1)
		{
			startTime = Time.realtimeSinceStartup;
			StartCoroutine(ErrorStart());
		}
		
	}
	
	public void FinishedLoading()
	{
		finishedCounter++;
		// With two textures registered, the first finish gives 1 of 2 and the second gives 2 of 2,
		// which starts play; gameStarted blocks any repeat match.
		if(finishedCounter == textureCounter)
		{
			if (!gameStarted)
			{
				StartCoroutine(StartPlaying());
				gameStarted = true;
			}
		}
	}
	
	private IEnumerator StartPlaying()
	{
		// Enforces a minimum of 0.6 real seconds after the first registration; if loading ends at
		// 0.2 s, this waits another 0.4 s.
		while(Time.realtimeSinceStartup - startTime < 0.6f)
			yield return null;
		
		//Fade the game back in
		if (!GameInfo.Instance.JustDied)
			Aaru.Instance.FullscreenBlackFade(false);
		else
		{
			yield return StartCoroutine(WaitRealtime(0.1f));
			GameObject.Find("DeathScreen").SendMessage("PlayScreen");
		}
		
		yield return StartCoroutine(WaitRealtime(0.1f));
		
		if(messageObjects != null)
		{
			for(int i = 0; i < messageObjects.Length; i++)
			{ 
				messageObjects[i].SendMessage("FinishedLoading");
			}
		}

		if(Application.loadedLevel >= 7 && Application.loadedLevel <= 26)
		{
			Aaru.Instance.TurnOnAllInput();
			Aaru.Instance.HasLandedAfterCharge = true;
		}
	}
	
	// Waits in real time, as the loading screen does, so a zero timeScale cannot stall it.
	private IEnumerator WaitRealtime(float seconds)
	{
		float endTime = Time.realtimeSinceStartup + seconds;
		while(Time.realtimeSinceStartup < endTime)
			yield return null;
	}
	
	private IEnumerator ErrorStart()
	{
		yield return new WaitForSeconds(9);
		if(!gameStarted) 
		{
			Aaru.Instance.CanPause = false;
			GameInfo.Instance.CheckPointNumber = 0;
			Aaru.Instance.EnableEverything(false);
			//Stop and reset everything
			if(Time.timeScale == 0)
			{
				// Restores normal time if it was paused at zero before the level exit.
				Time.timeScale = 1;
			}
			GameInfo.Instance.LevelToLoad = 2;
			Aaru.Instance.ExitingLevel(3);
		}
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
}
