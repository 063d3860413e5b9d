// Level 2: the menu (start menu, settings, extras, level selection).
// The main camera shows 56 units high on the 1280x720 screen, centre at pixel (640,360): 7 units
// are 90 pixels. Start menu (click with the mouse): Play (640,540), Settings (640,450), Extras
// (640,360), Hardcore (640,270, once unlocked), Exit (640,180). Settings: the options' buttons at
// x 1000 (the "-" arrows at x 910) from y 675 down in steps of 45, Apply (910,180), Cancel
// (1000,180). Level selection: levels 1-4 at y 360, x 370/550/730/910, the boss level (910,180),
// world arrows (370,180) and (550,180). The stick and joystick button 0 go through GamePadSelection.
using UnityEngine;

public static partial class Levels
{
	/// <summary>
	/// The 5 by 3 unit collider is about 64 by 39 pixels at the menu camera's 90 pixels per 7
	/// units; it is the area the main camera's click raycast has to hit.
	/// </summary>
	static GameObject MenuButton(string name, Transform parent, Vector3 position, GameObject receiver, string message, int var)
	{
		return Button(name, parent, position, receiver, message, var, new Vector3(5f, 3f, 1f));
	}

	// A start menu button: its sprite fades in when shown, a hover sprite and a label, and it
	// fades out and hides on MakeButtonsFade/MakeTextFade.
	static GameObject MenuFadingButton(string name, Transform parent, Vector3 position, GameObject receiver, string message)
	{
		// Every start menu button sends its message with 0; only the receiver and the message name
		// tell the buttons apart.
		GameObject go = MenuButton(name, parent, position, receiver, message, 0);
		go.AddComponent<tk2dSprite>();
		go.AddComponent<AlphaFade>().startFade = true;
		go.AddComponent<MenuFade>();
		// The hover sprite and the label are children of the button, so they move, fade and hide
		// with it.
		GameObject hover = Obj(name + "Hover", go.transform, position);
		hover.AddComponent<tk2dSprite>();
		go.GetComponent<ButtonMessage>().hoverSpriteFade = hover.AddComponent<AlphaFade>();
		Obj(name + "Text", go.transform, position).AddComponent<TextMesh>().text = name;
		// Find searches only the button's direct children for the label made on the line above, so
		// the label keeps TextFade under the same name.
		go.transform.Find(name + "Text").gameObject.AddComponent<TextFade>();
		return go;
	}

	static TextMesh MenuText(string name, Transform parent, Vector3 position)
	{
		TextMesh text = Obj(name, parent, position).AddComponent<TextMesh>();
		text.font = (Font)Resources.Load("SelnoviaFont", typeof(Font));
		return text;
	}

	/// <summary>
	/// Lays the buttons out row by row: button r * columns + c goes to row r, column c. For a 2 by
	/// 4 grid, index 5 lands at row 1, column 1. The buttons array needs at least rows * columns
	/// entries, or the index goes out of range; null entries stay as empty cells.
	/// </summary>
	static MenuTest MenuGrid(int rows, int columns, params GameObject[] buttons)
	{
		MenuTest grid = new MenuTest { rowsColumns = new[] { rows, columns }, menuButtons = new MenuNavigation[rows] };
		for (int r = 0; r < rows; r++)
		{
			grid.menuButtons[r] = new MenuNavigation { objectArray = new GameObject[columns] };
			for (int c = 0; c < columns; c++) grid.menuButtons[r][c] = buttons[r * columns + c];
		}
		return grid;
	}

	/// <summary>
	/// Builds the menu scene top-down, then wires the shared references and the gamepad grids last,
	/// because those grids point at buttons made further up.
	/// </summary>
	static void Menu()
	{
		// Cameras: the main camera (fades, its animation, the click raycast) and the GUI camera
		// that the mouse pointer follows.
		GameObject cameras = new GameObject("Cameras");
		GameObject main = MainCamera("Main Camera", cameras.transform, new Vector3(0f, 0f, -5f), 28f);
		main.AddComponent<Animation>();
		main.AddComponent<RaycastButton>();
		GameObject black = Obj("BlackFade", main.transform, new Vector3(0f, 0f, -4f));
		black.AddComponent<tk2dSprite>();
		CameraFullscreenEffects effects = main.AddComponent<CameraFullscreenEffects>();
		effects.blackFade = black.AddComponent<AlphaFade>();
		GameObject gui = Obj("GUI", cameras.transform, new Vector3(0f, 0f, -10f));
		gui.AddComponent<Camera>().orthographic = true;
		GameObject pointer = new GameObject("Cursor");
		pointer.AddComponent<MeshRenderer>();
		pointer.AddComponent<MousePointerMenu>();

		GameObject menu = new GameObject("Menu");
		WhatMenu whatMenu = menu.AddComponent<WhatMenu>();
		GamePadSelection pad = menu.AddComponent<GamePadSelection>();
		// Two separate Cheater components, each holding one code, share the menu object.
		menu.AddComponent<Cheater>().cheatCode = "OPENALL";
		menu.AddComponent<Cheater>().cheatCode = "GETSCORE";
		// One DomainCircle is handed to both the start menu and the level selection, so both turn
		// the same object.
		RotateToDegrees circle = new GameObject("DomainCircle").AddComponent<RotateToDegrees>();

		// Start menu, with the settings, extras and hardcore board panels under it.
		GameObject start = new GameObject("StartMenu");
		start.AddComponent<MenuFade>();
		StartMenu startMenu = start.AddComponent<StartMenu>();
		startMenu.whatMenuObject = menu;
		startMenu.domainCircleRotate = circle;
		Transform s = start.transform;
		// Each 7-unit step is 90 pixels, so y 14 gives pixel 360 + 180 = 540 and y -14 gives 180.
		startMenu.playButton = MenuFadingButton("Play", s, new Vector3(0f, 14f, 0f), start, "PlayTheGame");
		startMenu.settingsButton = MenuFadingButton("Settings", s, new Vector3(0f, 7f, 0f), start, "Settings");
		startMenu.extrasButton = MenuFadingButton("Extras", s, new Vector3(0f, 0f, 0f), start, "ExtrasMenu");
		startMenu.hardcoreButton = MenuFadingButton("Hardcore", s, new Vector3(0f, -7f, 0f), start, "PlayHardcore");
		startMenu.exitButton = MenuFadingButton("Exit", s, new Vector3(0f, -14f, 0f), start, "Exit");

		GameObject settings = Obj("SettingsPanel", s, Vector3.zero);
		settings.AddComponent<MenuFade>();
		// The panel is switched off before its SettingsMenu is added, so under Unity's rules that
		// script's Awake waits until the panel is shown, after the text fields below have been
		// bound.
		settings.SetActive(false);
		SettingsMenu settingsMenu = settings.AddComponent<SettingsMenu>();
		string[] options = { "Resolution", "VSync", "Gamepad", "FoliesVolume", "MusicVolume", "Checkpoints", "DisplayTimer", "Screenshake", "Language", "ChargeDir" };
		TextMesh[] texts = new TextMesh[options.Length];
		GameObject[] settingsButtons = new GameObject[options.Length + 2];
		for (int i = 0; i < options.Length; i++)
		{
			// Row i sits at y 24.5 - 3.5i. Row 0 is at pixel 675, and row 9 (ChargeDir) is at y
			// -7, pixel 270, just above Apply and Cancel at y -14.
			float y = 24.5f - 3.5f * i;
			texts[i] = MenuText(options[i] + "Text", settings.transform, new Vector3(35f, y, 0f));
			// The main button sends Change<option> with +1; the settings script gets the direction
			// from the value.
			settingsButtons[i] = MenuButton(options[i], settings.transform, new Vector3(28f, y, 0f), settings, "Change" + options[i], 1);
			// The "-" arrows react to a release over them (MouseOverM1), as the arrows do.
			if (i == 0 || i == 3 || i == 4 || i == 8)
			{
				GameObject less = Obj(options[i] + "Less", settings.transform, new Vector3(21f, y, 0f));
				less.AddComponent<BoxCollider>().size = new Vector3(5f, 3f, 1f);
				MouseOverM1 m = less.AddComponent<MouseOverM1>();
				m.receiverObject = settings;
				m.buttonMessage = "Change" + options[i];
				m.buttonVar = -1;
			}
		}
		settingsMenu.resolutionText = texts[0]; settingsMenu.vsyncText = texts[1]; settingsMenu.gamepadText = texts[2];
		settingsMenu.foliesText = texts[3]; settingsMenu.musicText = texts[4]; settingsMenu.checkpointsText = texts[5];
		settingsMenu.displayTimerText = texts[6]; settingsMenu.screenshakeText = texts[7]; settingsMenu.languageText = texts[8];
		settingsMenu.chargeDirText = texts[9];
		// Apply and Cancel take the two slots after the ten options, indices 10 and 11, so the
		// settings grid runs 12 rows in order.
		settingsButtons[options.Length] = MenuButton("Apply", settings.transform, new Vector3(21f, -14f, 0f), settings, "ApplySettings", 0);
		settingsButtons[options.Length + 1] = MenuButton("Cancel", settings.transform, new Vector3(28f, -14f, 0f), settings, "Cancel", 0);

		GameObject extras = Obj("ExtrasPanel", s, Vector3.zero);
		extras.AddComponent<MenuFade>();
		extras.SetActive(false);
		ExtrasMenu extrasMenu = extras.AddComponent<ExtrasMenu>();
		extrasMenu.cutsceneButtons = new GameObject[12];
		for (int i = 0; i < 12; i++)
		{
			// Button 0 is the intro (flag 0), scene 27 = 26 + 1; flag 1 has no button.
			extrasMenu.cutsceneButtons[i] = MenuButton("Cutscene" + i, extras.transform, new Vector3(-38.5f + 7f * i, 21f, 0f), extras, "Cutscene", i == 0 ? 1 : i);
			// The cutscene buttons start hidden.
			extrasMenu.cutsceneButtons[i].SetActive(false);
		}
		GameObject extrasBack = MenuButton("ExtrasBack", extras.transform, new Vector3(-28f, -21f, 0f), extras, "GoBack", 0);
		GameObject credits = MenuButton("Credits", extras.transform, new Vector3(-28f, -14f, 0f), extras, "Credits", 0);
		extrasMenu.hardcoreButton = MenuButton("HardcoreBoard", extras.transform, new Vector3(-28f, -7f, 0f), extras, "HardcoreLeaderboard", 0);

		GameObject board = Obj("HardcorePanel", s, Vector3.zero);
		board.AddComponent<MenuFade>();
		board.SetActive(false);
		HardcoreMenu hardcoreMenu = board.AddComponent<HardcoreMenu>();
		GameObject rows = Obj("HardcoreStats", board.transform, Vector3.zero);
		hardcoreMenu.playerNames = MenuText("PlayerNames", rows.transform, new Vector3(-14f, 14f, 0f));
		hardcoreMenu.playerTimes = MenuText("PlayerTimes", rows.transform, new Vector3(14f, 14f, 0f));
		// NameChecker sits at y 40, above the 28 units the main camera shows on either side of its
		// centre.
		hardcoreMenu.playerNameTextChecker = MenuText("NameChecker", board.transform, new Vector3(0f, 40f, 0f));
		hardcoreMenu.bgSprites = new tk2dAnimatedSprite[15];
		// The 15 row backgrounds step down 2 units from y 14, at z 1, behind the name and time
		// texts at z 0.
		for (int i = 0; i < 15; i++) hardcoreMenu.bgSprites[i] = Obj("RowBG" + i, rows.transform, new Vector3(0f, 14f - 2f * i, 1f)).AddComponent<tk2dAnimatedSprite>();
		GameObject boardBack = MenuButton("HardcoreBack", board.transform, new Vector3(-35f, -21f, 0f), board, "GoBack", 0);

		startMenu.settingsMenu = settings;
		startMenu.extrasMenu = extras;
		startMenu.extrasHardcore = board;

		// Level selection: one parent of level buttons per world, world arrows, the stats panels.
		GameObject selection = new GameObject("LevelSelection");
		// Like the panels, the selection is switched off before its scripts are added, so their
		// Awake waits until it is first shown.
		selection.SetActive(false);
		LevelSelection levelSelection = selection.AddComponent<LevelSelection>();
		selection.AddComponent<CheatCode>();
		levelSelection.whatMenuObject = menu;
		levelSelection.domainCircleRotate = circle;
		Transform l = selection.transform;
		// The two world arrows are single objects shared by every world's grid, so each world
		// reaches the same pair.
		GameObject worldLeft = MenuButton("WorldLeft", l, new Vector3(-21f, -14f, 0f), selection, "ChangeWorld", -1);
		GameObject worldRight = MenuButton("WorldRight", l, new Vector3(-7f, -14f, 0f), selection, "ChangeWorld", 1);
		levelSelection.worldButtons = new GameObject[5];
		MenuTest[] worldGrids = new MenuTest[5];
		for (int w = 0; w < 5; w++)
		{
			GameObject world = Obj("World" + w, l, Vector3.zero);
			world.SetActive(false);
			levelSelection.worldButtons[w] = world;
			GameObject[] grid = new GameObject[8];
			// World 0 has levels 1-3 and no boss, which leaves grid cells 3 and 7 empty. Worlds
			// 1-4 fill cells 0-3 with levels 1-4, and cell 7 with the boss.
			for (int n = 1; n <= (w == 0 ? 3 : 4); n++)
			{
				// x = -35 + 14n puts level 1 at x -21 (pixel 370) and level 4 at x 21 (pixel 910).
				// The button sends PlayLevel with n.
				GameObject b = MenuButton("Level" + n, world.transform, new Vector3(-35f + 14f * n, 0f, 0f), selection, "PlayLevel", n);
				b.GetComponent<ButtonMessage>().cheatCodeButton = true;
				LevelButton lb = b.AddComponent<LevelButton>();
				lb.levelButton = n;
				lb.unFinished = Obj("Unfinished", b.transform, b.transform.position);
				lb.isFinished = Obj("Finished", b.transform, b.transform.position);
				grid[n - 1] = b;
			}
			if (w > 0)
			{
				GameObject boss = MenuButton("Level5", world.transform, new Vector3(21f, -14f, 0f), selection, "PlayLevel", 5);
				boss.GetComponent<ButtonMessage>().cheatCodeButton = true;
				boss.AddComponent<tk2dAnimatedSprite>();
				Obj("Open", boss.transform, boss.transform.position).SetActive(false);
				boss.AddComponent<BossButton>();
				grid[7] = boss;
			}
			// Cells 4 and 5 put the world arrows on row 1, columns 0 and 1, under levels 1 and 2;
			// cell 6 stays empty, and the boss fills column 3.
			grid[4] = worldLeft;
			grid[5] = worldRight;
			worldGrids[w] = MenuGrid(2, 4, grid);
		}

		LevelStatsYou you = new LevelStatsYou();
		you.levelStatsParent = Obj("StatsYou", l, new Vector3(-28f, 14f, 0f));
		Transform y0 = you.levelStatsParent.transform;
		you.levelName = MenuText("LevelName", y0, new Vector3(-28f, 21f, 0f));
		you.currentTrophy = Obj("Trophy", y0, new Vector3(-35f, 14f, 0f)).AddComponent<tk2dAnimatedSprite>();
		you.bestTime = MenuText("BestTime", y0, new Vector3(-28f, 17.5f, 0f));
		you.totalDeaths = MenuText("TotalDeaths", y0, new Vector3(-28f, 14f, 0f));
		you.parTimeSilver = MenuText("ParTimeSilver", y0, new Vector3(-28f, 10.5f, 0f));
		you.parTimeGold = MenuText("ParTimeGold", y0, new Vector3(-28f, 7f, 0f));
		you.progressSilver = Obj("ProgressSilver", y0, new Vector3(-35f, 10.5f, 0f));
		you.progressGold = Obj("ProgressGold", y0, new Vector3(-35f, 7f, 0f));
		you.levelStatsParent.SetActive(false);
		levelSelection.levelStatsYou = you;

		LevelStatsOnline online = new LevelStatsOnline();
		online.levelStatsParent = Obj("StatsOnline", l, new Vector3(28f, 14f, 0f));
		Transform o = online.levelStatsParent.transform;
		online.playerRanks = MenuText("Ranks", o, new Vector3(21f, 21f, 0f));
		online.playerNames = MenuText("Names", o, new Vector3(28f, 21f, 0f));
		online.playerTimes = MenuText("Times", o, new Vector3(38f, 21f, 0f));
		online.trophySprites = new tk2dAnimatedSprite[5];
		online.bgSprites = new tk2dAnimatedSprite[5];
		for (int i = 0; i < 5; i++)
		{
			// Each of the five online rows has a trophy at x 45 and a background at z 1, stepping
			// down 2 units from y 21.
			online.trophySprites[i] = Obj("RowTrophy" + i, o, new Vector3(45f, 21f - 2f * i, 0f)).AddComponent<tk2dAnimatedSprite>();
			online.bgSprites[i] = Obj("RowBG" + i, o, new Vector3(28f, 21f - 2f * i, 1f)).AddComponent<tk2dAnimatedSprite>();
		}
		online.levelStatsParent.SetActive(false);
		levelSelection.levelStatsOnline = online;

		whatMenu.startMenu = start;
		whatMenu.selectionMenu = selection;

		// Gamepad grids by ChangeMenu number - 1: start, settings, worlds 0-4, extras, hardcore board.
		pad.menus = new MenuTest[9];
		pad.menus[0] = MenuGrid(5, 1, startMenu.playButton, startMenu.settingsButton, startMenu.extrasButton, startMenu.hardcoreButton, startMenu.exitButton);
		// This grid is 12 rows by 1 column, matching settingsButtons.Length, so the ten options
		// come first, then Apply and Cancel.
		pad.menus[1] = MenuGrid(settingsButtons.Length, 1, settingsButtons);
		// World w uses menu w + 2, so world 0 is index 2 and world 4 is index 6.
		for (int w = 0; w < 5; w++) pad.menus[w + 2] = worldGrids[w];
		pad.menus[7] = MenuGrid(3, 1, extrasBack, credits, extrasMenu.hardcoreButton);
		pad.menus[8] = MenuGrid(1, 1, boardBack);
	}
}
