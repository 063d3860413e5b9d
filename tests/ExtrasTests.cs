/*
 * Drives the engine's simulated frames, clock and input to check cutscenes, credits, subtitles,
 * the outro, tutorial help boxes and events, and translated labels. After each timed step it
 * asserts on scene objects, GameInfo state and Debug.Errors. ExtrasTests builds each scene in one
 * of two ways: by loading a registered level number, or with Engine.Build and hand-made objects.
 * Text assets are registered through Resources.Register before the scripts that read them start.
 * The shared builders BuildSubtitles, TutorialRig and TutorialBox are combined by several tests,
 * the last two from inside Engine.Build or level callbacks. Tutorial3LevelTests starts the
 * playable level with StartLevel and adds the event objects on top of it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Extras, cutscenes, credits and outro (J18), tutorials (J19), translations (J20).
public class ExtrasTests : EngineTest
{
	// The loading scene's own work is J7's: here it is left empty, so a test sees where scripts send the player.
	public ExtrasTests() { Engine.AddLevel(3, "Loading", null); }

	// ---- J18: extras, cutscenes, credits, outro ----

	[Fact]
	public void CutsceneMarksItselfSeenSavesAndSendsAFirstViewingOnToItsSecondPart()
	{
		// Loading level 34 and running one frame is enough for the cutscene to set
		// CutsceneProgress slot 8 to 1.
		Engine.LoadLevelNow(34);
		Engine.RunFrames(1);
		Assert.Equal(1, GameInfo.Instance.CutsceneProgress[8]);
		// Clearing progression and reloading the save shows that the mark was written out, not
		// only held in memory.
		GameInfo.Instance.ResetProgression();
		GameInfo.Instance.LoadGame();
		Assert.Equal(1, GameInfo.Instance.CutsceneProgress[8]);

		// The narration runs ahead by 2 s and is pulled back to the animation's time.
		AudioSource narration = GameObject.Find("CutsceneAudio").audio;
		// After 2 s the narration plays. Pushing its time 2 s ahead makes it drift, and within 0.1
		// s it is pulled back near the animation's 2.1 s, hence the 1.9 to 2.3 window.
		Engine.RunSeconds(2f);
		Assert.True(narration.isPlaying);
		narration.time += 2f;
		Engine.RunSeconds(0.1f);
		Assert.InRange(narration.time, 1.9f, 2.3f);

		// The animation's end event ends the scene; a first viewing goes on to part two.
		Engine.RunSeconds(4.5f);
		// At about 6.6 s the scene is still 34. The next 0.3 s passes the end, so the loading
		// scene 3 is up with 35 queued as the next level.
		Assert.Equal(34, Application.loadedLevel);
		Engine.RunSeconds(0.3f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(35, GameInfo.Instance.LevelToLoad);

		// Seen before: back to the menu.
		Engine.LoadLevelNow(34);
		// Slot 8 is already 1, so the same end now queues LevelToLoad 2 instead of 35. Seven
		// seconds covers the clip and the exit.
		Engine.RunSeconds(7f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, GameInfo.Instance.LevelToLoad);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void CreditsShowPagesOnScheduleAndEscReturnsOnlyAfterTheMinimumTime()
	{
		// At 1.1 s into level 38 the playlist plays and only page 1 exists. An Esc this early is
		// ignored: 4 s later the scene is still 38 and page 2 is up.
		Engine.LoadLevelNow(38);
		Engine.RunSeconds(1.1f);
		Assert.True(AudioController.IsPlaylistPlaying());
		Assert.True(GameObject.Find("CreditsPage1") != null);
		Assert.Null(GameObject.Find("CreditsPage2"));
		Input.PressButton("Esc");
		Engine.RunSeconds(4f);
		Assert.Equal(38, Application.loadedLevel);
		Assert.True(GameObject.Find("CreditsPage2") != null);
		Assert.Null(GameObject.Find("CreditsPage3"));
		// A second Esc, past the minimum time, leaves within three frames for the loading scene
		// with 2 as the next level.
		Input.PressButton("Esc");
		Engine.RunFrames(3);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, GameInfo.Instance.LevelToLoad);
	}
	[Fact]
	public void BookCutsceneFadesInPagesAndSubtitlesFromItsTextsAndEscEndsItOnceTheNarrationRuns()
	{
		// Each "+n" to "-n" block is part n of the book's page text or subtitles. Both assets must
		// be registered before level 28 loads so the scene finds them.
		Resources.Register("CutsceneText/cutsceneText_2_Selnovia", new TextAsset("+1\nDawn breaks.\n-1\n+2\nNight falls.\n-2\n"));
		Resources.Register("CutsceneText/subtitles_2_english", new TextAsset("+1\nHello\n-1\n+2\nGoodbye\n-2\n"));
		Engine.LoadLevelNow(28);
		TextMesh[] page1 = GameObject.Find("Page1").GetComponentsInChildren<TextMesh>();
		TextMesh[] page2 = GameObject.Find("Page2").GetComponentsInChildren<TextMesh>();
		TextMesh subtitles = GameObject.Find("Subtitles").GetComponent<TextMesh>();
		// Page 1 has two TextMesh children and both get block 1's text. Every page starts with
		// alpha 0.
		Assert.Equal(new[] { "Dawn breaks.", "Dawn breaks." }, page1.Select(t => t.text));
		Assert.Equal("Night falls.", page2[0].text);
		Assert.Equal(0f, page1[0].color.a);

		// This Esc comes before the narration runs and is ignored: 2.3 s later the scene is still
		// 28.
		Input.PressButton("Esc");
		Engine.RunSeconds(0.5f);
		Engine.RunSeconds(1.8f);
		Assert.Equal(28, Application.loadedLevel);
		// By 2.3 s page 1 has faded in, page 2 has not, and the first subtitle shows while the
		// narration plays.
		Assert.True(page1[0].color.a > 0.95f);
		Assert.Equal(0f, page2[0].color.a);
		Assert.Equal("Hello", subtitles.text);
		Assert.True(GameObject.Find("CutsceneAudio").audio.isPlaying);
		// At about 5.2 s page 2 is past half visible and subtitle 2 has replaced subtitle 1.
		Engine.RunSeconds(2.9f);
		Assert.True(page2[0].color.a > 0.5f);
		Assert.Equal("Goodbye", subtitles.text);

		// With the narration running, Esc now ends the scene within 0.95 s: the loading scene
		// queues the menu, and CutsceneProgress slot 2 is marked seen.
		Input.PressButton("Esc");
		Engine.RunSeconds(0.95f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, GameInfo.Instance.LevelToLoad);
		Assert.Equal(1, GameInfo.Instance.CutsceneProgress[2]);
		Assert.Empty(Debug.Errors);
	}

	// The in-game narration of the first tutorial: lines between "+n" and "-n" of the language's file.
	static Subtitles BuildSubtitles(string lines)
	{
		// The asset name takes the current language's English name in lower case, so which file is
		// read follows GameLanguage at build time. The subtitle test sets language 4 before its
		// second call for that reason.
		Resources.Register("CutsceneText/subtitles_1_" + GameInfo.Instance.GameLanguageEnglishString(-1).ToLower(), new TextAsset(lines));
		Subtitles subtitles = null;
		Engine.Build(() =>
		{
			GameObject go = new GameObject("IngameCutsceneAudio");
			go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Narration");
			// The 10 s clip length keeps the narration playing past every check. With playOnAwake
			// off, it starts only when a script plays it.
			go.audio.clip.length = 10f;
			go.audio.playOnAwake = false;
			TextMesh text = new GameObject("SubtitleText").AddComponent<TextMesh>();
			text.fontSize = 70;
			text.characterSize = 0.1f;
			GameObject back = new GameObject("SubtitleBack");
			back.transform.parent = text.transform;
			// The backing sprite starts transparent and carries AlphaFade. The subtitle test then
			// sees it fade in and out.
			back.AddComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
			back.AddComponent<AlphaFade>();
			subtitles = go.AddComponent<Subtitles>();
			subtitles.textTop = text;
			subtitles.cutsceneNumber = 1;
			subtitles.subtitlesStartTime = new[] { 1f, 2f };
		});
		return subtitles;
	}

	[Fact]
	public void SubtitlesShowTheirLinesOnScheduleAndShrinkOnlyNonRussianLinesWiderThan34()
	{
		// A 120-character line is far wider than 34 characters, so it is shrunk from size 70 to
		// 56. The short second line keeps 70.
		string longLine = new string('a', 120);
		Subtitles subtitles = BuildSubtitles("+1\n" + longLine + "\n-1\n+2\nShort.\n-2\n");
		TextMesh text = subtitles.textTop;
		subtitles.SendMessage("StartSubtitles");
		Assert.True(subtitles.audio.isPlaying);
		Engine.RunSeconds(0.5f);
		// Half a second after StartSubtitles the backing sprite is more than half visible.
		Assert.True(text.GetComponentInChildren<tk2dSprite>().color.a > 0.5f);
		Engine.RunSeconds(0.7f);
		Assert.Equal(longLine, text.text);
		Assert.Equal(56, text.fontSize);
		Engine.RunSeconds(2f);
		Assert.Equal(longLine, text.text);
		// Between 3.2 s and 4.0 s the short line takes over. Its size returns to 70 and the
		// backing has faded below 0.1.
		Engine.RunSeconds(0.8f);
		Assert.Equal("Short.", text.text);
		Assert.Equal(70, text.fontSize);
		Assert.True(text.GetComponentInChildren<tk2dSprite>().color.a < 0.1f);

		// Both objects are destroyed and a frame runs before the rebuild, so the language 4 run
		// starts without the first subtitle objects.
		Object.Destroy(subtitles.gameObject);
		Object.Destroy(text.gameObject);
		Engine.RunFrames(1);
		// Under language 4 the text gets the FreeSerif font, and the same 120-character line ends
		// at size 60, not 56.
		GameInfo.Instance.GameLanguage = 4;
		subtitles = BuildSubtitles("+1\n" + longLine + "\n-1\n");
		// The text holds only one block here, so the start times are cut to one entry to match.
		subtitles.subtitlesStartTime = new[] { 1f };
		Assert.Equal("FreeSerif", subtitles.textTop.font.name);
		subtitles.SendMessage("StartSubtitles");
		Engine.RunSeconds(1.2f);
		Assert.Equal(longLine, subtitles.textTop.text);
		Assert.Equal(60, subtitles.textTop.fontSize);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void OutroKeepsItsBackgroundWithoutNetworkFollowsTheMouseAndEscQuits()
	{
		Outro outro = null;
		Texture2D background = new Texture2D(4, 4);
		Engine.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>().orthographic = true;
			cam.transform.position = new Vector3(0f, 0f, -10f);
			GameObject bg = new GameObject("Background");
			bg.AddComponent<MeshRenderer>().material.mainTexture = background;
			outro = new GameObject("Pointer").AddComponent<Outro>();
			outro.changableBG = bg.renderer;
		});
		// The mouse at the right screen edge, half height, maps through the orthographic camera to
		// world x = orthographicSize * aspect and y = 0. The pointer is put at z = -4.
		Input.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0f));
		Engine.RunFrames(2);
		// With no network, the background texture assigned at build time is left in place.
		Assert.Same(background, outro.changableBG.material.mainTexture);
		Assert.Equal(new Vector3(Camera.main.orthographicSize * Camera.main.aspect, 0f, -4f), outro.transform.position);
		Input.PressButton("Esc");
		Engine.RunFrames(1);
		// Esc on the outro requests quitting rather than loading a level.
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Debug.Errors);
	}
	// ---- J19: tutorials ----

	// The player with just the parts the tutorial scripts switch (held still), the main camera
	// with its fullscreen effects, and the level timer.
	static GameObject TutorialRig(Vector3 playerAt)
	{
		GameObject cameras = new GameObject("Cameras");
		GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.parent = cameras.transform;
		cam.AddComponent<Camera>().orthographic = true;
		cam.AddComponent<CameraFullscreenEffects>();
		GameObject player = new GameObject("Aaru") { tag = "Player" };
		player.transform.position = playerAt;
		player.AddComponent<CharacterMotor>().movement.gravity = 0f;
		player.AddComponent<Aaru>();
		player.AddComponent<AaruShoot>().enabled = false;
		player.AddComponent<AaruTeleport>().enabled = false;
		player.AddComponent<AaruChargeRotate>().enabled = false;
		GameObject graphics = new GameObject("Graphics");
		graphics.transform.parent = player.transform;
		graphics.AddComponent<AaruAnimationState>().enabled = false;
		GameObject timer = new GameObject("LevelTimer");
		new GameObject("Time").AddComponent<TextMesh>().transform.parent = timer.transform;
		new GameObject("TimeShadow").AddComponent<TextMesh>().transform.parent = timer.transform;
		timer.AddComponent<LevelTimer>();
		return player;
	}

	// A help-box trigger whose box holds a charge hint (TutorialBoxButton) and a shoot-button label (TutorialBoxInputText).
	static TutorialBoxes TutorialBox(Vector3 at, float size)
	{
		GameObject trigger = new GameObject("TutorialBoxTrigger");
		trigger.transform.position = at;
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Vector3.one * size;
		TutorialBoxes boxes = trigger.AddComponent<TutorialBoxes>();
		boxes.tutorialBox = new GameObject("TutorialBox");
		TextMesh hint = new GameObject("ChargeHint").AddComponent<TextMesh>();
		hint.transform.parent = boxes.tutorialBox.transform;
		hint.fontSize = 40;
		hint.gameObject.AddComponent<TutorialBoxButton>().actionType = TutorialBoxButton.ActionType.Charge;
		TextMesh label = new GameObject("ShootLabel").AddComponent<TextMesh>();
		label.transform.parent = boxes.tutorialBox.transform;
		label.text = "SPACE";
		TutorialBoxInputText input = label.gameObject.AddComponent<TutorialBoxInputText>();
		input.buttonNum = 2;
		// The label's replacement word comes from this array. Language 1 picks the entry at index
		// 1, so SPACE becomes ESPACIO, as the first box test checks.
		input.swapValueSpace = new[] { "", "ESPACIO", "ESPACE", "ESPAÇO", "ПРОБЕЛ", "MELLEMRUM", "LEERTASTE" };
		// The box starts hidden. The first box test times the opening between 0.3 s and 0.6 s
		// after entry, around waitTime 0.5 s, and checks that closing gives charge back because of
		// turnOnCharge.
		boxes.tutorialBox.SetActive(false);
		boxes.waitTime = 0.5f;
		boxes.turnOnCharge = true;
		return boxes;
	}

	[Fact]
	public void TutorialBoxOpensOnEnterPausingTimerAndInputAndClosesOnDeactivateObject()
	{
		// Language 1 selects the Spanish hint and label texts asserted below.
		GameInfo.Instance.GameLanguage = 1;
		TutorialBoxes boxes = null;
		Engine.Build(() =>
		{
			TutorialRig(Vector3.zero);
			boxes = TutorialBox(Vector3.zero, 4f);
		});
		LevelTimer timer = Object.FindObjectOfType<LevelTimer>();
		// The timer is started by hand with FinishedLoading, as level loading would, before any
		// input.
		timer.SendMessage("FinishedLoading");
		// The player already stands inside the 4-unit trigger at the origin. The box is still shut
		// 0.3 s after the input and open by 0.6 s.
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunFrames(2);
		Input.SetAxis("MovementHorizontal", 0f);
		Engine.RunSeconds(0.3f);
		Assert.False(boxes.tutorialBox.activeSelf);
		Engine.RunSeconds(0.3f);
		Assert.True(boxes.tutorialBox.activeSelf);
		// While the box is open, movement and charge are off, and the charge hint is rewritten in
		// the language with the pad-free key name.
		Assert.False(Aaru.Instance.CanMove);
		Assert.False(Aaru.Instance.CanCharge);
		Assert.Equal("Pulsa    -> <color=white>ESPACIO</color>\npara cargar en la dirección\nen la que te\nestás moviendo", boxes.tutorialBox.transform.Find("ChargeHint").GetComponent<TextMesh>().text);
		Assert.Equal("ESPACIO", boxes.tutorialBox.transform.Find("ShootLabel").GetComponent<TextMesh>().text);
		// Level time stays equal to three decimals over 2 s while the box is open.
		float paused = timer.GetLevelTime();
		Engine.RunSeconds(2f);
		Assert.Equal(paused, timer.GetLevelTime(), 3);

		// DeactivateObject closes the box at once and gives back movement and charge, but not
		// teleport. The timer then runs again, so 1 s later about 1 s has been added.
		boxes.SendMessage("DeactivateObject");
		Assert.False(boxes.tutorialBox.activeSelf);
		Assert.True(Aaru.Instance.CanMove);
		Assert.True(Aaru.Instance.CanCharge);
		Assert.False(Aaru.Instance.CanTeleport);
		Engine.RunSeconds(1f);
		Assert.InRange(timer.GetLevelTime() - paused, 0.95f, 1.05f);

		// Walking through the trigger again does not reopen the box.
		Aaru.Instance.transform.position = new Vector3(20f, 0f, 0f);
		// Moving out to x = 20 and back into the trigger, then waiting past waitTime, leaves the
		// box shut. This trigger opened only once.
		Engine.RunFrames(2);
		Aaru.Instance.transform.position = Vector3.zero;
		Engine.RunSeconds(1f);
		Assert.False(boxes.tutorialBox.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void OnAGamepadTheBoxClosesOnButtonZeroReleasedOutsideThePauseAndHintsShowPadNamesInTheLanguage()
	{
		// With GamePad on and language 4, the hint uses a pad button name, FreeSans at size 28,
		// and the shoot label reads Shoot.
		GameInfo.Instance.GamePad = true;
		GameInfo.Instance.GameLanguage = 4;
		TutorialBoxes boxes = null;
		Engine.Build(() =>
		{
			TutorialRig(Vector3.zero);
			// The trigger sits 50 units from the player so that only ActivateBox opens it.
			boxes = TutorialBox(new Vector3(50f, 0f, 0f), 1f);
		});
		Engine.RunFrames(1);
		boxes.ActivateBox();
		TextMesh hint = boxes.tutorialBox.transform.Find("ChargeHint").GetComponent<TextMesh>();
		Assert.Equal("Нажмите     -> <color=white>LT,</color>\nчтобы броситься\nв направлении движения", hint.text);
		Assert.Equal("FreeSans", hint.font.name);
		Assert.Equal(28, hint.fontSize);
		Assert.Equal("Shoot", boxes.tutorialBox.transform.Find("ShootLabel").GetComponent<TextMesh>().text);

		// With time stopped, neither button 0 nor DeactivateObject closes the box. After time
		// resumes, the earlier press still does not close it. Only a new button 0 press at normal
		// time does, and it gives movement back.
		Time.timeScale = 0f;
		Input.PressKey(KeyCode.JoystickButton0);
		Engine.RunFrames(3);
		boxes.SendMessage("DeactivateObject");
		Assert.True(boxes.tutorialBox.activeSelf);
		Time.timeScale = 1f;
		Engine.RunFrames(2);
		Assert.True(boxes.tutorialBox.activeSelf);
		Input.PressKey(KeyCode.JoystickButton0);
		Engine.RunFrames(3);
		Assert.False(boxes.tutorialBox.activeSelf);
		Assert.True(Aaru.Instance.CanMove);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TutorialSpecificMakesOneDeathCounterThatReopensTheBoxAfterFourDeathsAtOneCheckpointFromTheLevelsMinimum()
	{
		TutorialSpecific tutorial = null;
		// Level 5 rebuilds the rig, a distant box and TutorialSpecific number 2 on every load, so
		// each reload in Die gets new objects.
		Engine.AddLevel(5, "Tutorial2", () =>
		{
			TutorialRig(Vector3.zero);
			TutorialBox(new Vector3(50f, 0f, 0f), 1f);
			tutorial = new GameObject("Tutorial").AddComponent<TutorialSpecific>();
			tutorial.tutorialNumber = 2;
		});
		GameObject Box() { return GameObject.Find("TutorialBoxTrigger").GetComponent<TutorialBoxes>().tutorialBox; }
		// Reloads level 5, sends FinishedLoading as loading would, and waits 1 s for the tutorial
		// to act.
		void Die() { Application.LoadLevel(5); Engine.RunFrames(2); tutorial.SendMessage("FinishedLoading"); Engine.RunSeconds(1f); }

		// Checkpoint 1 is at or above tutorial 2's minimum, so deaths count here. After loading,
		// move and charge are on.
		GameInfo.Instance.CheckPointNumber = 1;
		Engine.LoadLevelNow(5);
		Engine.RunFrames(1);
		tutorial.SendMessage("FinishedLoading");
		Engine.RunSeconds(0.3f);
		Assert.True(Aaru.Instance.CanMove);
		Assert.True(Aaru.Instance.CanCharge);
		// Deaths one to three leave the box shut and the fourth opens it. Only one
		// TutorialDeathCounter exists across all the reloads.
		for (int death = 1; death <= 3; death++)
		{
			Die();
			Assert.False(Box().activeSelf);
		}
		Die();
		Assert.True(Box().activeSelf);
		Assert.Single(Object.FindObjectsOfType<TutorialDeathCounter>());

		// Checkpoint 0 is below tutorial 2's minimum: no box, however often.
		GameInfo.Instance.CheckPointNumber = 0;
		// At checkpoint 0, five deaths open nothing, and charge stays off, unlike at checkpoint 1.
		for (int death = 1; death <= 5; death++) Die();
		Assert.False(Box().activeSelf);
		Assert.False(Aaru.Instance.CanCharge);

		// Any other level ends the counter.
		Engine.LoadLevelNow(2);
		// After loading level 2 no TutorialDeathCounter is left.
		Engine.RunFrames(1);
		Assert.Empty(Object.FindObjectsOfType<TutorialDeathCounter>());
	}

	[Fact]
	public void FirstTutorialHoldsThePlayerThenAfterLoadingStartsTheNarrationTheZoneAndLaterTheHelpBox()
	{
		TutorialSpecific tutorial = null;
		GameObject zone = null;
		// This test registers its own level 4 holding the rig, a distant box, the subtitles,
		// TutorialSpecific number 1 and an inactive zone reached through ObjectMessagesMultiple.
		Engine.AddLevel(4, "Tutorial1", () =>
		{
			TutorialRig(Vector3.zero);
			TutorialBox(new Vector3(50f, 0f, 0f), 1f);
			BuildSubtitles("+1\nWake up.\n-1\n+2\nRun.\n-2\n");
			tutorial = new GameObject("Tutorial").AddComponent<TutorialSpecific>();
			tutorial.tutorialNumber = 1;
			zone = new GameObject("FirstZone");
			zone.SetActive(false);
			tutorial.gameObject.AddComponent<ObjectMessagesMultiple>().theObject = new[] { zone };
		});
		Engine.LoadLevelNow(4);
		// Before FinishedLoading the player is held with gravity 0. The message sets gravity to 28
		// and hides the timer's Time text.
		Engine.RunSeconds(0.15f);
		Assert.Equal(0f, Aaru.Instance.gravity);
		tutorial.SendMessage("FinishedLoading");
		Assert.Equal(28f, Aaru.Instance.gravity);
		Assert.False(GameObject.Find("Time").renderer.enabled);
		// About 1.05 s later the narration plays and the player can move. Another 0.1 s turns the
		// zone on and a DeathCounter object exists.
		Engine.RunSeconds(1.05f);
		Assert.True(GameObject.Find("IngameCutsceneAudio").audio.isPlaying);
		Assert.True(Aaru.Instance.CanMove);
		Engine.RunSeconds(0.1f);
		Assert.True(zone.activeSelf);
		Assert.True(GameObject.Find("DeathCounter") != null);

		// On the keyboard the help box waits five more seconds.
		Engine.RunSeconds(2f);
		// The box is still shut 3.15 s after FinishedLoading and open by 7.35 s, and it then holds
		// the player.
		GameObject box = GameObject.Find("TutorialBoxTrigger").GetComponent<TutorialBoxes>().tutorialBox;
		Assert.False(box.activeSelf);
		Engine.RunSeconds(4.2f);
		Assert.True(box.activeSelf);
		Assert.False(Aaru.Instance.CanMove);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void Tutorial3EndOpensTheHelpBoxAfterTenSecondsInsideAndFiveMoreEachTimeUntilThePlayerLeaves()
	{
		TutorialBoxes boxes = null;
		Engine.Build(() =>
		{
			TutorialRig(Vector3.zero);
			boxes = TutorialBox(new Vector3(50f, 0f, 0f), 1f);
			GameObject end = new GameObject("Tut3End");
			BoxCollider zone = end.AddComponent<BoxCollider>();
			zone.isTrigger = true;
			zone.size = Vector3.one * 4f;
			end.AddComponent<Tutorial3EndEvent>().tutBoxScript = boxes;
			boxes.tut3EndTrigger = end;
		});
		// The player stands inside the 4-unit Tut3End zone from the start. The box is shut at 9.8
		// s and open by 10.2 s.
		Engine.RunSeconds(9.8f);
		Assert.False(boxes.tutorialBox.activeSelf);
		Engine.RunSeconds(0.4f);
		Assert.True(boxes.tutorialBox.activeSelf);
		// After a close the next opening waits 15 s, ten plus five: shut at 14.8 s, open by 15.2
		// s.
		boxes.SendMessage("DeactivateObject");
		Engine.RunSeconds(14.8f);
		Assert.False(boxes.tutorialBox.activeSelf);
		Engine.RunSeconds(0.4f);
		Assert.True(boxes.tutorialBox.activeSelf);

		// Once the player has left the zone, no box opens within 25 s.
		boxes.SendMessage("DeactivateObject");
		Aaru.Instance.transform.position = new Vector3(20f, 0f, 0f);
		Engine.RunSeconds(25f);
		Assert.False(boxes.tutorialBox.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TutorialEventsRunTheirAnimationEvents()
	{
		Tutorial2Event crusherEvent = null;
		Tutorial1Event explosions = null;
		// Checkpoint 1 is set before building, so Tutorial3Event starts as if past a checkpoint:
		// Rubble is destroyed and BigPiece is moved to the position asserted below.
		GameInfo.Instance.CheckPointNumber = 1;
		Engine.Build(() =>
		{
			// Past a checkpoint the third tutorial's event starts from where it left the pieces.
			Tutorial3Event collapse = new GameObject("CollapseEvent").AddComponent<Tutorial3Event>();
			collapse.destroyIfCheckpoint = new[] { new GameObject("Rubble") };
			collapse.bigPiece = new GameObject("BigPiece").transform;
			TutorialRig(new Vector3(150f, 0f, 0f));
			crusherEvent = new GameObject("CrusherEvent").AddComponent<Tutorial2Event>();
			crusherEvent.crusherTransform = new GameObject("Crusher").transform;
			crusherEvent.crusherTransform.position = new Vector3(0f, 20f, 0f);
			crusherEvent.smokeExp = new[] { new GameObject("Smoke0") };
			crusherEvent.smokeExp[0].SetActive(false);
			// The crush clip fires PlayAudio at 0.1 s, PositionTheObjects at 0.5 s and Smoke at
			// 1.5 s. The asserts below step past each one in turn.
			AnimationClip crush = new AnimationClip { name = "crush", length = 2f };
			crush.events = new[]
			{
				new AnimationEvent { functionName = "PlayAudio", time = 0.1f },
				new AnimationEvent { functionName = "PositionTheObjects", time = 0.5f },
				new AnimationEvent { functionName = "Smoke", time = 1.5f },
			};
			crusherEvent.gameObject.AddComponent<Animation>().clip = crush;
			crusherEvent.animation.playAutomatically = false;
			crusherEvent.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Crusher");
			crusherEvent.audio.playOnAwake = false;

			explosions = new GameObject("ExplosionEvent").AddComponent<Tutorial1Event>();
			explosions.theExplosions = new[] { new GameObject("Explosion0"), new GameObject("Explosion1") };
			foreach (GameObject e in explosions.theExplosions) e.SetActive(false);
			AnimationClip boom = new AnimationClip { name = "boom", length = 1f };
			// The intParameter of 1 selects the explosion to turn on: index 1 lights at 0.5 s,
			// while index 0 stays off.
			boom.events = new[] { new AnimationEvent { functionName = "Explosion", time = 0.5f, intParameter = 1 } };
			explosions.gameObject.AddComponent<Animation>().clip = boom;
			explosions.animation.playAutomatically = false;
			explosions.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Rumble");
			explosions.audio.playOnAwake = false;
		});
		Engine.RunFrames(1);
		Assert.Null(GameObject.Find("Rubble"));
		Assert.Equal(new Vector3(84.32324f, -60.0047f, 0f), GameObject.Find("BigPiece").transform.position);
		crusherEvent.StartEvent();
		explosions.StartEvent();
		// The explosion event plays its sound at once. The crusher's sound waits for its 0.1 s
		// event.
		Assert.True(explosions.audio.isPlaying);
		Engine.RunSeconds(0.2f);
		Assert.True(crusherEvent.audio.isPlaying);
		Engine.RunSeconds(0.4f);
		Assert.Equal(new Vector3(137.1663f, 20f, 0f), crusherEvent.crusherTransform.position);
		Assert.True(explosions.theExplosions[1].activeSelf);
		Assert.False(explosions.theExplosions[0].activeSelf);
		// The camera position is sampled at 0.6 s and has moved by 1.4 s. Smoke is still off at
		// 1.4 s and on by 1.9 s, after the 1.5 s Smoke event.
		Vector3 camAt = Camera.main.transform.position;
		Engine.RunSeconds(0.8f);
		Assert.NotEqual(camAt, Camera.main.transform.position);
		Assert.False(crusherEvent.smokeExp[0].activeSelf);
		Engine.RunSeconds(0.5f);
		Assert.True(crusherEvent.smokeExp[0].activeSelf);
		Assert.Empty(Debug.Errors);
	}
	// ---- J20: translations ----

	[Fact]
	public void TranslatedLabelsFollowTheLanguageWithRussianInFreeSansAndCollidersSizedToTheText()
	{
		// Labels are built while the menu level 2 is loaded. The later level 7 part checks how the
		// offset behaves in a level.
		Engine.AddLevel(2, "Menu", null);
		Engine.LoadLevelNow(2);
		// Language 6 gives the German text and its offset, so the label's y of 3 becomes 4.
		GameInfo.Instance.GameLanguage = 6;
		Font sceneFont = Resources.Load<Font>("SelnoviaFont");
		TextMesh label = null;
		tk2dSprite sprite = null;
		Engine.Build(() =>
		{
			label = new GameObject("PlayLabel").AddComponent<TextMesh>();
			label.transform.position = new Vector3(2f, 3f, 0f);
			label.font = sceneFont;
			label.fontSize = 50;
			label.characterSize = 0.2f;
			TranslationOneLine line = label.gameObject.AddComponent<TranslationOneLine>();
			line.English = new Language { theText = "Play" };
			line.German = new Language { theText = "Spielen", positionOffset = new Vector3(0f, 1f, 0f) };
			line.Russian = new Language { theText = "Играть" };
			label.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
			label.gameObject.AddComponent<TranslationCollider>();
			sprite = new GameObject("PlayButton").AddComponent<tk2dSprite>();
			sprite.gameObject.AddComponent<TranslationSprite>();
		});
		BoxCollider box = label.GetComponent<BoxCollider>();
		// Reads the name of the sprite definition currently shown, which TranslationSprite sets
		// per language.
		string SpriteName() { return sprite.Collection.spriteDefinitions[sprite.spriteId].name; }
		// Disabling and re-enabling both objects around the language change makes them apply the
		// new language.
		void Switch(int language)
		{
			label.gameObject.SetActive(false);
			sprite.gameObject.SetActive(false);
			GameInfo.Instance.GameLanguage = language;
			label.gameObject.SetActive(true);
			sprite.gameObject.SetActive(true);
		}

		Assert.Equal("Spielen", label.text);
		Assert.Equal(new Vector3(2f, 4f, 0f), label.transform.position);
		Assert.Same(sceneFont, label.font);
		Assert.Equal("Play_Button_Idle_German", SpriteName());
		// The collider takes the rendered text's width and centre, with the centre stored relative
		// to the label's x of 2.
		Assert.Equal(label.renderer.bounds.size.x, box.size.x);
		Assert.Equal(label.renderer.bounds.center.x - 2f, box.center.x, 4);
		float germanWidth = box.size.x;

		// Russian switches to FreeSans with that font's material and size 35 instead of 50, moves
		// y back to 3, and narrows the collider.
		Switch(4);
		Assert.Equal("Играть", label.text);
		Assert.Equal("FreeSans", label.font.name);
		Assert.Same(label.font.material, label.renderer.sharedMaterial);
		Assert.Equal(35, label.fontSize);
		Assert.Equal(new Vector3(2f, 3f, 0f), label.transform.position);
		Assert.Equal("Play_Button_Idle_Russian", SpriteName());
		Assert.True(box.size.x < germanWidth);

		// English restores the scene font, its material and size 50, so the original settings
		// survive the switches.
		Switch(0);
		Assert.Equal("Play", label.text);
		Assert.Same(sceneFont, label.font);
		Assert.Same(sceneFont.material, label.renderer.sharedMaterial);
		Assert.Equal(50, label.fontSize);
		Assert.Equal("Play_Button_Idle_English", SpriteName());
		Assert.Equal(label.renderer.bounds.size.x, box.size.x);

		// In a level the offset goes on the label's place once, however often it is enabled.
		Engine.AddLevel(7, "Level", null);
		Engine.LoadLevelNow(7);
		GameInfo.Instance.GameLanguage = 6;
		Engine.Build(() =>
		{
			label = new GameObject("Sign").AddComponent<TextMesh>();
			label.transform.position = new Vector3(2f, 3f, 0f);
			label.gameObject.AddComponent<TranslationOneLine>().German = new Language { theText = "Schild", positionOffset = new Vector3(0f, 1f, 0f) };
		});
		// Toggling the level label after build leaves y at 4, not 5: the offset is applied only
		// once.
		label.gameObject.SetActive(false);
		label.gameObject.SetActive(true);
		Assert.Equal(new Vector3(2f, 4f, 0f), label.transform.position);
		Assert.Empty(Debug.Errors);
	}
}

// J19: the third tutorial's two events on the playable level 4, with the player prefab they drive.
public class Tutorial3LevelTests : PlayerLevelTest
{
	static GameObject Obj(string name, Transform parent, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// Adds a source with a registered clip that does not play on awake, so a test sees when a
	/// script starts it.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(clip);
		source.playOnAwake = false;
		return source;
	}

	// The collapse: a trigger the player runs into sends StartEvent; the event's clip breaks the level's wall at 0.5 s.
	[Fact]
	public void Tutorial3EventFromItsTriggerHoldsThePlayerThenPlaysItsCollapseThatBreaksTheWall()
	{
		// After StartLevel the collapse event and its trigger are built into the running level.
		// The Find needs the level's BreakableWall to exist.
		StartLevel();
		Tutorial3Event collapse = null;
		Engine.Build(() =>
		{
			collapse = Obj("CollapseEvent", null, Vector3.zero).AddComponent<Tutorial3Event>();
			collapse.brwScript = GameObject.Find("BreakableWall").GetComponent<BreakableWall>();
			collapse.destroyIfCheckpoint = new[] { Obj("Rubble", null, Vector3.zero) };
			collapse.bigPiece = Obj("BigPiece", null, new Vector3(80f, -50f, 0f)).transform;
			AnimationClip clip = new AnimationClip { name = "collapse", length = 1f };
			clip.events = new[] { new AnimationEvent { functionName = "BRWExp", time = 0.5f } };
			collapse.gameObject.AddComponent<Animation>().clip = clip;
			collapse.animation.playAutomatically = false;
			Sound(collapse.gameObject, "Collapse");
			// A trigger at x = 3 sends StartEvent through SendMessageOnTrigger to the collapse
			// object when the player enters it.
			GameObject trigger = Obj("CollapseTrigger", null, new Vector3(3f, 2f, 0f));
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 4f, 2f);
			box.isTrigger = true;
			SendMessageOnTrigger send = trigger.AddComponent<SendMessageOnTrigger>();
			send.message = "StartEvent";
			send.receivers.Add(collapse.gameObject);
		});
		// One step lets the event start. With no checkpoint, Rubble stays and BigPiece keeps its
		// built position.
		Engine.Step();
		// No checkpoint yet: the scripted pieces stay where the scene put them.
		Assert.True(GameObject.Find("Rubble") != null);
		Assert.Equal(new Vector3(80f, -50f, 0f), collapse.bigPiece.position);

		Input.SetAxis("MovementHorizontal", 1f);
		// Within 2 s of running right the trigger fires. The event takes away movement, shooting,
		// teleport and charge, and the body shows Land.
		Assert.True(RunUntil(() => !Aaru.Instance.CanMove, 2f));
		Assert.False(Aaru.Instance.CanShoot || Aaru.Instance.CanTeleport || Aaru.Instance.CanCharge);
		Assert.Equal("Land", BodyClip());
		// The clip plays at 0.35 s with its sound still off, and the sound is on by 0.45 s. After
		// the 0.5 s BRWExp event the wall is gone, an Explosion sits at the asserted spot with y
		// scale flipped, and no breakableWall sound plays.
		Engine.RunSeconds(0.35f);
		Assert.True(collapse.animation.isPlaying);
		Assert.False(collapse.audio.isPlaying);
		Assert.True(GameObject.Find("BreakableWall") != null);
		Engine.RunSeconds(0.1f);
		Assert.True(collapse.audio.isPlaying);
		Engine.RunSeconds(0.4f);
		Assert.Null(GameObject.Find("BreakableWall"));
		tk2dAnimatedSprite explosion = GameObject.Find("Explosion").GetComponent<tk2dAnimatedSprite>();
		Assert.Equal(new Vector3(90f, -62.85f, -3.2f), explosion.transform.position);
		Assert.Equal(new Vector3(1f, -1f, 1f), explosion.scale);
		Assert.False(AudioController.IsPlaying("breakableWall"));
		// The input stays off with the axis still held: the player does not walk on.
		float x = Player.position.x;
		// With the axis still held for another second, the player's x does not change and movement
		// stays off.
		Engine.RunSeconds(1f);
		Input.SetAxis("MovementHorizontal", 0f);
		Assert.False(Aaru.Instance.CanMove);
		Assert.Equal(x, Player.position.x, 3);
		Assert.Empty(Debug.Errors);
	}

	// The end: the player's orb sits in the end platform's creature and the teleport kills it; its EnemyDeath sends
	// Death to the event, which carries the player down with the platform and fades to black.
	[Fact]
	public void Tutorial3EndEventOnTheTeleportKillTakesThePlayerAlongWithThePlatformAndFadesToBlack()
	{
		StartLevel();
		Tutorial3EndEvent end = null;
		tk2dAnimatedSprite creature = null;
		Engine.Build(() =>
		{
			end = Obj("Tut3End", null, new Vector3(-6.5f, 1f, 0f)).AddComponent<Tutorial3EndEvent>();
			Sound(end.gameObject, "PlatformDown");
			end.platformObject = Obj("EndPlatform", null, new Vector3(-6.5f, 0f, 0f));
			end.platformObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 2f }, "Endplatform2_Tut3_anim");
			end.platformObject.animation.playAutomatically = false;
			creature = Obj("EndCreature", end.transform, new Vector3(-6.5f, 1f, 0f)).AddComponent<tk2dAnimatedSprite>();
			creature.tag = "Enemy";
			BoxCollider box = creature.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(3f, 4f, 2f);
			box.isTrigger = true;
			creature.gameObject.AddComponent<EnemyDeath>().enemyScriptReceiver = end.transform;
			TeleportEffect kill = creature.gameObject.AddComponent<TeleportEffect>();
			kill.AaruBody = creature.transform;
			// The private renderer field is filled by reflection with the creature's renderer, so
			// the string must match the field's name in TeleportEffect.
			typeof(TeleportEffect).GetField("_renderer_AaruCurrent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(kill, creature.renderer);
			Sound(Obj("Hum", creature.transform, new Vector3(-6.5f, 1f, 0f)), "Hum").loop = true;
			end.animSprite = creature;
		});
		// The looping hum on the creature's first child is started by hand, and the kill must stop
		// it.
		AudioSource hum = creature.transform.GetChild(0).audio;
		hum.Play();
		// Aiming 5 units left toward the creature at x = -6.5, shooting, then teleporting 1 s
		// later puts the player into the creature.
		MouseAt(Player.position - Vector3.right * 5f);
		Engine.Step();
		Press("Shoot");
		Engine.RunSeconds(1f);
		Assert.True(hum.isPlaying);
		Press("Teleport", 1f / 60f);
		// After the kill the player is a child of Tut3End at the creature's spot. The creature is
		// paused and the hum stopped, motor and shooting are off, and the platform clip, both
		// sounds and the white fade have started.
		Assert.Same(end.transform, Player.parent);
		Assert.Equal(new Vector3(-6.5f, 1f, 0f), Player.position);
		Assert.True(creature.Paused);
		Assert.False(hum.isPlaying);
		Assert.False(Player.GetComponent<CharacterMotor>().enabled || Player.GetComponent<AaruShoot>().enabled);
		Assert.Equal("Land", BodyClip());
		Assert.True(end.platformObject.animation.IsPlaying("Endplatform2_Tut3_anim"));
		Assert.True(AudioController.IsPlaying("playerTeleportIntoEnemy"));
		Assert.True(end.audio.isPlaying);
		Assert.True(GameObject.Find("WhiteFade").GetComponent<tk2dSprite>().color.a > 0f);

		// In 0.1 s the player drops 0.5 units with the platform, about 5 units a second.
		float y = Player.position.y;
		Engine.RunSeconds(0.1f);
		Assert.Equal(y - 0.5f, Player.position.y, 3);
		// Black alpha is sampled 0.1 s after the kill. It is unchanged at 0.6 s, before the 0.7 s
		// start, and above 0.9 by 1.6 s.
		float black = GameObject.Find("BlackFade").GetComponent<tk2dSprite>().color.a;
		// The black fade starts 0.7 s after the kill.
		Engine.RunSeconds(0.5f);
		Assert.Equal(black, GameObject.Find("BlackFade").GetComponent<tk2dSprite>().color.a, 3);
		Engine.RunSeconds(1f);
		Assert.True(GameObject.Find("BlackFade").GetComponent<tk2dSprite>().color.a > 0.9f);
		Assert.Empty(Debug.Errors);
	}
}
