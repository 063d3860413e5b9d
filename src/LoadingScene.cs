/*
 * Runs the scene between levels. It shows either a loading graphic for the selected world or,
 * after a finished level outside difficulty 3, a results panel with the last or new best time, par
 * times and a trophy. Meanwhile it saves if asked and unloads unused assets. Two flags gate moving
 * on: doneUnloading from the Start coroutine and doneDisplayHighscore from the results panel, and
 * whichever is set last calls LoadTheLevel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingScene : MonoBehaviour 
{

    public tk2dAnimatedSprite loadingGraphics;

    public GameObject cursorObject;

    /// <summary>
    /// World index used as the loading animation clip; negative values are clamped to 0 in
    /// LoadingScreen.
    /// </summary>
    private int loadingScreen;

    private bool doneUnloading;

    /// <summary>
    /// Par times for the shown level in thousandths of a second, the unit TimeToString expects:
    /// entry 0 is the gold limit and entry 1 the silver limit.
    /// </summary>
    private List<int> parTimes;

    [Serializable]
    public class YourStats
    {
        public GameObject levelStatsParent, newHighscore, lastTime;

        public TextMesh lastTimeValue;

        public TextMesh levelName;

        public tk2dAnimatedSprite currentTrophy;

        public TextMesh bestTime, totalDeaths;

        public TextMesh parTimeSilver, parTimeGold;

        public GameObject progressSilver, progressGold;
    }

    public YourStats yourStats;

    public GameObject[] theButtons;

    private int currentButton;

    private float horizontalInput;

    private bool canChangeButton;

    private bool gamePad;

    /// <summary>
    /// Starts true so the plain loading path loads as soon as unloading ends. DisplayScore clears
    /// it until DoneDisplaying or Restarting sets it again.
    /// </summary>
    private bool doneDisplayHighscore = true;

    private KeyCode enterButton;

    private float startTime;

    void Awake()
    {
        enterButton = KeyCode.JoystickButton0;
    }

	// Use this for initialization
	IEnumerator Start () 
	{
        GameInfo.Instance.CanClick = false;
        startTime = Time.time;

	    loadingScreen = GameInfo.Instance.WorldSelected;

        //now we have completed the level
        //we need to allow the user to see their highscores for 3 seconds, then we can continue onto the 
		//next level
		if (GameInfo.Instance.JustFinishedLevel && GameInfo.Instance.GameDifficulty != 3)
		{
            // Difficulty 3 never shows results, even after a finished level.
            DisplayScore();
		}
		else
        {

            LoadingScreen();
		}
		//reset, we just finished a level
		GameInfo.Instance.JustFinishedLevel = false;

        // The flag is cleared before SaveGame, so each request saves once.
        if (GameInfo.Instance.SaveProgression)
        {
            GameInfo.Instance.SaveProgression = false;
            GameInfo.Instance.SaveGame();
        }

        // The unload operation is polled every 0.05 s until isDone, and a further 0.2 s passes
        // before doneUnloading is set.
        var aSync = Resources.UnloadUnusedAssets();

        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            if (aSync.isDone)
                break;
        }

        yield return new WaitForSeconds(0.2f);

        doneUnloading = true;
        // While results are still showing, loading is left to DoneDisplaying or Restarting, which
        // check doneUnloading themselves.
        if (doneDisplayHighscore)
        {
            LoadTheLevel();
        }
	}

    void LoadTheLevel()
    {
        StopAllCoroutines();

        Application.LoadLevel(GameInfo.Instance.LevelToLoad);
    }

    void LoadingScreen()
    {
        if (loadingScreen < 0)
            loadingScreen = 0;

        loadingGraphics.Play(loadingScreen);
    }



    void DisplayScore()
    {

        
        //first thing we are going to do is output our current (temp) highscore and highscoretime
        if (GameInfo.Instance.NewHighscore)
        {
            yourStats.newHighscore.SetActive(true);
        }
        else
        {
            yourStats.lastTime.SetActive(true);
            yourStats.lastTimeValue.text = TimeToString(GameInfo.Instance.LastLevelTime,0);
        }

        // The flag is consumed here, so a later visit shows the last time instead of the new best
        // banner.
        GameInfo.Instance.NewHighscore = false;

        doneDisplayHighscore = false;

        // LevelSelected is one-based here; the name, map file and par times all use LevelSelected
        // - 1.
        var levelName = GameInfo.Instance.LevelRealName(GameInfo.Instance.WorldSelected,GameInfo.Instance.LevelSelected-1);

        // Longer names get a smaller font: 30 or more characters use 30, 20 to 29 use 35, and
        // shorter names use 40.
        if (levelName.Length >= 30)
        {
            yourStats.levelName.fontSize = 30;
        }
        else if (levelName.Length >= 20)
        {
            yourStats.levelName.fontSize = 35;
        }
        else
        {
            yourStats.levelName.fontSize = 40;
        }

        yourStats.levelName.text = levelName;

        // the local file name for the level
        var map = GameInfo.Instance.GetLevelNameByIndex(GameInfo.Instance.LevelSelected - 1);

        //Get par times

        parTimes = GameInfo.Instance.achievementChecker.GetParTimesbyLevel(GameInfo.Instance.WorldSelected, GameInfo.Instance.LevelSelected - 1);

        // For example, a silver par of 90000 shows as 1:30.
        yourStats.parTimeSilver.text = TimeToString(parTimes[1],1);
        yourStats.parTimeGold.text = TimeToString(parTimes[0],1);
        //getting your highscore from the game info
        int yourTime = GameInfo.Instance.offlineHighScores.GetHighScoreForMap(map);
        yourStats.bestTime.text = TimeToString(yourTime, 0);
        // Passing true also switches the silver and gold progress markers to match the best time.
        yourStats.currentTrophy.Play(TrophyForTime(yourTime, true));

        yourStats.levelStatsParent.SetActive(true);

        // Clicking is enabled only once the panel is filled. With a gamepad, the current button is
        // highlighted through ButtonEnter; otherwise the cursor is shown.
        GameInfo.Instance.CanClick = true;

        if (GameInfo.Instance.GamePad)
        {
            gamePad = true;
            theButtons[currentButton].SendMessage("ButtonEnter");
        }
        else
        {
            cursorObject.SetActive(true);
        }

	}

    void Update()
    {
        if (gamePad)
        {
            horizontalInput = Input.GetAxis("MovementHorizontal");
            // Stick changes are edge-triggered: after one change, the stick must return inside
            // ±0.6 before another can happen, so holding it moves the highlight only once.
            if (horizontalInput < -0.6f || horizontalInput > 0.6f)
            {
                if (canChangeButton)
                {
                    canChangeButton = false;
                    ChangeButton();
                }
            }
            else
            {
                canChangeButton = true;
            }
            // Presses on release of joystick button 0, and only while clicking is allowed; the
            // button reacts through its ButtonPressed.
            if ((Input.GetKeyUp(enterButton)) && GameInfo.Instance.CanClick)
            {
                theButtons[currentButton].SendMessage("ButtonPressed");
            }
        }
    }

    void ChangeButton()
    {
        theButtons[currentButton].SendMessage("ButtonExit");
        int dir;
        // Right lowers the index and left raises it, and either way it wraps between 0 and 1, so
        // only the first two buttons are reachable. From 0, pushing right gives -1, which wraps to
        // 1.
        if (horizontalInput > 0.6f)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }
        currentButton += dir;

        if (currentButton < 0)
        {
            currentButton = 1;
        }
        else if (currentButton >= 2)
            currentButton = 0;

        theButtons[currentButton].SendMessage("ButtonEnter");
    }

    /// <summary>
    /// Leaves the results panel: it disables clicking, shows the loading graphic, and loads the
    /// level now or when unloading finishes.
    /// </summary>
    public void DoneDisplaying()
    {
        GameInfo.Instance.CanClick = false;
        doneDisplayHighscore = true;
        //we need to load the score that is next
        LoadingScreen();
        if (doneUnloading)
        {
            LoadTheLevel();
        }

    }

    /// <summary>
    /// Sets the target to LastLevel and, after 0.1 s, marks the results done, so the same flag
    /// check as DoneDisplaying decides when to load.
    /// </summary>
    public void RestartLevel()
    {
        GameInfo.Instance.CanClick = false;
        //bring up loading screen
        LoadingScreen();
        GameInfo.Instance.LevelToLoad = GameInfo.Instance.LastLevel;
        StartCoroutine("Restarting");
    }

    IEnumerator Restarting()
    {

        yield return new WaitForSeconds(0.1f);

        doneDisplayHighscore = true;
        if (doneUnloading)
        {
            LoadTheLevel();
        }
    }

    //format the time
	public static string TimeToString(int theTime, int displayType){
		// theTime is in thousandths of a second, and seconds are rounded up to a tenth before the
		// minutes are subtracted. For example, 75340 gives minutes 1 and secs 75.4 - 60 = 15.4.
		int minutes = Mathf.FloorToInt(theTime * 0.001f / 60f);
		float secs = Mathf.CeilToInt(theTime * 0.01f) * 0.1f - minutes * 60;

        // With 75340, type 0 gives 1m 15.4s, type 1 gives 1:15 with whole seconds, and any other
        // type gives 1:15.4.
        if (displayType == 0)
            return minutes.ToString("0") + "m " + secs.ToString("0.0") + "s";
        else if (displayType == 1)
            return minutes.ToString() + ":" + secs.ToString("00");
        else
            return minutes.ToString("0") + ":" + secs.ToString("00.0");
	}

    /// <summary>
    /// Returns Trophy_3 at or under parTimes[0], Trophy_2 at or under parTimes[1] and Trophy_1
    /// otherwise, so equal times count as reaching the par. With yourTime set, the markers follow:
    /// Trophy_3 lights both, Trophy_2 only silver, and Trophy_1 neither. With pars 60000 and 90000,
    /// a time of 75000 gives Trophy_2.
    /// </summary>
    private string TrophyForTime(int theTime, bool yourTime = false)
    {
        string anim;

        //sets progress

        if (theTime <= parTimes[0])
        {
            anim = "Trophy_3";
            if (yourTime)
            {
                yourStats.progressSilver.SetActive(true);
                yourStats.progressGold.SetActive(true);
            }
        }
        else if (theTime <= parTimes[1])
        {
            anim = "Trophy_2";
            if (yourTime)
            {
                yourStats.progressSilver.SetActive(true);
                yourStats.progressGold.SetActive(false);
            }
        }
        else
        {
            anim = "Trophy_1";
            if (yourTime)
            {
                yourStats.progressSilver.SetActive(false);
                yourStats.progressGold.SetActive(false);
            }
        }

        return anim;

    }

}
