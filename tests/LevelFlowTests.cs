using UnityEngine;
using Xunit;

// Death, checkpoints, finishing and pausing in level 4 (play/LevelsPlayer.cs).
public class LevelFlowTests : PlayerLevelTest
{
	// Waits for the level to reload after a death: the old player is gone, a new one stands.
	static void ReloadedPlayer(Aaru before)
	{
		Assert.True(RunUntil(() => !before && Aaru.Instance.GetComponent<CharacterMotor>().enabled, 3f));
	}

	static void RunRightInto(float fromX, float seconds)
	{
		Aaru.Instance.SetPosition(new Vector3(fromX, 1f, 0f));
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(seconds);
		Input.SetAxis("MovementHorizontal", 0f);
	}

	// J12: the death zone sends Death to PlayerMod; the death plays, the death screen runs and the
	// level reloads with JustDied and the death count carried over.
	[Fact]
	public void DeathZoneKillsThePlayerAndTheLevelReloadsCountingTheDeath()
	{
		StartLevel();
		Aaru before = Aaru.Instance;
		RunRightInto(17f, 0.5f);
		Assert.True(GameInfo.Instance.JustDied);
		Assert.Equal(1, GameInfo.Instance.DeathCount);
		Assert.Equal("Death", BodyClip());
		Assert.Equal("Untagged", before.tag);
		Assert.False(before.GetComponent<CharacterMotor>().enabled);
		Assert.Equal("DeathScreenBegin", GameObject.Find("DeathScreen").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);

		Assert.True(RunUntil(() => !before, 2f));
		Assert.Equal(4, Application.loadedLevel);
		Assert.True(GameInfo.Instance.JustDied);
		Assert.Equal(1, GameInfo.Instance.DeathCount);
		Assert.Equal(new Vector3(0f, 1f, 0f), Player.position);
		Engine.RunSeconds(1.5f);
		Assert.False(GameInfo.Instance.JustDied);
		Assert.Equal("DeathScreenEnd", GameObject.Find("DeathScreen").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Equal("Player", Player.tag);
		Assert.Empty(Debug.Errors);
	}

	// J12: a burning zone kills only after its timer; leaving in time stops the damage.
	[Fact]
	public void BurningZoneKillsOnlyAPlayerWhoStaysInIt()
	{
		StartLevel();
		tk2dAnimatedSprite damage = Player.Find("DamageEffects").GetComponent<tk2dAnimatedSprite>();
		RunRightInto(23f, 1f);
		Assert.True(Player.position.x > 28.5f);
		Engine.RunSeconds(0.5f);
		Assert.False(GameInfo.Instance.JustDied);
		Assert.Equal("Transparant", damage.CurrentClip.name);

		Aaru.Instance.SetPosition(new Vector3(27f, 1f, 0f));
		Engine.RunSeconds(0.3f);
		Assert.Equal("Burning", damage.CurrentClip.name);
		Assert.False(GameInfo.Instance.JustDied);
		Engine.RunSeconds(0.3f);
		Assert.True(GameInfo.Instance.JustDied);
	}

	// J12: while unkillable, two overlapping burning zones end the burn after its timer; after
	// leaving both, a new burn turns the fullscreen effect on again and kills.
	[Fact]
	public void AnUnkillableBurnFromTwoZonesEndsAndTheNextBurnShowsItsEffect()
	{
		StartLevel();
		tk2dAnimatedSprite damage = Player.Find("DamageEffects").GetComponent<tk2dAnimatedSprite>();
		Object.Instantiate(GameObject.Find("BurningZone"));
		Player.SendMessage("UnKillable");
		Aaru.Instance.SetPosition(new Vector3(27f, 1f, 0f));
		Engine.RunSeconds(0.3f);
		Assert.Equal("Burning", damage.CurrentClip.name);
		Engine.RunSeconds(0.4f);
		Assert.Equal("Transparant", damage.CurrentClip.name);

		Aaru.Instance.SetPosition(new Vector3(23f, 1f, 0f));
		Engine.RunSeconds(0.2f);
		Player.SendMessage("Killable");
		Aaru.Instance.SetPosition(new Vector3(27f, 1f, 0f));
		Engine.RunSeconds(0.1f);
		Assert.True(AudioController.IsPlaying("burningScreenLong2"));
		Engine.RunSeconds(0.5f);
		Assert.True(GameInfo.Instance.JustDied);
	}

	// J13: touching the checkpoint saves its number; after a death the player starts there and the
	// objects tied to the checkpoint follow the number.
	[Fact]
	public void AfterADeathThePlayerStartsAtTheCheckpointItTouched()
	{
		StartLevel();
		Assert.NotNull(GameObject.Find("BeforeCheckPointOnly"));
		Assert.Null(GameObject.Find("LiftStopAnimation"));
		Aaru before = Aaru.Instance;
		Input.SetAxis("MovementHorizontal", 1f);
		Assert.True(RunUntil(() => GameInfo.Instance.CheckPointNumber == 1, 3f));
		Assert.True(RunUntil(() => GameInfo.Instance.JustDied, 2f));
		Input.SetAxis("MovementHorizontal", 0f);

		ReloadedPlayer(before);
		Engine.RunSeconds(0.2f);
		Assert.Equal(new Vector3(14f, 1f, 0f), Player.position);
		Assert.Equal(1, GameInfo.Instance.CheckPointNumber);
		Assert.Null(GameObject.Find("BeforeCheckPointOnly"));
		Assert.NotNull(GameObject.Find("LiftStopAnimation"));
		Assert.False(GameObject.Find("CheckPointZone").GetComponent<Collider>().enabled);
	}

	// J13: a newly touched checkpoint whose sprite has its one Activated child shows it after the
	// sprite's animation, as a reload does.
	[Fact]
	public void ANewCheckpointShowsItsActivatedObject()
	{
		StartLevel();
		RunRightInto(14f, 0.1f);
		Assert.Equal(1, GameInfo.Instance.CheckPointNumber);
		Engine.RunSeconds(0.8f);
		Assert.NotNull(GameObject.Find("Activated"));
		Assert.False(GameObject.Find("CheckPointSprite").renderer.enabled);
	}

	// J13: at difficulty 2 the checkpoints are ignored and the level starts from the spawn.
	[Fact]
	public void AtDifficultyTwoTheLevelStartsFromTheSpawn()
	{
		GameInfo.Instance.GameDifficulty = 2;
		GameInfo.Instance.CheckPointNumber = 1;
		StartLevel();
		Assert.Null(GameObject.Find("Checkpoints"));
		Assert.Equal(new Vector3(0f, 1f, 0f), Player.position);
	}

	// Runs from a point into the finish trigger (the timer starts with the first input).
	static void FinishFrom(float x)
	{
		RunRightInto(x, 0f);
		Input.SetAxis("MovementHorizontal", 1f);
		Assert.True(RunUntil(() => GameInfo.Instance.JustFinishedLevel, 3f));
		Input.SetAxis("MovementHorizontal", 0f);
	}

	// J14: the finish trigger marks the level finished, keeps the timer's time as the best and the
	// deaths in offlscore.xml, puts the time on the leaderboard and goes to the loading scene with
	// the menu to load next.
	[Fact]
	public void FinishTriggerRecordsTheLevelAndGoesToTheLoadingScene()
	{
		StartLevel();
		FinishFrom(40f);
		GameInfo info = GameInfo.Instance;
		Assert.Equal(1, info.DomainTut[0]);
		Assert.True(info.SaveProgression);
		Assert.True(info.NewHighscore);
		Assert.InRange(info.LastLevelTime, 200, 800);
		Assert.Equal(4, info.LastLevel);
		AaruStatisticsOffline fromFile = new AaruStatisticsOffline();
		Assert.Equal(info.LastLevelTime, fromFile.GetHighScoreForMap("tut_1"));
		Assert.Equal(0, fromFile.GetDeathCountForMap("tut_1"));
		Assert.Contains(info.highScoreInterface.mLeaderboardsGlobal["tut_1"], e => e.userId == info.UserName && e.score == info.LastLevelTime);
		Assert.Equal("Untagged", Player.tag);

		Assert.True(RunUntil(() => Application.loadedLevel == 3, 4f));
		Assert.Equal(2, info.LevelToLoad);
		Assert.Equal(0, info.CheckPointNumber);
		Assert.Empty(Debug.Errors);
	}

	// J14: a slower finish of a finished level keeps the old best time and saves no progression.
	[Fact]
	public void ASlowerSecondFinishIsNoNewBestAndSavesNoProgression()
	{
		StartLevel();
		FinishFrom(40f);
		int best = GameInfo.Instance.LastLevelTime;
		GameInfo.Instance.JustFinishedLevel = false;
		GameInfo.Instance.NewHighscore = false;
		StartLevel();
		FinishFrom(37f);
		Assert.True(GameInfo.Instance.LastLevelTime > best);
		Assert.False(GameInfo.Instance.NewHighscore);
		Assert.False(GameInfo.Instance.SaveProgression);
		Assert.Equal(best, new AaruStatisticsOffline().GetHighScoreForMap("tut_1"));
	}

	// J14: finishing the last level of the tutorial world unlocks its cutscene once.
	[Fact]
	public void FinishingTheWholeWorldGoesToItsCutscene()
	{
		GameInfo.Instance.DomainTut = new[] { 1, 1, 0 };
		GameInfo.Instance.WorldSelected = 0;
		GameInfo.Instance.LevelSelected = 3;
		Engine.LoadLevelNow(4);
		Engine.RunSeconds(1.5f);
		FinishFrom(40f);
		Assert.True(RunUntil(() => Application.loadedLevel == 28, 4f));
	}

	static void Click(GameObject button)
	{
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(button.transform.position));
		Engine.Step();
		Input.PressKey(KeyCode.Mouse0);
		Engine.RunFrames(2);
	}

	// J15: Esc opens the pause menu and stops time; Resume gives time and control back.
	[Fact]
	public void EscPausesTheGameAndResumeContinuesIt()
	{
		StartLevel();
		Engine.RunSeconds(0.2f);
		Input.PressButton("Esc");
		Engine.RunFrames(3);
		GameObject menu = Camera.main.transform.Find("PauseMenu").gameObject;
		Assert.True(menu.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Aaru.Instance.CanStartRunning());
		Vector3 at = Player.position;
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(0.5f);
		Assert.Equal(at, Player.position);

		Click(menu.transform.Find("Resume").gameObject);
		Assert.False(menu.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Engine.RunSeconds(0.3f);
		Assert.True(Player.position.x > at.x + 1f);
		Assert.Empty(Debug.Errors);
	}

	// J15: Restart after a death goes through the loading scene back to this level and adds the
	// attempt's deaths to the offline statistics.
	[Fact]
	public void RestartFromThePauseMenuReloadsTheLevelCountingTheDeaths()
	{
		StartLevel();
		Aaru before = Aaru.Instance;
		RunRightInto(17f, 0.5f);
		ReloadedPlayer(before);
		Engine.RunSeconds(1.6f);
		Input.PressButton("Esc");
		Engine.RunFrames(3);
		Click(Camera.main.transform.Find("PauseMenu/RestartLevel").gameObject);
		Assert.Equal(1, new AaruStatisticsOffline().GetDeathCountForMap("tut_1"));
		Assert.True(RunUntil(() => Application.loadedLevel == 3, 2f));
		Assert.Equal(4, GameInfo.Instance.LevelToLoad);
	}

	// J12: ParalyzePlayer halves the run speed for its time; a second one while paralyzed kills.
	[Fact]
	public void ParalysisSlowsThePlayerForItsTimeAndASecondOneKills()
	{
		StartLevel();
		Player.SendMessage("ParalyzePlayer", 0.5f);
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(0.4f);
		Assert.Equal(5f, Aaru.Instance.xVelocity, 3);
		Engine.RunSeconds(0.4f);
		Assert.Equal(10f, Aaru.Instance.maxXSpeed);
		Assert.False(GameInfo.Instance.JustDied);

		Player.SendMessage("ParalyzePlayer", 0.5f);
		Engine.Step();
		Player.SendMessage("ParalyzePlayer", 0.5f);
		Assert.True(GameInfo.Instance.JustDied);
	}
}
