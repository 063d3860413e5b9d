/*
 * Reads a typed cheat code once the 2 key is released and, on a match, runs the action that the
 * code's own text selects. Update collects exactly codeLength characters from Input.inputString
 * and compares them upper-cased with cheatCode. A match starts Cheated and blocks further tries
 * until the component is enabled again. The GETSCORE action waits for online stats, opens each
 * level where the player's own entry has a nonzero score, copies those scores offline and saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cheater : MonoBehaviour
{
	public string cheatCode = string.Empty;
	public string cheatCodeConsole = string.Empty;
	private bool takeInput;
	private string theCode;
	private int inpCount;
	private int	theLevel;
	private int	codeLength;
	private	static Dictionary<string, int> iq;
	private	bool canCheat = true;

	void Start ()
	{
		// Codes shorter than two characters remove this component, so no input is ever read.
		codeLength = cheatCode.Length;
		if(codeLength < 2)
			Destroy(this);
	}
	void OnEnable ()
	{
		canCheat = true;
	}
	void Update ()
	{
		if (canCheat) {
			if (Input.GetKeyUp (KeyCode.Alpha2)) {
				theCode = string.Empty;
				inpCount = 0;
				takeInput = true;
			}
               
			if (takeInput) {
				for (int i = 0; i < Input.inputString.Length; i++) {
					inpCount++;
					theCode += Input.inputString [i];
					if (inpCount == codeLength) {
						takeInput = false;
						// cheatCode is compared as stored, so only an all-uppercase code can
						// match.
						if (theCode.ToUpper () == cheatCode) {
							StartCoroutine ("Cheated");
							canCheat = false;
						}
					}
				}
			}
		}
	}
	private void Cheated ()
	{
		switch (cheatCode) {
		case "GETSCORE":
			if (GameInfo.Instance.OnlineScores ())
				StartCoroutine (GetScore ());
			break;
		case "OPENALL":
			AudioController.Play ("templeEnter");
			GameInfo.Instance.FinishProgression ();
			break;
		default:
			break;

		}
			
	}

	private IEnumerator GetScore ()
	{
		AudioController.Play ("checkpoint");
		if(!GameInfo.Instance.OnlineScores())
			yield break;

		// Polls once a second; since i starts at 1, it gives up after 299 waits if the stats never
		// arrive.
		for (int i = 1; !GameInfo.Instance.highScoreInterface.newStatsDownloaded; i++)
		{
			if(i >= 300)
				yield break;
			yield return new WaitForSeconds(1f);	
		}

		string userName = GameInfo.Instance.UserName;
		
		foreach(KeyValuePair<string, List<AaruHighScoresInterface.ScoreEntry>> entry in GameInfo.Instance.highScoreInterface.mLeaderboardsGlobalAroundUser)
		{	

			// Find gives null when the user has no entry on that board, and the check below skips
			// that board.
			AaruHighScoresInterface.ScoreEntry userEntry = entry.Value.Find(x => x.userId == userName);
			var score = 0;
			if(userEntry!=null)
			{
				score = userEntry.score;	
				// Only a nonzero score opens the level and is copied into the offline table; the
				// hardcore board holds the run's date and is not a level.
				if(score != 0 && entry.Key != "hardcore")
				{
					GameInfo.Instance.OpenLevel(entry.Key);
					GameInfo.Instance.offlineHighScores.AddHighScore(score,entry.Key);
				}
				
			}
		}
		AudioController.Play ("templeEnter");
		GameInfo.Instance.offlineHighScores.SaveScores();
		GameInfo.Instance.SaveGame();
		GameInfo.Instance.RotateToWorld = GameInfo.Instance.GetWorldDomainProgression ();
	}
	void OnDisable()
	{
		StopAllCoroutines();
	}

}
