// Levels 1 (intro) and 3 (loading scene and results).
using UnityEngine;

public static partial class Levels
{
	// The GUI camera (orthographic, 72 pixels a unit on the 1280x720 screen, centre at pixel 640,360)
	// that MousePointerMenu finds by name and RaycastButton casts the clicks through.
	static void BootGuiCamera()
	{
		MainCamera("GUI", null, new Vector3(0f, 0f, -10f), 5f).AddComponent<RaycastButton>();
	}

	static GameObject BootButton(string name, Transform parent, Vector3 position, GameObject receiver, string message, int var)
	{
		return Button(name, parent, position, receiver, message, var, new Vector3(2f, 1f, 1f));
	}

	// The mouse pointer drawn in the system cursor's place, shown when the buttons take clicks.
	static GameObject BootCursor()
	{
		GameObject cursor = new GameObject("Cursor");
		cursor.AddComponent<MeshRenderer>();
		cursor.AddComponent<MousePointerMenu>();
		cursor.SetActive(false);
		return cursor;
	}

	// Logos, then on a first run the language picker: arrows at pixels (352,216) and (928,216),
	// OK at (640,108); the stick and joystick button 0 go through GamePadSelection.
	static void Intro()
	{
		BootGuiCamera();
		GameObject introObject = new GameObject("Intro");
		introObject.AddComponent<AudioSource>();
		global::Intro intro = introObject.AddComponent<global::Intro>();

		GameObject unityLogo = Obj("UnityLogo", null, Vector3.zero);
		unityLogo.AddComponent<tk2dSprite>();
		intro.unityLogo = unityLogo.AddComponent<AlphaFade>();
		GameObject logo = Obj("SelnoviaLogo", null, new Vector3(0f, 1f, 0f));
		intro.selnoviaLogo = logo.AddComponent<tk2dAnimatedSprite>();
		logo.AddComponent<AlphaFade>();
		GameObject gamesLogo = Obj("SelnoviaGamesLogo", null, new Vector3(0f, -1f, 0f));
		intro.selnoviaGamesLogo = gamesLogo.AddComponent<tk2dAnimatedSprite>();
		gamesLogo.AddComponent<AlphaFade>();

		GameObject selection = Obj("LanguageSelection", null, Vector3.zero);
		TextMesh langText = Obj("LangText", selection.transform, new Vector3(0f, -2f, 0f)).AddComponent<TextMesh>();
		langText.font = (Font)Resources.Load("SelnoviaFont", typeof(Font));
		langText.fontSize = 70;
		intro.langText = langText;
		GameObject left = BootButton("ArrowLeft", selection.transform, new Vector3(-4f, -2f, 0f), introObject, "ChangeLanguage", -1);
		GameObject ok = BootButton("Ok", selection.transform, new Vector3(0f, -3.5f, 0f), introObject, "Finish", 0);
		GameObject right = BootButton("ArrowRight", selection.transform, new Vector3(4f, -2f, 0f), introObject, "ChangeLanguage", 1);
		GamePadSelection pad = selection.AddComponent<GamePadSelection>();
		MenuTest row = new MenuTest { rowsColumns = new[] { 1, 3 } };
		row.menuButtons = new[] { new MenuNavigation { objectArray = new[] { left, ok, right } } };
		pad.menus = new[] { row };
		selection.SetActive(false);
		intro.languageSelection = selection;
		intro.cursorObject = BootCursor();
	}

	// The world's loading animation, or after a finished level the results with Continue at pixel
	// (928,144) and Restart at (352,144) (the stick and joystick button 0 in gamepad mode).
	static void Loading()
	{
		BootGuiCamera();
		GameObject sceneObject = new GameObject("LoadingScene");
		LoadingScene scene = sceneObject.AddComponent<LoadingScene>();
		scene.loadingGraphics = Obj("LoadingGraphics", null, Vector3.zero).AddComponent<tk2dAnimatedSprite>();

		LoadingScene.YourStats stats = new LoadingScene.YourStats();
		GameObject parent = Obj("YourStats", null, Vector3.zero);
		Transform p = parent.transform;
		stats.levelStatsParent = parent;
		stats.newHighscore = Obj("NewHighscore", p, new Vector3(0f, 3f, 0f));
		stats.lastTime = Obj("LastTime", p, new Vector3(0f, 3f, 0f));
		stats.lastTimeValue = Obj("LastTimeValue", stats.lastTime.transform, new Vector3(2f, 3f, 0f)).AddComponent<TextMesh>();
		stats.levelName = Obj("LevelName", p, new Vector3(0f, 4f, 0f)).AddComponent<TextMesh>();
		stats.currentTrophy = Obj("Trophy", p, new Vector3(-4f, 1f, 0f)).AddComponent<tk2dAnimatedSprite>();
		stats.bestTime = Obj("BestTime", p, new Vector3(0f, 2f, 0f)).AddComponent<TextMesh>();
		stats.parTimeSilver = Obj("ParTimeSilver", p, new Vector3(0f, 1f, 0f)).AddComponent<TextMesh>();
		stats.parTimeGold = Obj("ParTimeGold", p, new Vector3(0f, 0f, 0f)).AddComponent<TextMesh>();
		stats.progressSilver = Obj("ProgressSilver", p, new Vector3(-2f, 1f, 0f));
		stats.progressGold = Obj("ProgressGold", p, new Vector3(-2f, 0f, 0f));
		stats.newHighscore.SetActive(false);
		stats.lastTime.SetActive(false);
		stats.progressSilver.SetActive(false);
		stats.progressGold.SetActive(false);
		parent.SetActive(false);
		scene.yourStats = stats;

		scene.theButtons = new[]
		{
			BootButton("Continue", null, new Vector3(4f, -3f, 0f), sceneObject, "DoneDisplaying", 0),
			BootButton("Restart", null, new Vector3(-4f, -3f, 0f), sceneObject, "RestartLevel", 0)
		};
		scene.cursorObject = BootCursor();
	}
}
