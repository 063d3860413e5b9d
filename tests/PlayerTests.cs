using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Level 4 (play/LevelsPlayer.cs) started as the menu would: world 0, level 1, then the level loads.
public abstract class PlayerLevelTest : EngineTest
{
	protected PlayerLevelTest() { ManagedSteam.Steam.StandInReset(); }

	protected static Transform Player { get { return Aaru.Instance.transform; } }

	protected static void StartLevel()
	{
		GameInfo.Instance.WorldSelected = 0;
		GameInfo.Instance.LevelSelected = 1;
		Engine.LoadLevelNow(4);
		Engine.RunSeconds(1.5f);
	}

	// Points the mouse at a world point, as the player would aim.
	protected static void MouseAt(Vector3 world)
	{
		Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
	}

	// Holds an input axis for the given time, then lets it go.
	protected static void Press(string axis, float seconds = 0.1f)
	{
		Input.SetAxis(axis, 1f);
		Engine.RunSeconds(seconds);
		Input.SetAxis(axis, 0f);
		Engine.Step();
	}

	protected static string BodyClip()
	{
		tk2dSpriteAnimationClip clip = Player.Find("Graphics/Body").GetComponent<tk2dAnimatedSprite>().CurrentClip;
		return clip == null ? "" : clip.name;
	}

	// Runs frames until the condition holds (or the time runs out) and says whether it held.
	protected static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60f; i++)
		{
			if (condition()) return true;
			Engine.Step();
		}
		return condition();
	}
}

public class PlayerTests : PlayerLevelTest
{
	// Issue 5 and J8: through Controller2D, CharacterMotor and Aaru.
	[Fact]
	public void HeldAxisRunsThePlayerAndJumpLiftsItUntilItLandsAndAWallStopsIt()
	{
		StartLevel();
		MouseAt(Player.position + Vector3.right * 5f);
		float startX = Player.position.x;
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(0.5f);
		Assert.True(Player.position.x > startX + 2f);
		Assert.True(Aaru.Instance.Grounded);
		Assert.Equal("Run", BodyClip());

		Aaru.Instance.HasLandedAfterCharge = false;
		List<string> clips = new List<string>();
		float top = Player.position.y;
		Input.SetAxis("Jump", 1f);
		bool landed = RunUntil(() =>
		{
			top = Mathf.Max(top, Player.position.y);
			if (clips.Count == 0 || clips[clips.Count - 1] != BodyClip()) clips.Add(BodyClip());
			return clips.Contains("Jump") && Aaru.Instance.Grounded;
		}, 2f);
		Input.SetAxis("Jump", 0f);
		Assert.True(landed);
		Assert.True(top > 4f);
		Assert.Equal(1f, Player.position.y, 3);
		Assert.True(Aaru.Instance.HasLandedAfterCharge);
		Assert.Equal(new[] { "Run", "Jump", "Fall", "Land" }, clips);

		Input.SetAxis("MovementHorizontal", -1f);
		Engine.RunSeconds(3f);
		Assert.Equal(-7.5f, Player.position.x, 3);
		Assert.Equal(0f, Aaru.Instance.xVelocity);
		Assert.Empty(Debug.Errors);
	}

	// J9: the mouse aims, a Shoot press fires the orb along the aim; it stops at a wall, and an
	// orb with nothing in its way is destroyed once it is 60 units away.
	[Fact]
	public void ShootFiresTheOrbTowardTheMouseItStopsAtAWallAndDiesPastItsRange()
	{
		StartLevel();
		GameObject ballAlive = GameObject.Find("Cursor").transform.Find("BallAlive").gameObject;
		MouseAt(Player.position + Vector3.right * 5f);
		Engine.Step();
		Press("Shoot");
		GameObject orb = GameObject.Find("Bullet(Clone)");
		Assert.NotNull(orb);
		Assert.True(ballAlive.activeSelf);
		Engine.RunSeconds(0.2f);
		Assert.True(orb.transform.position.x > 4f);
		Assert.Equal(1f, orb.transform.position.y, 3);
		Engine.RunSeconds(1.5f);
		Assert.Equal(34f - 0.3f, orb.transform.position.x, 3);
		Assert.Equal(0f, orb.rigidbody.velocity.magnitude);

		MouseAt(Player.position + Vector3.up * 5f);
		Engine.RunSeconds(0.6f);
		Press("Shoot");
		Assert.False(orb);
		orb = GameObject.Find("Bullet(Clone)");
		Engine.RunSeconds(1f);
		Assert.True(orb.transform.position.y > 20f);
		Assert.Equal(0f, orb.transform.position.x, 3);
		Engine.RunSeconds(1.5f);
		Assert.False(orb);
		Assert.False(ballAlive.activeSelf);
	}

	// Builds a trigger zone with a tag, for what the orb or the player meets in a test.
	static GameObject Zone(string tag, Vector3 center, Vector3 size)
	{
		GameObject go = null;
		Engine.Build(() =>
		{
			go = new GameObject(tag + "Zone");
			go.tag = tag;
			go.transform.position = center;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = true;
		});
		return go;
	}

	class DeathReceiver : MonoBehaviour
	{
		public int deaths;
		void Death() { deaths++; }
	}

	void ShootRightAndWait()
	{
		MouseAt(Player.position + Vector3.right * 5f);
		Engine.Step();
		Press("Shoot");
		Engine.RunSeconds(1.5f);
	}

	// J10: Teleport moves the player to the orb, and an enemy the orb sits in receives Death.
	[Fact]
	public void TeleportMovesThePlayerToTheOrbAndKillsTheEnemyItTouched()
	{
		StartLevel();
		GameObject enemy = Zone("Enemy", new Vector3(33f, 1f, 0f), new Vector3(2f, 2f, 2f));
		DeathReceiver receiver = enemy.AddComponent<DeathReceiver>();
		ShootRightAndWait();
		GameObject orb = GameObject.Find("Bullet(Clone)");
		Assert.Equal(33.7f, orb.transform.position.x, 3);
		Press("Teleport");
		Assert.Equal(1, receiver.deaths);
		Assert.Equal(new Vector3(33f, 1f, 0f), Player.position);
		Assert.False(orb);
		Assert.Empty(Debug.Errors);
	}

	// J10: an orb inside a TooTight spot sends ToClose; the teleport is dropped and the orb removed.
	[Fact]
	public void TeleportIntoATooTightSpotLeavesThePlayerWhereItIs()
	{
		StartLevel();
		Zone("TooTight", new Vector3(33f, 1f, 0f), new Vector3(2f, 2f, 2f));
		ShootRightAndWait();
		GameObject orb = GameObject.Find("Bullet(Clone)");
		Vector3 before = Player.position;
		Press("Teleport");
		Assert.Equal(before, Player.position);
		Assert.False(orb);
		Assert.True(Player.GetComponent<AaruTeleport>().canTeleport);
	}

	// J11: running into the breakable wall only stops the player; a Charge press dashes along the
	// aim for 0.4 s and the wall's trigger, touched while charging, breaks the wall.
	[Fact]
	public void ChargeDashesForAFractionOfASecondAndBreaksTheWallItHits()
	{
		StartLevel();
		Aaru.Instance.SetPosition(new Vector3(30f, 1f, 0f));
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(1f);
		Assert.Equal(33.5f, Player.position.x, 3);
		Assert.NotNull(GameObject.Find("BreakableWall"));

		Aaru.Instance.SetPosition(new Vector3(30f, 1f, 0f));
		Press("Charge", 1f / 60f);
		Assert.True(Aaru.Instance.IsCharging);
		Assert.True(Aaru.Instance.xVelocity > 20f);
		Assert.True(Aaru.Instance.gravity < 28f);
		Engine.RunSeconds(0.2f);
		Assert.Null(GameObject.Find("BreakableWall"));
		Engine.RunSeconds(0.25f);
		Assert.False(Aaru.Instance.IsCharging);
		Assert.Equal(28f, Aaru.Instance.gravity);
		Engine.RunSeconds(0.5f);
		Assert.True(Player.position.x > 36f);
	}

	// J11: a crumble wall the player stands on breaks after its wait and the player falls through.
	[Fact]
	public void CrumbleWallBreaksUnderThePlayer()
	{
		StartLevel();
		GameObject parent = null, solid = null, crumbling = null;
		Engine.Build(() =>
		{
			parent = new GameObject("Crumble");
			solid = new GameObject("Static");
			solid.transform.parent = parent.transform;
			solid.transform.position = new Vector3(-4f, 3.25f, 0f);
			solid.layer = 10;
			solid.AddComponent<BoxCollider>().size = new Vector3(4f, 0.5f, 2f);
			crumbling = new GameObject("Anim");
			crumbling.transform.parent = parent.transform;
			crumbling.SetActive(false);
			GameObject trigger = new GameObject("Trigger");
			trigger.transform.parent = parent.transform;
			trigger.transform.position = new Vector3(-4f, 4f, 0f);
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.size = new Vector3(4f, 1f, 2f);
			box.isTrigger = true;
			CrumbleWall crumble = trigger.AddComponent<CrumbleWall>();
			crumble.staticCrumbleWallParent = solid;
			crumble.animCrumbleWallParent = crumbling;
		});
		Aaru.Instance.SetPosition(new Vector3(-4f, 5f, 0f));
		Engine.RunSeconds(0.3f);
		Assert.True(Aaru.Instance.Grounded);
		Assert.Equal(4.5f, Player.position.y, 3);
		Engine.RunSeconds(0.2f);
		Assert.True(crumbling.activeSelf);
		Engine.RunSeconds(1f);
		Assert.False(solid);
		Assert.Equal(1f, Player.position.y, 3);
		Assert.False(parent);
	}

	// J21: the camera follows the player (CameraFocus, cameraScrolling), the zoom zone changes its
	// size through CameraModifers and back on leaving, and the black fade follows Aaru's calls.
	[Fact]
	public void CameraFollowsThePlayerZoomsInTheZoneAndFades()
	{
		StartLevel();
		Transform cam = Camera.main.transform;
		tk2dSprite black = GameObject.Find("BlackFade").GetComponent<tk2dSprite>();
		Assert.True(black.color.a <= 0f);
		Assert.Equal(11f, Camera.main.orthographicSize);

		Input.SetAxis("MovementHorizontal", 1f);
		Assert.True(RunUntil(() => Player.position.x > 8f, 2f));
		Input.SetAxis("MovementHorizontal", 0f);
		Engine.RunSeconds(2f);
		Assert.Equal(8f, Camera.main.orthographicSize);
		Assert.Equal(Player.position.x, cam.position.x, 1);
		Assert.Equal(-10f, cam.position.z);

		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunSeconds(0.5f);
		Input.SetAxis("MovementHorizontal", 0f);
		Engine.RunSeconds(0.75f);
		Assert.InRange(Camera.main.orthographicSize, 8.5f, 10.5f);
		Engine.RunSeconds(1f);
		Assert.Equal(11f, Camera.main.orthographicSize);

		Aaru.Instance.FullscreenBlackFade(true);
		Engine.RunSeconds(0.6f);
		Assert.True(black.color.a >= 1f);
	}

	static T ZoneWith<T>(Vector3 center, Vector3 size) where T : Component
	{
		T script = null;
		Engine.Build(() => script = Zone("Untagged", center, size).AddComponent<T>());
		return script;
	}

	// Holds Jump until the player is back on the ground and gives the highest point reached.
	float JumpPeak()
	{
		float top = Player.position.y;
		Input.SetAxis("Jump", 1f);
		for (int i = 0; i < 120; i++)
		{
			Engine.Step();
			top = Mathf.Max(top, Player.position.y);
			if (i > 5 && Aaru.Instance.Grounded) break;
		}
		Input.SetAxis("Jump", 0f);
		Engine.RunSeconds(0.3f);
		return top;
	}

	// J8: NoJumpTrigger switches jumping off while the player is inside; MaxYTriggerZone caps the
	// upward speed of a jump inside it.
	[Fact]
	public void NoJumpAndMaxYZonesLimitThePlayerInsideThem()
	{
		StartLevel();
		ZoneWith<NoJumpTrigger>(new Vector3(0f, 1f, 0f), new Vector3(2f, 4f, 2f));
		ZoneWith<MaxYTriggerZone>(new Vector3(-5f, 5f, 0f), new Vector3(2f, 10f, 2f));
		Engine.RunFrames(2);
		Assert.False(Aaru.Instance.CanJump);
		Assert.Equal(1f, JumpPeak(), 3);

		Aaru.Instance.SetPosition(new Vector3(-5f, 1f, 0f));
		Engine.RunFrames(2);
		Assert.True(Aaru.Instance.CanJump);
		float capped = JumpPeak();
		Aaru.Instance.SetPosition(new Vector3(-2.5f, 1f, 0f));
		Engine.RunFrames(2);
		float free = JumpPeak();
		Assert.InRange(capped, 2.5f, 3f);
		Assert.True(free > 4f);
	}

	// J8 slide: on the level's slope (steeper than the controller's slope limit) the player stands
	// while inside the CanSlideTrigger; walked out of it, the motor slides it down the slope faster
	// than it runs, AaruAnimationState plays Slide with its sound, and it ends at the foot.
	[Fact]
	public void ThePlayerSlidesDownTheSteepSlopeOnlyOutsideTheCanSlideTrigger()
	{
		StartLevel();
		Aaru.Instance.SetPosition(new Vector3(47.5f, 8f, 0f));
		Engine.RunSeconds(1f);
		Assert.True(Aaru.Instance.Grounded);
		Assert.False(Aaru.Instance.CanSlide);
		Assert.False(Aaru.Instance.IsSliding());
		Assert.Equal(47.5f, Player.position.x, 3);
		Assert.Equal(6.91f, Player.position.y, 2);

		Input.SetAxis("MovementHorizontal", 1f);
		Assert.True(RunUntil(() => Aaru.Instance.IsSliding(), 1f));
		Input.SetAxis("MovementHorizontal", 0f);
		Assert.True(Aaru.Instance.CanSlide);
		Assert.True(Aaru.Instance.GroundNormalX() > 0f);
		Assert.True(RunUntil(() => BodyClip() == "Slide", 0.4f));
		Assert.True(AudioController.IsPlaying("playerSlide"));
		Assert.True(Aaru.Instance.xVelocity > 10f);
		Engine.RunSeconds(2f);
		Assert.False(Aaru.Instance.IsSliding());
		Assert.Equal(55.5f, Player.position.x, 3);
		Assert.Equal(1f, Player.position.y, 3);
	}

	// J8: ParentPlayerTrigger carries the player while inside; GroundTrigger grounds a player in
	// the air, which ends the rise of the jump.
	[Fact]
	public void ParentTriggerCarriesThePlayerAndGroundTriggerEndsAJump()
	{
		StartLevel();
		ParentPlayerTrigger ride = ZoneWith<ParentPlayerTrigger>(new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f));
		Engine.RunFrames(2);
		Assert.Same(ride.transform, Player.parent);
		ride.transform.position += new Vector3(-3f, 0f, 0f);
		Engine.RunFrames(2);
		Assert.Equal(-3f, Player.position.x, 3);
		Aaru.Instance.SetPosition(new Vector3(3f, 1f, 0f));
		Engine.RunFrames(2);
		Assert.Null(Player.parent);

		ZoneWith<GroundTrigger>(new Vector3(3f, 4f, 0f), new Vector3(2f, 1f, 2f));
		Assert.InRange(JumpPeak(), 2.5f, 3.5f);
	}

	// J21: a screen shake throws the camera about and it settles back on the player; with the
	// screen shake setting off the camera stays put.
	[Fact]
	public void ScreenShakeMovesTheCameraOnlyWhenTheSettingIsOn()
	{
		StartLevel();
		Transform cam = Camera.main.transform;
		Vector3 rest = cam.position;
		float moved = 0f;
		Aaru.Instance.ScreenShake(0.3f);
		RunUntil(() => { moved = Mathf.Max(moved, Vector3.Distance(cam.position, rest)); return false; }, 0.3f);
		Assert.True(moved > 0.1f);
		Engine.RunSeconds(2f);
		Assert.True(Vector3.Distance(cam.position, rest) < 0.01f);

		GameInfo.Instance.ScreenShake = 0;
		StartLevel();
		cam = Camera.main.transform;
		rest = cam.position;
		Aaru.Instance.ScreenShake(0.3f);
		Engine.RunSeconds(0.3f);
		Assert.Equal(rest, cam.position);
	}

	// J21: on a 4:3 screen AspectUtility letterboxes the level's cameras to 16:9 and adds a black
	// background camera.
	[Fact]
	public void OnAFourByThreeScreenTheCamerasAreLetterboxed()
	{
		int width = Screen.width, height = Screen.height;
		try
		{
			Screen.SetResolution(1024, 768, false);
			StartLevel();
			Rect box = new Rect(0f, 0.125f, 1f, 0.75f);
			Assert.Equal(box, Camera.main.rect);
			Assert.Equal(box, GameObject.Find("GUI").camera.rect);
			Assert.Equal(Color.black, GameObject.Find("BackgroundCam").camera.backgroundColor);
		}
		finally
		{
			Screen.SetResolution(width, height, false);
		}
	}
}
