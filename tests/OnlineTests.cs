using System;
using System.Linq;
using ManagedSteam;
using UnityEngine;
using Xunit;

// J16 online leaderboards and achievements on the Steam stand-in, J17 the one-life hardcore run.
public class OnlineTests : EngineTest, IDisposable
{
	const ulong Ann = 1001, Bob = 1002;

	public OnlineTests() { Steam.StandInReset(); }

	// Steam's servers outlive the engine reset: other test classes get a running Steam with no boards.
	void IDisposable.Dispose() { Dispose(); Steam.StandInReset(); }

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.RunFrames(1);
		return done();
	}

	// The session object as the menu first makes it; seed runs once Steam is up, before the first download.
	static GameInfo Boot(Action<ulong> seed)
	{
		GameInfo info = GameInfo.Instance;
		seed(Steamworks.SteamInterface == null ? 0 : Steamworks.SteamInterface.User.GetSteamID().AsUInt64);
		Engine.RunFrames(2);
		return info;
	}

	static bool Idle(GameInfo info) { return info.highScoreInterface.newStatsDownloaded && !info.highScoreInterface.IsDownloading(); }

	// A level whose player stands off the finish trigger with its controls off; Walk() puts him in it.
	static void Level()
	{
		GameInfo.Instance.LevelStartTime = Time.time;
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject player = new GameObject("Aaru");
		player.tag = "Player";
		player.transform.position = new Vector3(-20f, 0f, 0f);
		player.AddComponent<CharacterController>();
		foreach (Type t in new[] { typeof(CharacterMotor), typeof(AaruShoot), typeof(AaruTeleport), typeof(AaruChargeRotate) })
			((Behaviour)player.AddComponent(t)).enabled = false;
		player.AddComponent<Aaru>();
		GameObject goal = new GameObject("Finish");
		goal.AddComponent<BoxCollider>().isTrigger = true;
		goal.AddComponent<FinishLevel>();
	}

	static void Walk() { GameObject.FindWithTag("Player").transform.position = GameObject.Find("Finish").transform.position; }

	static (string, int, int) Entry(AaruHighScoresInterface.ScoreEntry e) { return (e.userId, e.score, e.rank); }

	// Loads the level, lets the player run for the given time and walks him into the finish; returns the time it took.
	static int FinishIn(float seconds)
	{
		Engine.LoadLevelNow(11);
		Engine.RunSeconds(seconds);
		Walk();
		Engine.RunFrames(2);
		return GameInfo.Instance.LastLevelTime;
	}

	[Fact]
	public void SteamBoardsDownloadUploadBestTimeAndSetAchievements()
	{
		GameInfo info = Boot(me =>
		{
			Steam.StandInAddUser(Ann, "Ann", true);
			Steam.StandInAddUser(Bob, "Bob", false);
			Steam.StandInSetScore("day_5", Bob, 6000);
			Steam.StandInSetScore("day_5", Ann, 7000);
			for (ulong u = 1003; u <= 1005; u++) Steam.StandInSetScore("day_5", u, 6000 + (int)u);
			Steam.StandInSetScore("day_5", me, 9000);
			Steam.StandInSetScore("day_5", 1006, 9900);
			Steam.StandInSetScore("dawn_1", Ann, 5000);
		});
		AaruHighScoresInterface boards = info.highScoreInterface;
		Assert.True(RunUntil(() => Idle(info), 30f));
		string me = info.UserName;
		Assert.Equal(new[] { Bob + "", Ann + "", "1003", "1004", "1005" }, boards.mLeaderboardsGlobal["day_5"].Select(e => e.userId));
		Assert.Equal(new[] { "1004", "1005", me, "1006" }, boards.mLeaderboardsGlobalAroundUser["day_5"].Select(e => e.userId));
		Assert.Equal(new[] { Ann + "", me }, boards.mLeaderboardsFriends["day_5"].Select(e => e.userId));
		Assert.Equal(Ann + "", boards.mLeaderboardsGlobal["dawn_1"].Single().userId);
		Assert.Equal("Ann", boards.ParseUserId(Ann + ""));

		// The last day level, the first four already under their gold par times.
		info.WorldSelected = 1;
		info.LevelSelected = 5;
		for (int i = 0; i < 4; i++) { info.DomainDay[i] = 1; info.offlineHighScores.AddHighScore(50000, "day_" + (i + 1)); }
		Engine.AddLevel(3, "Loading", () => { });
		Engine.AddLevel(11, "day_5", Level);
		int best = FinishIn(3f);
		Assert.InRange(best, 3000, 3100);
		// The refreshed boards come from the server: Bob is around the user only once the new time is ranked there.
		Assert.True(RunUntil(() => boards.mLeaderboardsGlobalAroundUser["day_5"].Any(e => e.userId == Bob + ""), 5f));
		Assert.Equal((me, best, 1), Entry(boards.mLeaderboardsGlobal["day_5"][0]));
		Assert.Equal(new[] { me, Bob + "", Ann + "" }, boards.mLeaderboardsGlobalAroundUser["day_5"].Take(3).Select(e => e.userId));
		// A slower finish leaves the best time on the boards.
		FinishIn(4f);
		Engine.RunSeconds(2f);
		Assert.Equal((me, best, 1), Entry(boards.mLeaderboardsGlobal["day_5"][0]));
		Assert.Equal(new[] { "day_gold", "day_silver", "day_bronze" }, Steam.StandInAchievements);
		Assert.Empty(Debug.Errors);
	}

	// The ranking rule: an upload is ranked into the boards held at once, before Steam answers; a full board drops its last.
	[Fact]
	public void UploadRanksTheTimeIntoTheBoardsKeptAndTrimsThem()
	{
		GameInfo info = Boot(me =>
		{
			Steam.StandInAddUser(Ann, "Ann", true);
			int[] times = { 6000, 7000, 8000, 8500, 9000, 9500 };
			for (int i = 0; i < times.Length; i++) Steam.StandInSetScore("day_1", Bob - 1 + (ulong)i, times[i]);
		});
		Assert.True(RunUntil(() => Idle(info), 30f));
		AaruHighScoresInterface boards = info.highScoreInterface;
		string me = info.UserName;
		boards.UploadScore(7500, "day_1");
		Assert.Equal(new[] { (Ann + "", 6000, 1), (Bob + "", 7000, 2), (me, 7500, 3), ("1003", 8000, 4), ("1004", 8500, 5) }, boards.mLeaderboardsGlobal["day_1"].Select(Entry));
		Assert.Equal(new[] { (Ann + "", 6000, 1), (me, 7500, 2) }, boards.mLeaderboardsFriends["day_1"].Select(Entry));
		Assert.Equal(new[] { (me, 7500, 0) }, boards.mLeaderboardsGlobalAroundUser["day_1"].Select(Entry));
		// A better time moves the player's own entry up past the ones it now beats.
		boards.UploadScore(6500, "day_1");
		Assert.Equal(new[] { (Ann + "", 6000, 1), (me, 6500, 2), (Bob + "", 7000, 3), ("1003", 8000, 4), ("1004", 8500, 5) }, boards.mLeaderboardsGlobal["day_1"].Select(Entry));
	}

	// Steam stopping for a while: the status asked meanwhile is offline, and the boards are not set up again.
	[Fact]
	public void SteamStoppingForAWhileLeavesOneSetOfBoardCallbacks()
	{
		GameInfo info = Boot(me => Steam.StandInSetScore("day_1", Ann, 6000));
		Assert.True(RunUntil(() => Idle(info), 30f));
		Steam.StandInRunning = false;
		Assert.False(info.OnlineScores());
		Assert.False(info.OnlineScores());
		Steam.StandInRunning = true;
		info.highScoreInterface.UploadScore(7500, "day_1");
		Assert.True(RunUntil(() => Idle(info), 30f));
		Assert.Equal(new[] { (Ann + "", 6000, 1), (info.UserName, 7500, 2) }, info.highScoreInterface.mLeaderboardsGlobal["day_1"].Select(Entry));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WithoutSteamTheGameStaysOfflineAndCarriesOn()
	{
		Steam.StandInRunning = false;
		GameInfo info = Boot(me => { });
		Assert.Equal(2, Debug.Errors.Count);
		Assert.All(Debug.Errors, e => Assert.Contains("not running", e));
		Debug.Errors.Clear();
		Assert.False(info.OnlineScores());
		info.WorldSelected = 1;
		info.LevelSelected = 5;
		Engine.AddLevel(3, "Loading", () => { });
		Engine.AddLevel(11, "day_5", Level);
		int time = FinishIn(3f);
		Assert.Equal(time, info.offlineHighScores.GetHighScoreForMap("day_5"));
		Assert.True(RunUntil(() => Application.loadedLevel == 3, 5f));
		Assert.Equal(2, info.LevelToLoad);
		Assert.Empty(Steam.StandInAchievements);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void HardcoreMenuPagesThroughTheHardcoreBoard()
	{
		// The menu reads a hardcore score as a yyyymmdd date, so the seeded scores have 8 digits.
		GameInfo info = Boot(me =>
		{
			for (int i = 1; i <= 140; i++)
			{
				Steam.StandInAddUser((ulong)(2000 + i), "P" + i.ToString("00"), false);
				Steam.StandInSetScore("hardcore", (ulong)(2000 + i), 20240000 + i);
			}
		});
		Assert.True(RunUntil(() => Idle(info), 30f));
		HardcoreMenu menu = null;
		Engine.Build(() =>
		{
			GameObject stats = new GameObject("Stats");
			Func<string, TextMesh> text = n =>
			{
				GameObject g = new GameObject(n);
				g.transform.parent = stats.transform;
				g.AddComponent<MeshRenderer>();
				return g.AddComponent<TextMesh>();
			};
			menu = new GameObject("HardcoreMenu").AddComponent<HardcoreMenu>();
			menu.playerNames = text("Names");
			menu.playerTimes = text("Times");
			menu.playerNameTextChecker = text("NameChecker");
			menu.bgSprites = Enumerable.Range(0, 15).Select(i => new GameObject("Row" + i).AddComponent<tk2dAnimatedSprite>()).ToArray();
		});
		Engine.RunSeconds(1.5f);
		Assert.Equal(Enumerable.Range(1, 15).Select(i => "P" + i.ToString("00")), Names(menu));
		menu.SendMessage("NextPage", 1);
		Engine.RunSeconds(1.5f);
		Assert.Equal(Enumerable.Range(16, 15).Select(i => "P" + i), Names(menu));
		// The tenth page ("hardcore_10") starts at rank 135; there is no eleventh.
		for (int page = 3; page <= 11; page++)
		{
			menu.SendMessage("NextPage", 1);
			Engine.RunSeconds(1.5f);
		}
		Assert.Equal(Enumerable.Range(136, 5).Select(i => "P" + i), Names(menu));
		Assert.Empty(Debug.Errors);
	}

	// Steam answers only when the Steamworks component pumps Steam.Update each frame; switching it off
	// holds the board request in flight, as a slow server would, across the indicator's 2 s checks.
	[Fact]
	public void DownloadingIndicatorLoopsItsDotsWhileADownloadRunsAndStopsAfterItEnds()
	{
		GameInfo info = Boot(me => Steam.StandInSetScore("day_1", me, 9000));
		tk2dAnimatedSprite dots = null;
		Engine.Build(() =>
		{
			dots = new GameObject("Downloading").AddComponent<tk2dAnimatedSprite>();
			tk2dSpriteAnimationFrame[] frames = { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() };
			tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = "LoadingDot", fps = 6f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = frames };
			dots.anim = new tk2dSpriteAnimation { clips = new[] { clip } };
			dots.gameObject.AddComponent<DownloadingIndicator>();
		});
		Steamworks pump = info.GetComponent<Steamworks>();
		Assert.True(RunUntil(() => info.highScoreInterface.IsDownloading(), 1f));
		pump.enabled = false;
		Engine.RunSeconds(1.9f);
		Assert.False(dots.IsPlaying("LoadingDot"));
		// The first check starts the half-second clip; each run's end plays it again while the download lasts.
		Engine.RunSeconds(0.2f);
		for (int i = 0; i < 180; i++)
		{
			Assert.True(dots.IsPlaying("LoadingDot"), "frame " + i);
			Engine.RunFrames(1);
		}
		pump.enabled = true;
		Assert.True(RunUntil(() => Idle(info), 30f));
		// The next check sees no download: the clip ends after its current run and is not played again.
		Engine.RunSeconds(2.6f);
		Assert.False(dots.IsPlaying("LoadingDot"));
		Assert.True(info.highScoreInterface.mLeaderboardsGlobal["day_1"].Any());
		Assert.Empty(Debug.Errors);
	}

	static string[] Names(HardcoreMenu menu) { return menu.playerNames.text.Split('\n').Where(n => n != "").ToArray(); }

	// The menu with the hardcore button, the loading scene and the levels of the four worlds.
	static void Menu()
	{
		GameObject cameras = new GameObject("Cameras");
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.parent = cameras.transform;
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFullscreenEffects>();
		StartMenu menu = new GameObject("StartMenu").AddComponent<StartMenu>();
		menu.hardcoreButton = new GameObject("HardcoreButton");
		menu.settingsMenu = new GameObject("Settings");
		menu.extrasMenu = new GameObject("Extras");
		menu.domainCircleRotate = new GameObject("DomainCircle").AddComponent<RotateToDegrees>();
	}

	// No results panel: a loading scene that showed results would fail here and wait for a button.
	static void Loading()
	{
		LoadingScene loading = new GameObject("Loading").AddComponent<LoadingScene>();
		loading.loadingGraphics = loading.gameObject.AddComponent<tk2dAnimatedSprite>();
	}

	static GameObject[] pauseButtons;
	static GameObject sign;

	static void HardcoreLevel()
	{
		Level();
		PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
		pause.theButtons = pauseButtons = new[] { new GameObject("Resume"), new GameObject("Restart"), new GameObject("Exit") };
		GameObject.Find("Finish").GetComponent<FinishLevel>().pauseMenu = pause.gameObject;
		HardcoreObject hidden = new GameObject("NotInHardcore").AddComponent<HardcoreObject>();
		hidden.playingHardcore = true;
		hidden.enableObject = false;
		sign = hidden.gameObject;
	}

	[Fact]
	public void HardcoreRunChainsTheLevelsAndEndsOnDeathOrWithTheDayOnTheBoard()
	{
		GameInfo info = Boot(me => { });
		Assert.True(RunUntil(() => Idle(info), 30f));
		info.GameDifficulty = 2;
		info.DomainDawn[4] = 1;
		Engine.AddLevel(2, "Menu", Menu);
		Engine.AddLevel(3, "Loading", Loading);
		for (int l = 7; l <= 26; l++) Engine.AddLevel(l, "Level" + l, HardcoreLevel);
		Engine.LoadLevelNow(2);
		Engine.RunSeconds(1f);

		// A death in the first level ends the run: back to the menu on the old difficulty.
		GameObject.Find("StartMenu").SendMessage("PlayHardcore");
		Assert.True(RunUntil(() => Application.loadedLevel == 7, 5f));
		Assert.Equal((3, 1, 1), (info.GameDifficulty, info.WorldSelected, info.LevelSelected));
		Assert.Equal(new[] { true, false, false }, pauseButtons.Select(b => b.activeSelf));
		Assert.False(sign.activeSelf);
		// What PlayerMod does when its death screen ends on difficulty 3.
		((HardcoreMode)UnityEngine.Object.FindObjectOfType(typeof(HardcoreMode))).Death();
		Assert.True(RunUntil(() => Application.loadedLevel == 2, 5f));
		Assert.Equal(2, info.GameDifficulty);
		Assert.Null(info.GetComponent<HardcoreMode>());

		// A whole run: each finish goes on to the next level through the loading scene, no results shown.
		GameObject.Find("StartMenu").SendMessage("PlayHardcore");
		for (int l = 7; l <= 26; l++)
		{
			Assert.True(RunUntil(() => Application.loadedLevel == l, 5f), "level " + l);
			Engine.RunSeconds(1f);
			Walk();
			Engine.RunFrames(2);
		}
		Assert.True(RunUntil(() => Application.loadedLevel == 2, 5f));
		Assert.Equal(2, info.GameDifficulty);
		Assert.Null(info.GetComponent<HardcoreMode>());
		AaruHighScoresInterface boards = info.highScoreInterface;
		// The day of the run is on the server: the refreshed board around the user ranks it 1 (the local record before upload says 0).
		Assert.True(RunUntil(() => boards.mLeaderboardsGlobalAroundUser["hardcore"].Any(e => e.userId == info.UserName && e.rank == 1), 30f));
		Assert.Equal(int.Parse(System.DateTime.Now.ToString("yyyyMMdd")), boards.mLeaderboardsGlobal["hardcore"].Single().score);
		Assert.Empty(Debug.Errors);
	}
}
