/*
 * Handles finishing, pausing and leaving a level. A Player-tagged collider entering this trigger
 * runs FinishTheLevel, which records the level time in milliseconds, updates offline scores and,
 * when online scores are on, online leaderboards and achievements, then either starts the finish
 * transition or hands off to HardcoreMode. Pausing goes through the PauseGame coroutine, which
 * freezes time and audio. Restart, exit and finish all clear Aaru.Instance.CanPause first, so
 * Update and OpenPauseMenu refuse to pause while ChangeScene fades out and loads. ChangeScene
 * takes a scene index, or -1 for the finish path, which ends in CutsceneCheck choosing a cutscene
 * or the default load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FinishLevel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; both pause entry points refuse to pause for the first 1.5 seconds after it.
	/// </summary>
	private float startTime;
	/// <summary>
	/// Time of the last ResumeGame call; Update ignores Esc until 0.5 seconds have passed since it.
	/// </summary>
	private float pauseDelay = 0;
	/// <summary>
	/// Music playback position saved before the audio is paused and written back afterwards in
	/// PauseGame.
	/// </summary>
	private float tempAudioTime;
	/// <summary>
	/// Level time in milliseconds, as returned by GetLevelTimeAsInt.
	/// </summary>
	private int thisLevelTime;
    private string thisLevelName = string.Empty;
	public GameObject pauseMenu;
    /// <summary>
    /// Indexed by GameInfo.Instance.WorldSelected in ChangeScene, so only world indexes 0 to 4 have
    /// an entry.
    /// </summary>
    private string[] atmoSounds = new string[] { "tutorialAtmo", "dayAtmoCave", "duskAtmo", "nightAtmo", "dawnAtmo" };

    void Awake()
    {
        startTime = Time.time;
        Aaru.Instance.CanPause = true;
    }

	void Update()
	{
		if( Input.GetButtonDown("Esc") && Time.time - startTime > 1.5f && Aaru.Instance.CanPause && Time.time - pauseDelay > 0.5f)
		{
			// Esc toggles: a timeScale of 1 means the game is running, and PauseGame is what sets
			// it to 0.
			if(Time.timeScale == 1)
			{
				StartCoroutine("PauseGame");
			}
			else
			{
				pauseMenu.SendMessage("Resume");
			}
		}
	}

    void OnTriggerEnter( Collider hit )
    {
        if(hit.gameObject.tag == "Player")
		{
			FinishTheLevel();
		}
    }

	public void ResumeGame()
	{
		Time.timeScale = 1;
		pauseDelay = Time.time;
		Aaru.Instance.EnableEverything(true);
		AudioController.UnpauseCategory("Folies");
        AudioListener.pause = false;
	}

	public void OpenPauseMenu()
	{
		// Same guards as the Esc path, plus GameInfo.Instance.CanClick, but without the 0.5 second
		// resume delay.
		if(Time.timeScale == 1 && Aaru.Instance.CanPause && Time.time - startTime > 1.5f && GameInfo.Instance.CanClick )
		{
			StartCoroutine("PauseGame");
		}
	}

	public IEnumerator PauseGame()
	{
		Aaru.Instance.EnableEverything( false );

        // Read once, so both music checks in this coroutine use the volume from before the pause.
        float tempVol = GameInfo.Instance.VolumeSettingMusic;
        if (AudioController.IsPlaylistPlaying() && tempVol > 0f)
        {
            tempAudioTime = AudioController.GetCurrentMusic().audioTime;
        }

        AudioController.PauseCategory("Folies");
        AudioListener.pause = true;
        
        pauseMenu.SetActive(true);
		// The menu is activated one frame before time is frozen, and the music position is
		// restored one frame after.
		yield return 0;
	    Time.timeScale = 0;

        yield return 0;

        if (AudioController.IsPlaylistPlaying() && tempVol > 0f)
        {
            AudioController.GetCurrentMusic().audioTime = tempAudioTime;
            AudioController.GetCurrentMusic().FadeIn();
        }

        // This ensures that if pause occurred one frame before the shrine closed on nightmare, the Shrine objects
        // don't permanently deactivate AaruMiniCollider.
        if (!Aaru.Instance.CanPause)
        {
            pauseMenu.SendMessage("Resume");
        }
    }

    public void RestartLevel()
    {
        Aaru.Instance.CanPause = false;
        // The death count is saved under the current level name before that level is reloaded.
        GameInfo.Instance.offlineHighScores.AddDeathCount(GameInfo.Instance.DeathCount, GameInfo.Instance.GetLevelName());
        GoToLevel(Application.loadedLevel);
    }

    public void ExitLevel()
    {
        Aaru.Instance.CanPause = false;
        GameInfo.Instance.offlineHighScores.AddDeathCount(GameInfo.Instance.DeathCount, GameInfo.Instance.GetLevelName());
        // Exiting always goes to scene 2 with the death count saved first, as in RestartLevel.
        GoToLevel(2);
    }

    private void FinishTheLevel()
    {
        Aaru.Instance.CanPause = false;
        GameInfo.Instance.FinishedLevel();

        // Name and time must be stored before the score updates below, which read these two
        // fields.
        thisLevelName = GameInfo.Instance.GetLevelName();
        thisLevelTime = GetLevelTimeAsInt();

        GameInfo.Instance.LastLevelTime = thisLevelTime; // For Hardcore mode
        GameInfo.Instance.LastLevel = Application.loadedLevel;

        OfflineLevelHighScoreUpdate();

        if (GameInfo.Instance.OnlineScores())
        {
            ThisLevelHighScoreUpdate();
            CheckAchievements();
        }

        if (GameInfo.Instance.DisplayTimer == 1)
        {
            LevelTimer levelTimer = (LevelTimer)FindObjectOfType(typeof(LevelTimer));
            levelTimer.FinishedLevel();
        }

        // Reset only after GetLevelTimeAsInt has run, because its fallback adds LevelTime into the
        // result.
        GameInfo.Instance.LevelTime = 0;

        // With difficulty 3, HardcoreMode's FinishLevel takes over and ChangeScene is not started
        // here.
        if (GameInfo.Instance.GameDifficulty != 3) // Not hardcore mode.
        {
            StartCoroutine(ChangeScene(-1));
        }
        else
        {
            HardcoreMode hardcoreObj = (HardcoreMode)FindObjectOfType(typeof(HardcoreMode));
            hardcoreObj.FinishLevel();
        }
    }

    private void OfflineLevelHighScoreUpdate()
    { // Offline Score Updating
        // Lower times are better; an equal time does not count as a new high score.
        if (thisLevelTime < GameInfo.Instance.offlineHighScores.GetHighScoreForMap(thisLevelName))
        {
            GameInfo.Instance.NewHighscore = true;
            GameInfo.Instance.offlineHighScores.AddHighScore(thisLevelTime, thisLevelName);
        }
        GameInfo.Instance.offlineHighScores.AddDeathCount(GameInfo.Instance.DeathCount, thisLevelName);
    }

    private void ThisLevelHighScoreUpdate()
    { // Online Score Updating
        // Upload the score immediately.
        GameInfo.Instance.highScoreInterface.UploadScore(thisLevelTime, thisLevelName);

        // Force update every leaderboard type.
        UpdateAllLeaderBoardTypes(thisLevelName);
    }

    private void CheckAchievements()
    {
        List<string> achievementList = GameInfo.Instance.achievementChecker.GetAchivement(GameInfo.Instance.WorldSelected);
        // Entries are cleared only when the first one is not empty.
        if (achievementList[0] != string.Empty)
        {
            for (int i = 0; i < achievementList.Count; i++)
            {
                GameInfo.Instance.highScoreInterface.ClearAchievement(achievementList[i]);
            }
        }
    }

    private void UpdateAllLeaderBoardTypes(string name)
    {
        // The domain is refreshed first, then the level's board in all three request types.
        GameInfo.Instance.highScoreInterface.ForceUpdateDomain(GameInfo.Instance.WorldSelected, GameInfo.Instance.LevelSelected);

        GameInfo.Instance.highScoreInterface.ForceUpdateLeaderBoard(name, enum_LeaderBoardRequest.GlobalAroundUser);
        GameInfo.Instance.highScoreInterface.ForceUpdateLeaderBoard(name, enum_LeaderBoardRequest.Global);
        GameInfo.Instance.highScoreInterface.ForceUpdateLeaderBoard(name, enum_LeaderBoardRequest.Friends);
    }

	private int GetLevelTimeAsInt()
	{
		LevelTimer levelTimer = (LevelTimer)FindObjectOfType(typeof(LevelTimer));
		if (levelTimer != null)
		{
			// Converts seconds to whole milliseconds, truncating: a timer value of 12.3456 gives
			// 12345.
			return (int)(levelTimer.GetLevelTime() * 1000);
		}
		// Fallback without a LevelTimer: LevelTime 10, LevelStartTime 50 and Time.time 62.5 give
		// (10 + 12.5) * 1000 = 22500.
		return (int)((GameInfo.Instance.LevelTime + Time.time - GameInfo.Instance.LevelStartTime) * 1000);
	}
	
	public void GoToLevel( int level )
	{
		Aaru.Instance.CanPause = false;

        // WaitForSeconds uses scaled time, so ChangeScene would never get past its waits while
        // timeScale is 0.
        if (Time.timeScale != 1)
        {
            ResumeGame();
        }
        StartCoroutine( ChangeScene( level ) );
    }

	private IEnumerator ChangeScene( int goToLevel )
	{
        // After this, Player-tag checks such as OnTriggerEnter here no longer match the Aaru
        // object during the transition.
        Aaru.Instance.tag = "Untagged";
        GameInfo.Instance.JustDied = false;

        // Fades out the current world's atmosphere sound over one second.
        AudioController.Stop(atmoSounds[GameInfo.Instance.WorldSelected], 1f);

        GameInfo.Instance.CheckPointNumber = 0;

        // Non-negative values are scene indexes: fade to black, wait 0.7 seconds, then pass the
        // index on through LevelToLoad.
        if (goToLevel >= 0)
	    {
	        GameInfo.Instance.LevelTime = 0;
	        Aaru.Instance.EnableEverything( false );
	        Aaru.Instance.FullscreenBlackFade( true );

	        yield return new WaitForSeconds(0.7f);

	        GameInfo.Instance.LevelToLoad = goToLevel;
	        Aaru.Instance.ExitingLevel( 3 );
	    }
        else
        {
            // Finish path: input off, sound, a 0.3 second pause, then the same 0.7 second black
            // fade.
            Aaru.Instance.TurnOffAllInput(0);
            AudioController.Play("templeEnter");
            yield return new WaitForSeconds(0.3f);
            Aaru.Instance.FullscreenBlackFade(true);
            yield return new WaitForSeconds(0.7f);

            Destroy(GameObject.Find("EMINEMTexturesParent"));
            yield return new WaitForSeconds(2);

            // Runs only after the total three seconds of waits in this branch.
            CutsceneCheck();
        }
	}

    private void CutsceneCheck()
    {
        // For each world, a cutscene is chosen when DomainProgress(-1) reaches a set value and the
        // matching CutsceneProgress slot is still 0.
        switch (GameInfo.Instance.WorldSelected)
        {
            case 0:
                // World 0 checks only one case: progress 3 with slot 2 gives scene 28.
                if (GameInfo.Instance.DomainProgress(-1) == 3 && GameInfo.Instance.CutsceneProgress[2] == 0)
                {
                    StartCoroutine("GoToCutscene", 28);
                }
                else
                {
                    // Every no-cutscene branch sets LevelToLoad to 2 and loads scene 3.
                    GameInfo.Instance.LevelToLoad = 2;
                    Application.LoadLevel( 3 );
                }
                break;
            case 1:
                // Worlds 1 to 3 check progress 4, then 5, each against its own pair of slots and
                // scenes.
                if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[3] == 0)
                {
                    StartCoroutine("GoToCutscene", 29);
                }
                else if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[4] == 0)
                {
                    StartCoroutine("GoToCutscene", 30);
                }
                else
                {
                    GameInfo.Instance.LevelToLoad = 2;
                    Application.LoadLevel( 3 );
                }
                break;
            case 2:
                if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[5] == 0)
                {
                    StartCoroutine("GoToCutscene", 31);
                }
                else if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[6] == 0)
                {
                    StartCoroutine("GoToCutscene", 32);
                }
                else
                {
                    GameInfo.Instance.LevelToLoad = 2;
                    Application.LoadLevel( 3 );
                }
                break;
            case 3:
                if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[7] == 0)
                {
                    StartCoroutine("GoToCutscene", 33);
                }
                else if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[8] == 0)
                {
                    StartCoroutine("GoToCutscene", 34);
                }
                else
                {
                    GameInfo.Instance.LevelToLoad = 2;
                    Application.LoadLevel( 3 );
                }
                break;
			case 4:
                // World 4 uses slots 10 and 11 with scenes 36 and 37.
                if (GameInfo.Instance.DomainProgress(-1) == 4 && GameInfo.Instance.CutsceneProgress[10] == 0)
                {
                    StartCoroutine("GoToCutscene", 36);
                }
                else if (GameInfo.Instance.DomainProgress(-1) == 5 && GameInfo.Instance.CutsceneProgress[11] == 0)
                {
                    StartCoroutine("GoToCutscene", 37);
                }
                else
                {
                    GameInfo.Instance.LevelToLoad = 2;
                    Application.LoadLevel( 3 );
                }
                break;
            // Any other world index loads without a cutscene.
            default:
                GameInfo.Instance.LevelToLoad = 2;
                Application.LoadLevel( 3 );
                break;
        }
    }

    private IEnumerator GoToCutscene(int sceneIndex)
    {
        // Unused assets are unloaded, then the cutscene loads after a 0.1 second wait.
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(sceneIndex);
    }

    void OnDisable()
    {
        // Stops any pending PauseGame, ChangeScene or GoToCutscene if this object is disabled
        // partway through.
        StopAllCoroutines();
    }
}
