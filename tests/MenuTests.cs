/*
 * Drives the level-2 menu in the engine test harness the way a player would, with pixel clicks,
 * hovers, stick moves, key presses and typed cheat codes, then checks the outcome in GameInfo, the
 * loaded level and the menu's objects. Each test seeds GameInfo progress flags first, because the
 * menu reads them while it loads. The small helpers turn a screen pixel into a hover or press
 * followed by the frames the menu needs to react. Several positions mean different buttons
 * depending on which panel is showing: 910,180 is the settings' Apply button on the start menu and
 * a level button on the selection screen.
 */
using System.Linq;
using ManagedSteam;
using UnityEngine;
using Xunit;

// The menu (level 2) as play/ builds it, pressed through the mouse (camera raycast, RaycastButton,
// MouseOverM1) and the gamepad (GamePadSelection), at the pixel positions play/ documents.
public class MenuTests : EngineTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with a reset Steam state and
	/// a 1280x720 windowed screen, which is the size the pixel positions assume.
	/// </summary>
	public MenuTests() { Steam.StandInReset(); Screen.SetResolution(1280, 720, false); }

	/// <summary>
	/// The one frame lets the hover raycast see the new position before anything is pressed.
	/// </summary>
	static void Mouse(float x, float y) { Input.SetMousePosition(new Vector3(x, y, 0f)); Engine.RunFrames(1); }
	/// <summary>
	/// Two frames after the press give the raycast button time to handle it before the caller
	/// checks the result.
	/// </summary>
	internal static void Click(float x, float y) { Mouse(x, y); Input.PressKey(KeyCode.Mouse0); Engine.RunFrames(2); }
	/// <summary>
	/// Alpha2 arms the code entry, and the word is typed after it, so a test does not type the 2
	/// itself.
	/// </summary>
	static void TypeCode(string code) { Input.PressKey(KeyCode.Alpha2); Engine.RunFrames(2); Input.Type(code); Engine.RunFrames(1); }
	/// <summary>
	/// Looked up again on every use, because applying settings or loading level 2 replaces the menu
	/// object.
	/// </summary>
	static WhatMenu Menu { get { return GameObject.Find("Menu").GetComponent<WhatMenu>(); } }
	static GameObject Start { get { return Menu.startMenu; } }
	static GameObject Selection { get { return Menu.selectionMenu; } }
	static GameObject Child(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }
	static string Text(GameObject parent, string path) { return Child(parent, path).GetComponent<TextMesh>().text; }

	// The menu as the loading scene leaves it: level 2 loaded, the start lockout over.
	static void OpenMenu()
	{
		Engine.LoadLevelNow(2);
		// One second is enough to get past the start lockout, so the clicks that follow are not
		// ignored.
		Engine.RunSeconds(1f);
	}

	// ---- J3 start menu ----

	[Fact]
	public void PlayTurnsTheDomainCircleToTheWorldAndOpensItsLevels()
	{
		GameInfo.Instance.CutsceneProgress[0] = 1;
		GameInfo.Instance.RotateToWorld = 1;
		OpenMenu();
		Click(640, 540);
		Engine.RunSeconds(2.5f);
		Assert.Equal(1, GameInfo.Instance.WorldSelected);
		Assert.False(Start.activeSelf);
		Assert.True(Child(Selection, "World1").activeInHierarchy);
		Assert.False(Child(Selection, "World0").activeSelf);
		// Adding 1 before wrapping keeps the check away from the 0/360 seam: a z of 359.95 becomes
		// 0.95 and a z of 0.05 becomes 1.05. Both pass, so the circle ends within 0.1 degree of
		// zero.
		Assert.InRange(Mathf.Repeat(GameObject.Find("DomainCircle").transform.eulerAngles.z + 1f, 360f), 0.9f, 1.1f);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void PlayOnAFirstRunLoadsTheIntroCutscene()
	{
		// With no cutscene flag set, Play loads the intro instead of turning to a world.
		OpenMenu();
		Click(640, 540);
		Engine.RunSeconds(1f);
		Assert.Equal("Cutscene_Intro", Application.loadedLevelName);
	}

	// MakeButtonsFade fades the buttons' sprites, MakeTextFade the texts (the extras label, since
	// the hardcore button is hidden), then they hide; going back shows the buttons again.
	[Fact]
	public void SettingsFadesTheStartButtonsOutAndCancelBringsThemBack()
	{
		OpenMenu();
		GameObject play = Child(Start, "Play");
		Assert.False(Child(Start, "Hardcore").activeSelf);
		Click(640, 450);
		Engine.RunSeconds(0.4f);
		// At 0.4 s the button sprite and the extras label are fully faded, but Play's own text is
		// still almost opaque.
		Assert.True(play.GetComponent<tk2dSprite>().color.a <= 0f);
		Assert.True(Child(Start, "Extras/ExtrasText").GetComponent<TextMesh>().color.a <= 0f);
		Assert.True(Child(Start, "Play/PlayText").GetComponent<TextMesh>().color.a > 0.9f);
		// By 0.8 s the faded buttons are hidden and the panel is showing.
		Engine.RunSeconds(0.4f);
		Assert.False(play.activeSelf);
		Assert.True(Child(Start, "SettingsPanel").activeSelf);

		Click(1000, 180);
		Engine.RunSeconds(0.6f);
		Assert.False(Child(Start, "SettingsPanel").activeSelf);
		Assert.True(play.activeSelf);
		Assert.True(play.GetComponent<tk2dSprite>().color.a > 0f);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void GamepadStickMovesTheHighlightAndButtonZeroPressesIt()
	{
		OpenMenu();
		// The axis goes back to 0 between pushes, so the menu gets two separate downward pushes
		// rather than one held stick. Pressing button 0 afterwards opens settings and also
		// switches GamePad on.
		for (int i = 0; i < 2; i++)
		{
			Input.SetAxis("MovementVertical", -1f); Engine.RunFrames(1);
			Input.SetAxis("MovementVertical", 0f); Engine.RunFrames(1);
		}
		Input.PressKey(KeyCode.JoystickButton0);
		Engine.RunFrames(2);
		Assert.True(GameInfo.Instance.GamePad);
		Assert.True(Child(Start, "SettingsPanel").activeSelf);
	}

	[Fact]
	public void ExitEndsTheGame()
	{
		OpenMenu();
		Click(640, 180);
		// Checked right after Click's two frames with no extra wait, so quitting takes effect at
		// once.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void HardcoreButtonOnceDawnIsDoneStartsTheOneLifeRun()
	{
		// Dawn flag 4 is what shows the Hardcore button at 640,270, which is hidden by default.
		GameInfo.Instance.DomainDawn[4] = 1;
		OpenMenu();
		Click(640, 270);
		Engine.RunSeconds(1f);
		Assert.NotNull(GameObject.Find("GameInfo").GetComponent<HardcoreMode>());
		Assert.Equal(3, GameInfo.Instance.GameDifficulty);
		Assert.Equal(3, Application.loadedLevel);
		// Scene 3 is the loading scene, and 7 is the same LevelToLoad that world 1, level 1 gets.
		Assert.Equal(7, GameInfo.Instance.LevelToLoad);
	}

	// ---- J18 extras ----

	// Seen cutscenes get a button (flag 1 never does); the intro's button plays scene 27, which
	// ends on Esc through the loading scene back to the menu.
	[Fact]
	public void ExtrasPlaysTheIntroFromItsButtonAndComesBackToTheMenu()
	{
		GameInfo info = GameInfo.Instance;
		info.CutsceneProgress[0] = info.CutsceneProgress[1] = info.CutsceneProgress[3] = 1;
		OpenMenu();
		Click(640, 360);
		Engine.RunSeconds(0.8f);
		// Cutscene0 to Cutscene11 are scanned. Flags 0, 1 and 3 are set, but only 0 and 3 show a
		// button.
		Assert.Equal(new[] { 0, 3 }, Enumerable.Range(0, 12).Where(i => Child(Start, "ExtrasPanel/Cutscene" + i).activeSelf));
		Click(145, 630);
		Engine.RunFrames(1);
		Assert.Equal("Cutscene_Intro", Application.loadedLevelName);
		Engine.RunSeconds(0.5f);
		// This first Esc, half a second in, leaves scene 27 loaded.
		Input.PressButton("Esc");
		Engine.RunFrames(2);
		Assert.Equal(27, Application.loadedLevel);
		Engine.RunSeconds(0.6f);
		// The second Esc starts the black fade. The scene stays loaded for at least 0.7 s, then
		// the loading scene 3 takes over, and the menu returns within 5 s.
		Input.PressButton("Esc");
		Engine.RunSeconds(0.7f);
		Assert.Equal(27, Application.loadedLevel);
		Assert.True(GameObject.Find("BlackFade").GetComponent<tk2dSprite>().color.a > 0.5f);
		Engine.RunSeconds(0.2f);
		Assert.Equal(3, Application.loadedLevel);
		Engine.RunSeconds(5f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(Debug.Errors);
	}

	// ---- J4 settings ----

	[Fact]
	public void ApplyStoresTheChoicesSavesThemAndReloadsTheMenuAtTheNewResolution()
	{
		OpenMenu();
		int loads = 0;
		// Subscribed after OpenMenu, so the one load counted is the reload that Apply causes.
		Engine.LevelLoaded += i => loads++;
		Click(640, 450);
		// 0.8 s covers the fade-out, after which the panel's buttons take clicks.
		Engine.RunSeconds(0.8f);
		Click(1000, 675);            // resolution +
		Click(1000, 630);            // vsync
		Click(1000, 585);            // gamepad
		Click(910, 495);             // music -
		Click(1000, 450);            // checkpoints off
		Click(1000, 315);            // language +
		// One press of music minus takes the volume from 100 to 90.
		Assert.Equal("90", Text(Start, "SettingsPanel/MusicVolumeText"));
		Click(910, 180);             // apply
		Assert.True(GameInfo.Instance.GamePad);    // until the menu it reloads sets it back
		Engine.RunFrames(4);
		Assert.Equal(1, GameInfo.Instance.VSync);
		Assert.Equal(90, GameInfo.Instance.VolumeSettingMusic);
		Assert.Equal(2, GameInfo.Instance.GameDifficulty);
		Assert.Equal(1, GameInfo.Instance.GameLanguage);
		// One step up from 1280x720 gives a width of 1920.
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1, loads);

		// These values are overwritten before LoadGame so that reading 90 and 2 back proves they
		// were saved, not just left in memory.
		GameInfo.Instance.VolumeSettingMusic = 100;
		GameInfo.Instance.GameDifficulty = 1;
		GameInfo.Instance.LoadGame();
		Assert.Equal(90, GameInfo.Instance.VolumeSettingMusic);
		Assert.Equal(2, GameInfo.Instance.GameDifficulty);
		// Puts the screen back to the size the constructor sets.
		Screen.SetResolution(1280, 720, false);
	}

	[Fact]
	public void CancelLeavesTheSettingsAsTheyWere()
	{
		OpenMenu();
		Click(640, 450);
		Engine.RunSeconds(0.8f);
		Click(910, 540);             // effects volume -
		Click(1000, 405);            // timer
		// After four language steps the label uses size 50. Checking that Cancel brings back 70
		// and SelnoviaFont shows that the panel's preview is undone.
		for (int i = 0; i < 4; i++) Click(1000, 315);    // language + to language 4, in its own font
		TextMesh language = Child(Start, "SettingsPanel/LanguageText").GetComponent<TextMesh>();
		Assert.Equal(50, language.fontSize);
		Click(1000, 180);            // cancel
		Engine.RunSeconds(0.8f);
		Assert.Equal(100, GameInfo.Instance.VolumeSettingFolies);
		Assert.Equal(-1, GameInfo.Instance.DisplayTimer);
		Assert.Equal(0, GameInfo.Instance.GameLanguage);
		// Cancel does not reload the menu.
		Assert.Equal(2, Application.loadedLevel);
		Click(640, 450);
		Engine.RunSeconds(0.1f);
		Assert.Equal("100", Text(Start, "SettingsPanel/FoliesVolumeText"));
		Assert.Equal(70, language.fontSize);
		Assert.Equal("SelnoviaFont", language.font.name);
	}

	// The controller settings screen under the start menu, its Apply button where the settings' is.
	[Fact]
	public void ControllerApplyWhileTwoActionsShareAButtonSavesNothingAlsoWhenPressedAgain()
	{
		OpenMenu();
		GameObject pad = new GameObject("PadSettings");
		pad.transform.parent = Start.transform;
		pad.SetActive(false);
		SettingsMenuConsoles screen = pad.AddComponent<SettingsMenuConsoles>();
		// Every public TextMesh field gets its own object, so the screen finds no empty text
		// fields once it is active.
		foreach (var field in typeof(SettingsMenuConsoles).GetFields())
			if (field.FieldType == typeof(TextMesh)) field.SetValue(screen, new GameObject(field.Name).AddComponent<TextMesh>());
		screen.languageText.font = Resources.Load<Font>("SelnoviaFont");
		screen.errorMessage = new GameObject("Error");
		GameObject apply = new GameObject("PadApply");
		// This offset puts the collider under pixel 910,180. Its tag makes the mouse raycast treat
		// it as a button, and ButtonMessage sends ApplySettings to the pad object.
		apply.transform.position = Start.transform.position + new Vector3(21f, -14f, 0f);
		apply.tag = "Button";
		apply.AddComponent<BoxCollider>().size = new Vector3(5f, 3f, 1f);
		apply.AddComponent<ButtonMessage>().receiverObject = pad;
		apply.GetComponent<ButtonMessage>().buttonMessage = "ApplySettings";
		pad.SetActive(true);
		// The mapping is copied before the clicks so it can be compared afterwards, since the
		// array could be changed in place.
		string[] mapping = (string[])GameInfo.Instance.GamePadInput.Clone();
		Click(910, 180);
		Assert.True(screen.errorMessage.activeSelf);
		Click(910, 180);
		// The second Apply, made while the error is still showing, also leaves the mapping
		// untouched and the screen open.
		Assert.Equal(mapping, GameInfo.Instance.GamePadInput);
		Assert.True(pad.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	// ---- J5 level selection ----

	[Fact]
	public void LevelPressLoadsTheLoadingSceneWithTheLevelsScene()
	{
		GameInfo.Instance.WorldSelected = 2;
		OpenMenu();
		// Pixel 730,360 is the third level button, and 550,360 is the second.
		Click(730, 360);
		Assert.Equal(3, GameInfo.Instance.LevelSelected);
		// The asserted values fit LevelToLoad = 7 + 5 × (world − 1) + (level − 1). World 2, level
		// 3 gives 14, and world 1, level 5 gives 11.
		Assert.Equal(7 + 5 + 2, GameInfo.Instance.LevelToLoad);
		Engine.RunSeconds(1f);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TutorialLevelsAreScenesFourToSix()
	{
		GameInfo.Instance.WorldSelected = 0;
		OpenMenu();
		Click(550, 360);
		// In the tutorial world, level 2 maps to scene 5.
		Assert.Equal(5, GameInfo.Instance.LevelToLoad);
	}

	// A harmless mistake: the boss level stays shut until the world's four levels are done.
	[Fact]
	public void BossLevelOpensOnlyAfterTheWorldsFourLevels()
	{
		GameInfo.Instance.WorldSelected = 1;
		GameInfo.Instance.DomainDay[0] = GameInfo.Instance.DomainDay[1] = GameInfo.Instance.DomainDay[2] = 1;
		OpenMenu();
		GameObject boss = Child(Selection, "World1/Level5");
		Assert.False(Child(boss, "Open").activeSelf);
		// The click is ignored: no scene is loaded, and LevelToLoad still holds 2.
		Click(910, 180);
		Engine.RunSeconds(1f);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, GameInfo.Instance.LevelToLoad);

		GameInfo.Instance.DomainDay[3] = 1;
		// Reloading the menu is what makes it read the new fourth flag. The boss object is looked
		// up again because the old one belonged to the replaced menu.
		Engine.LoadLevelNow(2);
		Engine.RunSeconds(1f);
		Assert.True(Child(Child(Selection, "World1/Level5"), "Open").activeSelf);
		Click(910, 180);
		Assert.Equal(11, GameInfo.Instance.LevelToLoad);
	}

	[Fact]
	public void WorldArrowsReachOnlyTheWorldsOpenedSoFar()
	{
		GameInfo.Instance.WorldSelected = 0;
		OpenMenu();
		// The right arrow does nothing until all three tutorial flags are set. Once they are, the
		// same click turns to world 1 and the left arrow turns back.
		Click(550, 180);
		Engine.RunSeconds(1.2f);
		Assert.Equal(0, GameInfo.Instance.WorldSelected);

		GameInfo.Instance.DomainTut[0] = GameInfo.Instance.DomainTut[1] = GameInfo.Instance.DomainTut[2] = 1;
		Click(550, 180);
		Engine.RunSeconds(1.2f);
		Assert.Equal(1, GameInfo.Instance.WorldSelected);
		Assert.True(Child(Selection, "World1").activeSelf);
		Assert.False(Child(Selection, "World0").activeSelf);
		Click(370, 180);
		Engine.RunSeconds(1.2f);
		Assert.Equal(0, GameInfo.Instance.WorldSelected);
		Assert.True(Child(Selection, "World0/Level1/Finished").activeSelf);
	}

	// Hovering shows the level's name, par times, the player's best time, deaths and trophy, and
	// the online board downloaded for the world; leaving hides them.
	[Fact]
	public void HoveringALevelShowsItsStatsAndLeavingHidesThem()
	{
		GameInfo.Instance.CutsceneProgress[0] = 1;
		GameInfo.Instance.RotateToWorld = 2;
		Steam.StandInAddUser(7, "Rival", false);
		Steam.StandInSetScore("dusk_3", 7, 50000);
		OpenMenu();
		// These scores are added after the menu has loaded but before Play is pressed. The hover
		// text still shows them, so it reads the scores at hover time.
		GameInfo.Instance.offlineHighScores.AddHighScore(180000, "dusk_3");
		GameInfo.Instance.offlineHighScores.AddDeathCount(4, "dusk_3");
		Click(640, 540);
		// Four seconds covers the turn to world 2 and the download of the dusk board.
		Engine.RunSeconds(4f);

		Mouse(730, 360);
		GameObject you = Child(Selection, "StatsYou");
		Assert.True(you.activeSelf);
		Assert.Equal("Rolling stones", Text(you, "LevelName"));
		// 180000 is shown as 3m 0.0s, which is 180 seconds. That is between the gold par of 2:30
		// and the silver par of 3:25, and the trophy shown is Trophy_2.
		Assert.Equal("3m 0.0s", Text(you, "BestTime"));
		Assert.Equal("2:30", Text(you, "ParTimeGold"));
		Assert.Equal("3:25", Text(you, "ParTimeSilver"));
		Assert.Equal("4", Text(you, "TotalDeaths"));
		Assert.Equal("Trophy_2", Child(you, "Trophy").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		GameObject online = Child(Selection, "StatsOnline");
		Assert.True(online.activeSelf);
		Assert.StartsWith("Rival\n", Text(online, "Names"));

		// 640,600 is not over any level, so both stats panels close.
		Mouse(640, 600);
		Assert.False(you.activeSelf);
		Assert.False(online.activeSelf);
	}

	// ---- J6 cheat codes ----

	[Fact]
	public void TwoThenOpenOverALevelFinishesItAndSaves()
	{
		GameInfo.Instance.WorldSelected = 1;
		OpenMenu();
		Mouse(550, 360);
		TypeCode("OPEN");
		Engine.RunSeconds(1.2f);
		Assert.Equal(1, GameInfo.Instance.DomainDay[1]);
		Assert.True(Child(Selection, "World1/Level2/Finished").activeSelf);
		// Clearing progress and then loading the save proves that the cheat wrote the save file.
		GameInfo.Instance.ResetProgression();
		GameInfo.Instance.LoadGame();
		Assert.Equal(1, GameInfo.Instance.DomainDay[1]);
	}

	// A harmless mistake: a wrong four-letter code, or the right one without hovering a level,
	// changes nothing.
	[Fact]
	public void AWrongCodeOrNoHoveredLevelChangesNothing()
	{
		GameInfo.Instance.WorldSelected = 1;
		OpenMenu();
		Mouse(550, 360);
		TypeCode("OPEX");
		// The N typed after the wrong code does not turn it into a match. Typing the right code
		// while hovering nothing also finishes no level.
		Input.Type("N");
		Engine.RunSeconds(1.2f);
		Mouse(640, 600);
		TypeCode("OPEN");
		Engine.RunSeconds(1.2f);
		Assert.Equal(0, GameInfo.Instance.DomainProgress(1));
	}

	[Fact]
	public void TheThirdTutorialLevelCheatedOpensItsCutscene()
	{
		GameInfo.Instance.WorldSelected = 0;
		GameInfo.Instance.DomainTut[0] = GameInfo.Instance.DomainTut[1] = 1;
		OpenMenu();
		Mouse(730, 360);
		// Lowercase is accepted. Cheating the third tutorial level, with the first two done, loads
		// scene 28 straight away.
		TypeCode("open");
		Engine.RunSeconds(1.2f);
		Assert.Equal(28, Application.loadedLevel);
	}

	[Fact]
	public void TwoThenOpenAllUnlocksEverything()
	{
		OpenMenu();
		TypeCode("OPENALL");
		Assert.Equal(5, GameInfo.Instance.DomainProgress(4));
		// All twelve cutscene flags end up set.
		Assert.Equal(12, GameInfo.Instance.CutsceneProgress.Sum());
	}

	[Fact]
	public void TwoThenGetScoreImportsThePlayersOnlineTimes()
	{
		GameInfo.Instance.CutsceneProgress[0] = 1;
		GameInfo.Instance.RotateToWorld = 1;
		Steam.StandInSetScore("day_2", 76561197960265729UL, 61000);
		OpenMenu();
		TypeCode("GETSCORE");
		// The import runs in the background while Play turns to world 1, and five seconds lets it
		// finish.
		Click(640, 540);
		Engine.RunSeconds(5f);
		Assert.Equal(1, GameInfo.Instance.DomainDay[1]);
		Assert.Equal(61000, GameInfo.Instance.offlineHighScores.GetHighScoreForMap("day_2"));
	}

	// The board around the user also holds "hardcore", whose score is the run's date, not a level time.
	[Fact]
	public void GetScoreAfterAHardcoreRunSavesTheLevelTimes()
	{
		GameInfo.Instance.CutsceneProgress[0] = 1;
		Steam.StandInSetScore("day_2", 76561197960265729UL, 61000);
		OpenMenu();
		// The upload's score is today's date as a yyyyMMdd number. The save is then deleted, so
		// only GETSCORE can write it back.
		GameInfo.Instance.highScoreInterface.UploadScore(int.Parse(System.DateTime.Now.ToString("yyyyMMdd")), "hardcore");
		Engine.RunSeconds(2f);
		string save = System.IO.Path.Combine(Application.persistentDataPath, "savegame.xml");
		System.IO.File.Delete(save);
		TypeCode("GETSCORE");
		Engine.RunSeconds(5f);
		Assert.Empty(Debug.Errors);
		AaruStatisticsOffline saved = new AaruStatisticsOffline();
		// A fresh statistics object has the imported day_2 time. The hardcore entry is not stored,
		// so its lookup gives int.MaxValue.
		Assert.Equal((61000, int.MaxValue), (saved.GetHighScoreForMap("day_2"), saved.GetHighScoreForMap("hardcore")));
		Assert.True(System.IO.File.Exists(save));
	}
}
