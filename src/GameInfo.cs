/*
 * Holds the game's session state as one persistent component: the selected world and level,
 * per-world completion flags, cutscene flags, settings and player names. The Instance property
 * creates the object on first use, and Awake keeps it across scene loads and attaches the save,
 * stats and platform components it relies on. Progress enters through FinishedLevel or OpenLevel
 * into the domain arrays, which DomainProgress sums for menus and cutscene triggers. Saved data
 * comes back through AssignSerializedInfo, which also applies volume and vSync. World numbers 0 to
 * 4 select Tut, Day, Dusk, Night and Dawn throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameInfo : MonoBehaviour 
{
	/// <summary>
	/// Backing field for Instance; it is set by the getter and cleared in OnApplicationQuit.
	/// </summary>
	private static GameInfo instance = null;
	private string selectedUser;
	private int checkPointNumber;
	
	private int currentAudioController;
	
	private bool gamePad;
	private bool canClick;
	
	private int gameLanguage;

	private bool justDied;
	private int deathCount;
	private float levelStartTime;
	private float levelTime;

	private bool onlineScores;

	private bool saveProgression;
	private bool saveStats;
	private int rotateToWorld;
	
	private bool newHighscore;
	private bool justFinishedLevel;
	
	private int lastLevelTime;
	private int lastLevel;
	
	public AaruHighScoresInterface highScoreInterface;
	public AaruAchievement achievementChecker;
	
	private ScreenClipCursor screenClipC;

	private string userName = "NA";
	
	private float volumeSetting = 1.0f;
	//actual number to be saved in file
	private int volumeSettingMusic = 100;
	private int volumeSettingFolies = 100;
	
	/// <summary>
	/// Starts at -1 until loaded. AssignSerializedInfo turns vSync on only for the value 1, so -1
	/// and 0 both leave it off.
	/// </summary>
	private int vSync = -1;
	
	/// <summary>
	/// World index 0 to 4. The initial -1 means no world is chosen yet; GetCurrentWorldString
	/// treats it as Day and PlayMusic ignores it.
	/// </summary>
	private int worldSelected = -1;
	/// <summary>
	/// One-based level number within the world; the progression arrays are indexed with
	/// LevelSelected - 1.
	/// </summary>
	private int levelSelected = 1;
	private int levelToLoad = 2;
	
	/// <summary>
	/// The value 3 blocks progression saving in FinishedLevel, and AssignSerializedInfo stores it
	/// back as 2.
	/// </summary>
	private int gameDifficulty = 1;
	
	/// <summary>
	/// Indexed by gameLanguage in GameLanguageEnglishString, so valid languages are 0 to 6.
	/// </summary>
	private string[] languagesEnglish = new string[]
	{
		"English",
		"Spanish",
		"French",	
		"Portuguese",	
		"Russian",
		"Danish",
		"German"
	};
	
	// MUSIC PER WORLD
	private string[] musicTut = new string[]
	{"musicTut"};
	
	private string[] musicDay = new string[]
	{"musicDay"};
	
	private string[] musicDusk = new string[]
	{"musicDusk"};
	
	private string[] musicNight = new string[]
	{"musicNight"};

	private string[] musicDawn = new string[]
	{"musicDawn"};
	
	public AaruStatisticsOffline offlineHighScores;
	public SaveLoadPC SaveLoadGameScript;
	
	private string offlineName = "NA";
	
	//LEVEL NAMES
	private string[] tutNames = new string[]
	{
		"The initial clumsy steps",
		"Charge and try",
		"Relocator",
	};
	
	/// <summary>
	/// Display names indexed by zero-based level in LevelRealName; each world's array is the same
	/// length as its domain array.
	/// </summary>
	private string[] dayNames = new string[]
	{
		"Meridiem",
		"The Cave and the Light",
		"If going through Day, keep on going!",
		"Lead role in a cage",
		"Confronting the peerless oomph!",
	};
	
	private string[] duskNames = new string[]
	{
		"Oobleck, slime, goo and everything sacky!",
		"Spinning without slipping",
		"Rolling stones",
		"Mad mucksphere, Run!",
		"Bleeding nimbly toward dusk",
	};
	
	private string[] nightNames = new string[]
	{
		"Things that go bump in the night",
		"The Mighty Wheel of Fortune",
		"Falling fellows",
		"Nighttime sadness",
		"Aaru's Awakening",
	};
	
	private string[] dawnNames = new string[]
	{
		"Where the heart beat",
		"Blackholes and revelations",
		"Champions are made",
		"Hopeless",
		"Shine on you Crazy Diamond",
	};

	/// <summary>
	/// Level keys returned by LevelIDsByDomain. They follow the same world_number form that
	/// GetLevelNameByIndex builds and OpenLevel parses.
	/// </summary>
	private string[] tutIDs = new string[] 
	{
		"tut_1",
		"tut_2",
		"tut_3"
	};
	
	private string[] dayIDs = new string[] 
	{
		"day_1",
		"day_2",
		"day_3",
		"day_4",
		"day_5"
	};
	
	private string[] duskIDs = new string[] 
	{
		"dusk_1",
		"dusk_2",
		"dusk_3",
		"dusk_4",
		"dusk_5"
	};
	
	private string[] nightIDs = new string[] 
	{
		"night_1",
		"night_2",
		"night_3",
		"night_4",
		"night_5"
	};
	
	private string[] dawnIDs = new string[] 
	{
		"dawn_1",
		"dawn_2",
		"dawn_3",
		"dawn_4",
		"dawn_5"
	};
	
	private static Dictionary<string, int> orderedWorldsDictionary;
	
	//Show Pause info after a fail
	private int chargeToAim = -1;
	private int displayTimer = -1;
	private int screenShake = 1;
	
	
	//Progression
	private int[] domainTut = new int[3];
	/// <summary>
	/// Completion flags with one slot per level: 0 means not finished and 1 means finished.
	/// DomainProgress adds them up to count finished levels.
	/// </summary>
	private int[] domainDay = new int[5];
	private int[] domainDusk = new int[5];
	private int[] domainNight = new int[5];
	private int[] domainDawn = new int[5];
	/// <summary>
	/// Twelve cutscene flags; OpenLevel sets them when a world's finished count reaches set values.
	/// </summary>
	private int[] cutsceneProgress = new int[12];
	private int[] dayBossNailGuns = new int[4];
	private int[] dayBossSunPigs = new int[4];
	
	private string[] gamePadInput = new string[] 
	{
		"Jump",
		"Charge",
		"Shoot",
		"Teleport"
	};
	
	private GameInfo()
	{
	}
	
	public static GameInfo Instance
	{
        get 
		{
            // On first access this creates a GameObject named GameInfo with this component.
            // AddComponent runs Awake at once, and Awake marks the object to survive scene loads.
            if (instance == null) 
			{
                instance = new GameObject ("GameInfo").AddComponent<GameInfo> ();
            }
            return instance;
        }
    }	
	
	void Awake () 
	{
		// Without this the state would be destroyed on the next scene load, and the getter would
		// then build a fresh, empty instance.
		DontDestroyOnLoad (gameObject);
		FillParTime();
		screenClipC = new ScreenClipCursor();
		gameObject.AddComponent<Steamworks>();
		// The save component sits on the same object, so it persists with it; SaveGame and
		// LoadGame forward to it.
		SaveLoadGameScript = gameObject.AddComponent<SaveLoadPC>();
		offlineHighScores = new AaruStatisticsOffline();
		gamePad = false;
	}
	
	void Start ()
	{
		achievementChecker = new AaruAchievement();
		// These are created in Start rather than Awake, so code that reads highScoreInterface or
		// achievementChecker before the first Start finds them unset.
		highScoreInterface = gameObject.AddComponent<AaruHighScoresSteam>();
		
		//To remove the Name from steam
		if (Steamworks.SteamInterface != null && Steamworks.SteamInterface.IsSteamRunning())
		{
			// Replaces the default NA with the Steam user ID as text, but only while the client is
			// running.
			userName = Steamworks.SteamInterface.User.GetSteamID().ToString();
		}
	}
	
	//Fix for the cursor clip when resizing window or alt tabbing (does not trigger on game click)
	public void OnApplicationPause(bool pauseStatus)
	{
		// Runs on resume only, not on pause. The half-second wait lets the window settle before
		// the clip rectangle is recomputed.
		if(!pauseStatus)
		{
			StartCoroutine(DoScreenClipCursor(0.5f));
		}
	}

    public void OnApplicationFocus(bool focusStatus)
	{
		if(focusStatus)
		{
			// Does the same delayed recompute when focus returns; losing focus does nothing.
			StartCoroutine(DoScreenClipCursor(0.5f));
		}
    }
	
	/// <summary>
	/// Sccx, Sccy, Sccw and Scch expose the offset and size last computed by screenClipC.
	/// </summary>
	public int Sccx()
	{
		return screenClipC.xOffset;
	}
	
	public int Sccy()
	{	
		return screenClipC.yOffset;
	}
	
	public int Sccw()
	{	
		return screenClipC.screenWidth;
	}
	
	public int Scch()
	{	
		return screenClipC.screenHeight;
	}
	
	public IEnumerator DoScreenClipCursor(float waitTime)
	{
        yield return new WaitForSeconds(waitTime);
		screenClipC.UpdateClipCursor();
    }
	
	public void RefreshScreenClipCursor()
	{
		screenClipC.UpdateClipCursor();
	}
	
	public string GetCurrentWorldString()
	{
		// Unknown values, including the initial -1, fall back to Day.
		switch(worldSelected)
		{
			case 0:
				return "Tut";
			
			case 1:
				return "Day";
			
			case 2:
				return "Dusk";
			
			case 3:
				return "Night";
			
			case 4:
				return "Dawn";
			
			default:
				return "Day";
		}
	}
	
	public string GetLevelName()
	{
		// Example: world 2 with LevelSelected 3 gives dusk_3.
		return GetCurrentWorldString().ToLower() + "_" + levelSelected;
	}
	
	public string GetLevelNameByIndex(int index)
	{
		// Takes a zero-based index, so index 0 in world 1 gives day_1.
		return GetCurrentWorldString().ToLower() + "_" + (index+1);
	}
	
	public void FillParTime()
	{
		
	}
	
	public void OnApplicationQuit()
	{
		// Clears the static reference so that it no longer points at the component being torn
		// down.
		instance = null;
	}
	
	public void ResetProgression()
	{
		// Replaces the arrays with fresh zero-filled ones; the boss arrays and the settings are
		// left as they are.
		cutsceneProgress = new int[12];
		
		domainTut = new int[3];
		domainDay = new int[5];
		domainDusk = new int[5];
		domainNight = new int[5];
		domainDawn = new int[5];
	}
	
	public void FinishProgression()
	{
		// Marks every level and cutscene as done, using the same array lengths as
		// ResetProgression; the boss arrays are untouched here too.
		cutsceneProgress = new int[12]
			{1,1,1,1,1,1,1,1,1,1,1,1};
		domainTut = new int[3]
		{1,1,1};
		domainDay = new int[5]
		{1,1,1,1,1};
		domainDusk = new int[5]
		{1,1,1,1,1};
		domainNight = new int[5]
		{1,1,1,1,1};
		domainDawn = new int[5]
		{1,1,1,1,1};
	}
	
	public bool GamePad
	{
		get {return gamePad;}
		set {gamePad = value;}
	}
	
	public bool CanClick
	{
		get {return canClick;}
		set {canClick = value;}
	}
	
	
	public void SaveGame()
	{
		SaveLoadGameScript.SaveGame();
	}
	
	public void LoadGame()
	{
		// Volumes are stored as 0 to 100 and halved when applied, so 100 becomes 0.5 and 60
		// becomes 0.3. They are applied before the save component loads.
		AudioController.SetCategoryVolume("Folies", volumeSettingFolies*0.01f*0.5f);
		AudioController.SetCategoryVolume("Music", volumeSettingMusic*0.01f*0.5f);
		SaveLoadGameScript.LoadGame();
	}
	
	public int GameDifficulty
	{
		get {return gameDifficulty;}
		set {gameDifficulty = value;}
	}
	
	public float VolumeSetting
	{
		get {return volumeSetting;}
		set {volumeSetting = value;}
	}
	
	public int VolumeSettingMusic
	{
		get {return volumeSettingMusic;}
		set {volumeSettingMusic = value;}
	}
	
	public int VolumeSettingFolies
	{
		get {return volumeSettingFolies;}
		set {volumeSettingFolies = value;}
	}
	
	//Vsync
	public int VSync
	{
		get {return vSync;}
		set {vSync = value;}
	}
	
	//Aaru Variables
	public int CheckPointNumber
	{
		get {return checkPointNumber;}
		set {checkPointNumber = value;}
	}
	
	public int WorldSelected
	{
		get {return worldSelected;}
		set {worldSelected = value;}
	}
	
	public int LevelSelected
	{
		get {return levelSelected;}
		set {levelSelected = value;}
	}
	
	public int LevelToLoad
	{
		get {return levelToLoad;}
		set {levelToLoad = value;}
	}
	
	public int CurrentAudioController
	{
		get {return currentAudioController;}
		set {currentAudioController = value;}
	}
	
	public bool JustDied
	{
		get{return justDied;}
		set{justDied = value;}
	}
	
	public int DeathCount
	{
		get{return deathCount;}
		set{deathCount = value;}
	}

	public float LevelTime
	{
		get{return levelTime;}
		set{levelTime = value;}
	}
	
	public float LevelStartTime
	{
		get{return levelStartTime;}
		set{levelStartTime = value;}
	}
	
	//Progression per Character
	public void FinishedLevel ()
	{
		// Set first, so it is true even when the level was already finished.
		JustFinishedLevel = true;
		bool madeSave = false;
		// LevelSelected must be between 1 and the selected world's level count, because it indexes
		// the array after subtracting 1.
		switch(WorldSelected)
		{
			case 0:
				if (domainTut[LevelSelected-1] == 0)
				{
					domainTut[LevelSelected-1] = 1;
					madeSave = true;
				}
			break;
			
			case 1:
			if (domainDay[LevelSelected-1] == 0)
				{
					domainDay[LevelSelected-1] = 1;
					madeSave = true;
				}
				domainDay[LevelSelected-1] = 1;
			break;
			
			case 2:
				if (domainDusk[LevelSelected-1] == 0)
				{
					domainDusk[LevelSelected-1] = 1;
					madeSave = true;
				}
			break;
			
			case 3:
				if (domainNight[LevelSelected-1] == 0)
				{
					domainNight[LevelSelected-1] = 1;
					madeSave = true;
				}
			break;
			
			case 4:
				if (domainDawn[LevelSelected-1] == 0)
				{
					domainDawn[LevelSelected-1] = 1;
					madeSave = true;
				}
			break;
		}
		// SaveProgression ends up true only when this call newly finished a level and the
		// difficulty is not 3; an unknown world leaves madeSave false.
		if(Instance.GameDifficulty != 3)
		SaveProgression = madeSave;
		else
		SaveProgression = false;
	}

	public int GetWorldDomainProgression ()
	{
		// Returns the first world that still has unfinished levels, checked in order. Example: Tut
		// at 3 of 3 and Day at 2 of 5 give 1. Dawn is never checked, so 4 is returned once the
		// first four worlds are full.
		if(DomainProgress(0) < 3)
		return 0;
		else if(DomainProgress(1) < 5)
		return 1;
		else if(DomainProgress(2) < 5)
		return 2;
		else if(DomainProgress(3) < 5)
		return 3;
		else
		return 4;
	}
	
	public int DomainProgress (int theWorld = -1)
	{
		// -1 is the default and means the selected world.
		if(theWorld == -1)
			 theWorld = WorldSelected;
			 
		int theDomainProgression = 0;
		// A placeholder of zeros, so a world outside 0 to 4 yields 0.
		int[] selectedDomain = new int[5];
		switch(theWorld)
		{
			case 0:
				selectedDomain = domainTut;	
			break;
			
			case 1:
				selectedDomain = domainDay;	
			break;
			
			case 2:
				selectedDomain = domainDusk;	
			break;
			
			case 3:
				selectedDomain = domainNight;	
			break;
			
			case 4:
				selectedDomain = domainDawn;	
			break;
		}
		
		// Sums the flags. With 0/1 values this is the count of finished levels; for example,
		// {1,1,0,1,0} gives 3.
		for(int i = 0; i < selectedDomain.Length; i++)
		{
			theDomainProgression += selectedDomain[i];
		}
			
		return theDomainProgression;
	}
	
	/// <summary>
	/// These getters hand out the live arrays, so writes through them, as in OpenLevel, change
	/// progression directly.
	/// </summary>
	public int[] DomainTut
	{
		get{return domainTut;}
		set{domainTut = value;}
	}
	
	public int[] DomainDay
	{
		get{return domainDay;}
		set{domainDay = value;}
	}
	
	public int[] DomainDusk
	{
		get{return domainDusk;}
		set{domainDusk = value;}
	}
	
	public int[] DomainNight
	{
		get{return domainNight;}
		set{domainNight = value;}
	}
	
	public int[] DomainDawn
	{
		get{return domainDawn;}
		set{domainDawn = value;}
	}
	
	
	//Cutscenes
	public int[] CutsceneProgress
	{
		get{return cutsceneProgress;}
		set{cutsceneProgress = value;}
	}
	
	public int[] DayBossNailGun
	{
		get{return dayBossNailGuns;}
		set{dayBossNailGuns = value;}
	}
	
	public int[] DayBossSunPig
	{
		get{return dayBossSunPigs;}
		set{dayBossSunPigs = value;}
	}
	
	//USER
	public string SelectedUser
	{
		get {return selectedUser;}
		set {selectedUser = value;}
	}
	
	//LANGUAGE
	public int GameLanguage
	{
		get{return gameLanguage;}
		set{gameLanguage = value;}
	}
	
	public string GameLanguageEnglishString(int language)
	{
		// -1 selects the current gameLanguage.
		if(language == -1)
			language = gameLanguage;
		
		return languagesEnglish[language];
	}
	
	// CONTROLS
	
	public string[] GamePadInput
	{
		get {return gamePadInput;}
		set {gamePadInput = value;}
	}
	
	//Show Pause info after a fail
	public int ChargeToAim
	{
		get {return chargeToAim;}
		set {chargeToAim = value;}
	}
	
	public int DisplayTimer
	{
		get {return displayTimer;}
		set {displayTimer = value;}
	}
	
	public int ScreenShake
	{
		get {return screenShake;}
		set {screenShake = value;}
	}
	
	public string UserName
	{
		get {return userName;}
		set {userName = value;}
	}
	
	public bool SaveProgression
	{
		get { return saveProgression; }
		set { saveProgression = value; }
	}
	
	public bool SaveStats
	{
		get { return saveStats; }
		set { saveStats = value; }
	}
	
	public bool NewHighscore
	{
		get { return newHighscore; }
		set { newHighscore = value; }
	}
	
	public bool JustFinishedLevel
	{
		get { return justFinishedLevel; }
		set { justFinishedLevel = value; }
	}
	
	public int LastLevelTime
	{
		get { return lastLevelTime; }
		set { lastLevelTime = value; }
	}
	
	public int LastLevel
	{
		get { return lastLevel; }
		set { lastLevel = value; }
	}
    
	public int RotateToWorld
	{
		get { return rotateToWorld; }
		set { rotateToWorld = value; }
	}
	
	public string OfflineName
	{
		get { return offlineName; }
		set { offlineName = value; }
	}
	
	/// <summary>
	/// Here level is zero-based, unlike LevelSelected. An unknown domain gives NoName.
	/// </summary>
	public string LevelRealName(int domain, int level)
	{
		string levelName;
		switch (domain)
		{
			case 0:
				levelName = tutNames[level];
			break;
			
			case 1:
				levelName = dayNames[level];
			break;
			
			case 2:
				levelName = duskNames[level];
			break;
			
			case 3:
				levelName = nightNames[level];
			break;
			
			case 4:
				levelName = dawnNames[level];
			break;
			
			default:
				levelName = "NoName";
			break;
		}
		
		return levelName;
	}
	
	/// <summary>
	/// Returns the stored array itself, or null for an unknown domain.
	/// </summary>
	public string[] LevelIDsByDomain(int domain)
	{
		switch (domain)
		{
			case 0:
				return tutIDs;
			
			case 1:
				return dayIDs;
			
			case 2:
				return duskIDs;
			
			case 3:
				return nightIDs;
			
			case 4:
				return dawnIDs;
			
			default:
				return null;
		}
	}
	
	public bool OnlineScores()
	{
		// Asks the score interface on every call and caches the answer in onlineScores.
		onlineScores = highScoreInterface.OnlineStatus(true);
		return onlineScores;
	}
	
	//Music
	public void PlayMusic()
	{
		// Each world restarts its playlist only when its own track is not already playing, so
		// moving between levels of one world keeps the music going. Unknown worlds change nothing.
		switch (worldSelected)
		{
			case 0:
				if(!AudioController.IsPlaying("musicTut"))
				{
					AudioController.ClearPlaylist();
					AudioController.SetMusicPlaylist(musicTut);
					AudioController.PlayMusicPlaylist();
				}
			break;

			case 1:
				if(!AudioController.IsPlaying("musicDay"))
				{
					AudioController.ClearPlaylist();
					AudioController.SetMusicPlaylist(musicDay);
					AudioController.PlayMusicPlaylist();
				}
			break;
			
			case 2:
				if(!AudioController.IsPlaying("musicDusk"))
				{
					AudioController.ClearPlaylist();
					AudioController.SetMusicPlaylist(musicDusk);
					AudioController.PlayMusicPlaylist();
				}
			break;
			
			case 3:
				if(!AudioController.IsPlaying("musicNight"))
				{
					AudioController.ClearPlaylist();
					AudioController.SetMusicPlaylist(musicNight);
					AudioController.PlayMusicPlaylist();
				}
			break;
			
			case 4:
				if(!AudioController.IsPlaying("musicDawn"))
				{
					AudioController.ClearPlaylist();
					AudioController.SetMusicPlaylist(musicDawn);
					AudioController.PlayMusicPlaylist();
				}
			break;
		}
	}
	
	public void AssignSerializedInfo(GameInfoSerializable serializedGameInfo)
	{
		volumeSettingMusic = serializedGameInfo.volumeSettingMusicS;
		volumeSettingFolies = serializedGameInfo.volumeSettingFoliesS;
		
		gameDifficulty = serializedGameInfo.gameDifficultyS;
		// Difficulty 3 is never restored from a save; it loads as 2.
		if(gameDifficulty == 3)
		gameDifficulty = 2;
		
		gameLanguage = serializedGameInfo.gameLanguageS;
		displayTimer = serializedGameInfo.displayTimerS;
		screenShake = serializedGameInfo.screenShakeS;
		
		domainTut = serializedGameInfo.domainTutS;
		domainDay = serializedGameInfo.domainDayS;
		domainDusk = serializedGameInfo.domainDuskS;
		domainNight = serializedGameInfo.domainNightS;
		domainDawn = serializedGameInfo.domainDawnS;
		cutsceneProgress = serializedGameInfo.cutsceneProgressS;
		offlineName = serializedGameInfo.offlineNameS;
		
		chargeToAim = serializedGameInfo.chargeToAimS;
		
		gamePadInput = serializedGameInfo.gamePadInputS;
		
		vSync = serializedGameInfo.vSyncS;

		// Only 1 turns vSync on; any other stored value turns it off.
		if(vSync == 1)
		{
			QualitySettings.vSyncCount = 1;
		}
		else
		{
			QualitySettings.vSyncCount = 0;
		}

		//Sets the Sound Volume
		AudioController.SetCategoryVolume("Folies", volumeSettingFolies*0.01f*0.5f);
		// Uses the same scaling as LoadGame (0 to 100, times 0.01, then halved), applied after the
		// loaded values replace the fields.
		AudioController.SetCategoryVolume("Music", volumeSettingMusic*0.01f*0.5f);
	}
    
	void OnLevelWasLoaded(int level)
	{
		// Scene indices 4 to 26 enable clicking; other scenes leave CanClick as it was.
		if (Application.loadedLevel >= 4 && Application.loadedLevel <= 26)
		{
			CanClick = true;
		}
	}

	public void OpenLevel(string theLevelName)
	{
		// Expects world_number, e.g. dusk_4, which gives levelID 3 and sets DomainDusk[3]. A name
		// without an underscore, or with a non-numeric part after it, throws.
		string[] splittedLevelName = theLevelName.Split('_');
		int levelID = int.Parse(splittedLevelName[1]) - 1;
		// An unknown world prefix changes nothing.
		switch (splittedLevelName[0])
		{
			case "tut":
				DomainTut[levelID] = 1;
				// Cutscenes key off the finished count after marking. The first finished Tut level
				// sets cutscenes 0 and 1, and all three finished set cutscene 2.
				if(DomainProgress(0) == 1)
				{
					CutsceneProgress[0] = 1;
					CutsceneProgress[1] = 1;
				}
				else if(DomainProgress(0) == 3)
				{
					CutsceneProgress[2] = 1;
				}
			break;
			
			case "day":
				DomainDay[levelID] = 1;
				// In the five-level worlds, four finished sets the first flag of the pair and five
				// sets the second; Night at five sets two flags.
				if(DomainProgress(1) == 4)
				{
					CutsceneProgress[3] = 1;
				}
				else if(DomainProgress(1) == 5)
				{
					CutsceneProgress[4] = 1;
				}
			break;
			
			case "dusk":
				DomainDusk[levelID] = 1;
				if(DomainProgress(2) == 4)
				{
					CutsceneProgress[5] = 1;
				}
				else if(DomainProgress(2) == 5)
				{
					CutsceneProgress[6] = 1;
				}
			break;
			
			case "night":
				DomainNight[levelID] = 1;
				if(DomainProgress(3) == 4)
				{
					CutsceneProgress[7] = 1;
				}
				else if(DomainProgress(3) == 5)
				{
					CutsceneProgress[8] = 1;
					CutsceneProgress[9] = 1;
				}
			break;
			
			case "dawn":
				DomainDawn[levelID] = 1;
				if(DomainProgress(4) == 4)
				{
					CutsceneProgress[10] = 1;
				}
				else if(DomainProgress(4) == 5)
				{
					CutsceneProgress[11] = 1;
				}
			break;
		}
	}
}
