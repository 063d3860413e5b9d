/*
 * Plays the menu music and turns on each credits object after its wait, in order. Esc leaves only
 * after minPlayTime seconds, setting level 2 as the target and loading scene 3.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour {
	private string[] musicMenu = new string[] { "musicMenu" };
	public GameObject[] activateObjects;
	public float[] waitingTimes;
	public float minPlayTime = 5;
	private int theCounter;
	private float startTime;
	private bool exitingLevel;

	void Start()
	{
		AudioController.ClearPlaylist();
		AudioController.SetMusicPlaylist(musicMenu);
		AudioController.PlayMusicPlaylist();
		startTime = Time.time;
		StartCoroutine("ActivateNext");
	}

	IEnumerator ActivateNext()
	{
		for(;;)
		{
			if(theCounter == waitingTimes.Length)
			{
				break;
			}
			// Each wait counts from the previous activation; activateObjects needs at least as
			// many entries as waitingTimes.
			yield return new WaitForSeconds(waitingTimes[theCounter]);
			activateObjects[theCounter].SetActive(true);
			theCounter++;
		}
	}

	void Update () {
		if(Input.GetButtonDown("Esc") && Time.time - startTime > minPlayTime && !exitingLevel)
		{
			exitingLevel = true;
			Exit(0);
		}
	}

	void Exit(int time){
		StopCoroutine("Exiting");
		StartCoroutine("Exiting", time);
	}

	IEnumerator Exiting(int time){
		yield return new WaitForSeconds(time);
		exitingLevel = true;
		GameInfo.Instance.LevelToLoad = 2;
		Application.LoadLevel(3);
	}
}
