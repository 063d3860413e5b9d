using System.IO;
using UnityEngine;
using Xunit;

// Boot (Startup, GameInfo, Intro), save and load, offline scores, loading scene and results.
public class BootTests : EngineTest
{
	// Pixels of the buttons built in play/LevelsBoot.cs.
	static readonly Vector3 ArrowLeft = new Vector3(352f, 216f, 0f), ArrowRight = new Vector3(928f, 216f, 0f), Ok = new Vector3(640f, 108f, 0f);
	static readonly Vector3 Continue = new Vector3(928f, 144f, 0f), Restart = new Vector3(352f, 144f, 0f);

	static void Click(Vector3 pixel)
	{
		Input.SetMousePosition(pixel);
		Engine.RunFrames(1);
		Input.PressKey(KeyCode.Mouse0);
		Engine.RunFrames(2);
	}

	// A new start of the program on the same data folder.
	static void StartAgain()
	{
		Engine.Reset();
		Levels.Fill();
		Engine.LoadLevelNow(0);
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	[Fact]
	public void BootReachesLevelOneWithGameInfoKeptAcrossTheLoad()
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(1);
		Assert.Equal(1, Application.loadedLevel);
		// Nothing has asked for GameInfo since the load, so the one Startup made was kept.
		GameInfo[] kept = Object.FindObjectsOfType<GameInfo>();
		Assert.Single(kept);
		Assert.NotNull(kept[0].GetComponent<Steamworks>());
		Assert.Null(Find("Startup"));
		Assert.Equal(Steamworks.SteamInterface.User.GetSteamID().ToString(), kept[0].UserName);
		Engine.RunSeconds(1f);
		Assert.Same(kept[0], GameInfo.Instance);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void SavedSettingsProgressAndCutsceneFlagsComeBackOnTheNextStart()
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(2);
		GameInfo info = GameInfo.Instance;
		info.VolumeSettingMusic = 60;
		info.GameLanguage = 6;
		info.GameDifficulty = 3;
		info.ChargeToAim = 1;
		info.VSync = 1;
		info.OpenLevel("tut_1");
		info.SaveGame();
		QualitySettings.vSyncCount = 0;

		StartAgain();
		Engine.RunFrames(2);
		Assert.Equal(100, GameInfo.Instance.VolumeSettingMusic);
		Engine.RunSeconds(1f); // Intro loads the save after 0.5 s
		info = GameInfo.Instance;
		Assert.Equal(60, info.VolumeSettingMusic);
		Assert.Equal(6, info.GameLanguage);
		Assert.Equal(2, info.GameDifficulty); // hardcore is never restored
		Assert.Equal(1, info.ChargeToAim);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(new[] { 1, 0, 0 }, info.DomainTut);
		Assert.Equal(1, info.CutsceneProgress[0]);
		Assert.Equal(1, info.CutsceneProgress[1]);
		Assert.Equal(0, info.CutsceneProgress[2]);
	}

	[Fact]
	public void OfflineBestTimeAndDeathsSurviveARestartInTheEncryptedFile()
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(2);
		AaruStatisticsOffline scores = GameInfo.Instance.offlineHighScores;
		scores.AddHighScore(83400, "day_1");
		scores.SaveScores();
		scores.AddDeathCount(3, "day_1");
		scores.AddDeathCount(2, "day_1");
		string file = Path.Combine(Application.streamingAssetsPath, "offlscore.xml");
		Assert.DoesNotContain("day_1", File.ReadAllText(file));

		StartAgain();
		Engine.RunFrames(2);
		scores = GameInfo.Instance.offlineHighScores;
		Assert.Equal(83400, scores.GetHighScoreForMap("day_1"));
		Assert.Equal(5, scores.GetDeathCountForMap("day_1"));
		Assert.Equal(int.MaxValue, scores.GetHighScoreForMap("day_2"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void FirstStartShowsTheLanguagePickerThenLoadsTheMenuThroughTheLoadingScene()
	{
		Engine.LoadLevelNow(0);
		Engine.RunSeconds(9f);
		Assert.Null(Find("LanguageSelection"));
		Engine.RunSeconds(1f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("LanguageSelection"));
		Assert.NotNull(Find("Cursor"));
		Assert.True(GameInfo.Instance.CanClick);
		TextMesh langText = Find("LangText").GetComponent<TextMesh>();
		Assert.Equal("English", langText.text);

		Click(ArrowRight);
		Assert.Equal("Espa$ol", langText.text);
		Assert.Equal(1, GameInfo.Instance.GameLanguage);
		Click(Ok);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, GameInfo.Instance.LevelToLoad);
		Engine.RunSeconds(1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, GameInfo.Instance.GameLanguage);
	}

	[Fact]
	public void LanguagePickerWrapsAtBothEndsAndUsesTheSerifFontOnlyForRussian()
	{
		Engine.LoadLevelNow(0);
		Engine.RunSeconds(10f);
		TextMesh langText = Find("LangText").GetComponent<TextMesh>();
		Font normal = langText.font;

		Click(ArrowLeft);
		Assert.Equal("Deutsch", langText.text);
		Assert.Equal(6, GameInfo.Instance.GameLanguage);
		Click(ArrowLeft);
		Click(ArrowLeft);
		Assert.Equal(4, GameInfo.Instance.GameLanguage);
		Assert.NotSame(normal, langText.font);
		Assert.Equal(50, langText.fontSize);
		Click(ArrowRight);
		Assert.Same(normal, langText.font);
		Assert.Equal(70, langText.fontSize);
		Click(ArrowRight);
		Click(ArrowRight);
		Assert.Equal("English", langText.text);
	}

	[Fact]
	public void GamepadPicksTheLanguageWithTheStickAndButtonZero()
	{
		Engine.LoadLevelNow(0);
		Engine.RunSeconds(10f);
		void Stick(float x) { Input.SetAxis("MovementHorizontal", x); Engine.RunFrames(1); Input.SetAxis("MovementHorizontal", 0f); Engine.RunFrames(1); }
		Stick(1f);  // first move only highlights the left arrow
		Stick(-1f); // wraps to the right arrow
		Input.PressKey(KeyCode.JoystickButton0);
		Engine.RunFrames(2);
		Assert.Equal("Espa$ol", Find("LangText").GetComponent<TextMesh>().text);
		Stick(-1f); // the OK button
		Input.PressKey(KeyCode.JoystickButton0);
		Engine.RunFrames(2);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void SecondStartWithTheFirstCutsceneSavedSkipsThePicker()
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(2);
		GameInfo.Instance.CutsceneProgress[0] = 1;
		GameInfo.Instance.SaveGame();

		StartAgain();
		bool pickerShown = false;
		for (int i = 0; i < 600 && Application.loadedLevel != 3; i++)
		{
			Engine.RunFrames(1);
			pickerShown |= Find("LanguageSelection") != null;
		}
		Assert.False(pickerShown);
		Assert.Equal(3, Application.loadedLevel);
		Engine.RunSeconds(1f);
		Assert.Equal(2, Application.loadedLevel);
	}

	// As FinishLevel leaves GameInfo after the first day level, with the given best time on file.
	static void FinishedDayOne(int lastTime, int bestTime, bool newRecord)
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(2);
		GameInfo info = GameInfo.Instance;
		info.WorldSelected = 1;
		info.LevelSelected = 1;
		info.LastLevel = 7;
		info.LevelToLoad = 8;
		info.LastLevelTime = lastTime;
		info.NewHighscore = newRecord;
		info.JustFinishedLevel = true;
		info.offlineHighScores.AddHighScore(bestTime, "day_1");
		Engine.LoadLevelNow(3);
		Engine.RunSeconds(1f);
	}

	[Fact]
	public void ResultsShowTimesParsAndTrophyAndRestartLoadsTheLastLevel()
	{
		FinishedDayOne(83400, 83400, false);
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotNull(Find("YourStats"));
		Assert.Null(Find("NewHighscore"));
		Assert.Equal("1m 23.4s", Find("LastTimeValue").GetComponent<TextMesh>().text);
		Assert.Equal("Meridiem", Find("LevelName").GetComponent<TextMesh>().text);
		Assert.Equal(40, Find("LevelName").GetComponent<TextMesh>().fontSize);
		Assert.Equal("0:55", Find("ParTimeGold").GetComponent<TextMesh>().text);
		Assert.Equal("1:40", Find("ParTimeSilver").GetComponent<TextMesh>().text);
		Assert.Equal("1m 23.4s", Find("BestTime").GetComponent<TextMesh>().text);
		Assert.Equal("Trophy_2", Find("Trophy").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.NotNull(Find("ProgressSilver"));
		Assert.Null(Find("ProgressGold"));
		Assert.False(GameInfo.Instance.JustFinishedLevel);

		Click(Restart);
		Engine.RunSeconds(0.5f);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void NewRecordWithinGoldShowsGoldAndContinueLoadsTheNextLevel()
	{
		FinishedDayOne(55000, 55000, true);
		Assert.NotNull(Find("NewHighscore"));
		Assert.Null(Find("LastTime"));
		Assert.Equal("Trophy_3", Find("Trophy").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.NotNull(Find("ProgressGold"));
		Assert.False(GameInfo.Instance.NewHighscore);

		Click(Continue);
		Assert.Equal(8, Application.loadedLevel);
	}

	[Fact]
	public void WithoutAFinishedLevelTheWorldsAnimationPlaysAndTheLevelLoadsByItself()
	{
		Engine.LoadLevelNow(0);
		Engine.RunFrames(2);
		GameInfo.Instance.WorldSelected = 2;
		GameInfo.Instance.LevelToLoad = 12;
		GameInfo.Instance.SaveProgression = true;
		Engine.LoadLevelNow(3);
		Engine.RunFrames(1);
		Assert.Equal("2", Find("LoadingGraphics").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Null(Find("YourStats"));
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savegame.xml")));
		Engine.RunSeconds(0.5f);
		Assert.Equal(12, Application.loadedLevel);
	}
}
