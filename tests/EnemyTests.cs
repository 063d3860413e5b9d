/*
 * Runs each enemy script through its behavior on a small scene that holds only the objects that
 * script binds, then checks the outcome with positions, clip names, collider and active states,
 * and message counters. A test builds its scene inside Engine.Build, usually with Stage for the
 * camera and player and with the helpers for enemies, hazards, trigger zones, waypoint paths and
 * clips. It then advances time with Engine.RunFrames, Engine.RunSeconds or RunUntil. The nested
 * PlayerHits, KillEffect and OrbProbe count the messages that the game scripts send. The player,
 * cameras and hits fields are shared state set by Stage, so Stage has to run before any helper
 * that reads them. Every test ends by requiring Debug.Errors to be empty.
 */
using UnityEngine;
using Xunit;

// J22: each enemy on a rig of just the objects it binds. The player is a Player-tagged Aaru whose
// PlayerHits records PlayerMod's Death message (PlayerMod's own Death needs the whole player);
// paralysis goes to the game's PlayerMod. The orb is a Bullet-tagged BulletMod that the teleport
// sends CanKill.
public class EnemyTests : EngineTest
{
	/// <summary>
	/// Stage sets these. The centipede double-shot, bullet-lightning and eater tests never call
	/// Stage and leave them null, so Paralysable and any read of hits would fail in those tests.
	/// </summary>
	GameObject player, cameras;
	/// <summary>
	/// The player's PlayerHits. Tests read hits.deaths to count the Death messages the player has
	/// received, for example 1 after the first kill and 2 after a second.
	/// </summary>
	PlayerHits hits;

	// Called inside Engine.Build: the main camera Aaru fades and shakes through, and the player.
	void Stage(Vector3 at, float size = 0.5f)
	{
		// The camera sits under a Cameras parent that the bunny test extends with a
		// GUI/FullscreenEffects branch, so that branch shares the camera's parent.
		cameras = new GameObject("Cameras");
		GameObject cam = new GameObject("Main Camera");
		// The MainCamera tag is what Unity's Camera.main looks up, so scripts that reach the
		// camera that way find this one.
		cam.tag = "MainCamera";
		cam.transform.parent = cameras.transform;
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFullscreenEffects>();
		player = new GameObject("Aaru");
		player.tag = "Player";
		player.transform.position = at;
		// The capsule is sized from size: radius = size and height = 2 × size. The default 0.5
		// gives a one-unit ball (radius 0.5, height 1). The Hoj test's 2 gives radius 2 and height
		// 4, and the nailgun test's 4 gives radius 4 and height 8.
		CharacterController body = player.AddComponent<CharacterController>();
		body.radius = size;
		body.height = 2f * size;
		player.AddComponent<Aaru>();
		// PlayerHits shares the player object with Aaru, and SendMessage reaches every component
		// on an object, so a Death sent to the player is counted here.
		hits = player.AddComponent<PlayerHits>();
	}

	// The game's PlayerMod on the player, for ParalyzePlayer: it slows the motor and shows the effect.
	CharacterMotor Paralysable()
	{
		// Zero gravity keeps the floorless player where Stage put it while paralysis changes its
		// motor's speeds.
		CharacterMotor motor = player.AddComponent<CharacterMotor>();
		motor.movement.gravity = 0f;
		// The effects child is named DamageEffects and placed at the player. AssertParalyzed finds
		// it by that exact name, so renaming it breaks the check.
		player.AddComponent<PlayerMod>().damageEffects = Point("DamageEffects", player.transform, player.transform.position).AddComponent<tk2dAnimatedSprite>().transform;
		return motor;
	}

	/// <summary>
	/// Waits for paralysis and then checks that it is shown. It needs Paralysable to have run on
	/// the same player.
	/// </summary>
	static void AssertParalyzed(CharacterMotor motor)
	{
		// RunUntil allows 1.5 s, which is at most 90 frames, for the motor's maxSidewaysSpeed to
		// become exactly 5. The day tenticle test later sees it return to 10 once paralysis ends.
		Assert.True(RunUntil(() => motor.movement.maxSidewaysSpeed == 5f, 1.5f));
		Assert.Equal("Paralyze", motor.transform.Find("DamageEffects").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
	}

	// An Enemy-tagged body with a trigger, an animated sprite and a receiver of DoKillEffect.
	static GameObject Enemy(string name, Transform parent, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.tag = "Enemy";
		go.transform.parent = parent;
		go.transform.position = at;
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<tk2dAnimatedSprite>();
		// KillEffect counts DoKillEffect, so an orb kill can be checked with shown == 1.
		go.AddComponent<KillEffect>();
		return go;
	}

	// A child trigger that kills the player (the game's DeathZone).
	static GameObject Hazard(string name, Transform parent, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// A local position of zero keeps the hazard centered on its parent as the enemy moves.
		// Only the size differs between hazards.
		go.transform.localPosition = Vector3.zero;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		go.AddComponent<DeathZone>();
		return go;
	}

	// The orb lands on the enemy and the player teleports into it (AaruTeleport sends CanKill).
	static void OrbKills(GameObject enemy)
	{
		// The orb is created inside its own Engine.Build at the enemy's world position, so it
		// starts inside the enemy's trigger. Its Rigidbody without gravity lets trigger contacts
		// register without the orb falling.
		GameObject orb = null;
		Engine.Build(() =>
		{
			orb = new GameObject("Bullet");
			orb.tag = "Bullet";
			orb.transform.position = enemy.transform.position;
			orb.AddComponent<SphereCollider>().isTrigger = true;
			orb.AddComponent<Rigidbody>().useGravity = false;
			orb.AddComponent<BulletMod>();
		});
		// Frame by frame until the physics step in which the orb touches the enemy.
		OrbProbe probe = orb.AddComponent<OrbProbe>();
		// Steps at most three frames. If no contact is seen by then, CanKill is still sent after
		// the third frame.
		for (int i = 0; i < 3 && !probe.touched; i++) Engine.RunFrames(1);
		// CanKill is sent straight to the orb's components. The enemy reacts through its own
		// trigger contact with the orb.
		orb.SendMessage("CanKill");
	}

	// Clips that loop (an undefined clip plays one frame and ends).
	static tk2dSpriteAnimationClip Loop(string name)
	{
		// Two blank frames and no explicit wrap mode. The tests that use these clips only read the
		// clip name or IsPlaying.
		return new tk2dSpriteAnimationClip { name = name, frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() } };
	}

	static tk2dSpriteAnimation Looping(params string[] names)
	{
		// ConvertAll maps each name, in order, to a Loop clip, so Looping("Walk", "Attack") yields
		// a two-clip library.
		return new tk2dSpriteAnimation { clips = System.Array.ConvertAll(names, Loop) };
	}

	// A clip that plays once for the given time at 10 frames a second.
	static tk2dSpriteAnimationClip Once(string name, float seconds)
	{
		// The frame count is seconds × 10 rounded, so 0.5 s gives 5 frames, and at 10 fps with
		// WrapMode.Once the clip ends after 0.5 s. A value under 0.05 s rounds to zero frames.
		tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[Mathf.RoundToInt(seconds * 10f)];
		for (int i = 0; i < frames.Length; i++) frames[i] = new tk2dSpriteAnimationFrame();
		return new tk2dSpriteAnimationClip { name = name, fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = frames };
	}

	/// <summary>
	/// Steps frames until done() holds or the frame budget runs out, and returns the last check.
	/// </summary>
	static bool RunUntil(System.Func<bool> done, float seconds)
	{
		// The budget is seconds × 60 frames: 1 s allows 60 frames and 0.5 s allows 30. The
		// condition is tested before each frame, so one already true costs no frames.
		for (int i = 0; i < seconds * 60f && !done(); i++) Engine.RunFrames(1);
		// The condition is checked once more after the last frame, so a state first reached on the
		// final frame still counts as success.
		return done();
	}

	static GameObject Point(string name, Transform parent, Vector3 at)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// Position is set after parenting and is a world position, so at is where the object ends
		// up in the world whatever the parent's placement.
		go.transform.position = at;
		return go;
	}

	// The zone the player walks into: its SendMessageOnTrigger sends message with enterValue.
	static SendMessageOnTrigger MessageZone(Vector3 at, GameObject receiver, string message, int enterValue)
	{
		// The zone sits at the scene root with the default one-unit trigger box, so the player's
		// capsule must overlap that cube around at for the message to be sent.
		GameObject zone = Point(message + "Zone", null, at);
		zone.AddComponent<BoxCollider>().isTrigger = true;
		SendMessageOnTrigger send = zone.AddComponent<SendMessageOnTrigger>();
		send.message = message;
		send.enterValue = enterValue;
		// Only the given receiver gets the message. enterValue is the int that goes with it, for
		// example zone index 4 in the plant tests.
		send.receivers.Add(receiver);
		return send;
	}

	static GameObject Waypoints(string name, params Vector3[] points)
	{
		GameObject parent = new GameObject(name);
		// Children are named P1, P2 and so on in argument order at the given world positions, and
		// that child order is the order of the path.
		for (int i = 0; i < points.Length; i++) Point("P" + (i + 1), parent.transform, points[i]);
		return parent;
	}

	// A centipede's walk between two waypoints, reporting each arrival to the centipede, started by its script.
	static WaypointMovement CentipedePath(GameObject centipede, Vector3 from, Vector3 to)
	{
		// startMoving is false, so nothing moves until EnemyCentipede starts the walk.
		WaypointMovement walk = centipede.AddComponent<WaypointMovement>();
		walk.startMoving = false;
		walk.wayPointParent = Waypoints("CentipedePath", from, to);
		// In SendMessage mode each waypoint arrival is reported to sendMessageReceiver. Here that
		// is the centipede itself, where EnemyCentipede also lives.
		walk.movement = WaypointMovement.Mode.SendMessage;
		walk.sendMessageReceiver = centipede.transform;
		return walk;
	}


	// A shot: a holder whose child carries the bullet script, a sprite, a trigger that the script turns
	// on, and a flight clip along the holder's x (events at its start).
	static Transform Shot<T>(string name, float distance, params AnimationEvent[] events) where T : MonoBehaviour
	{
		// The holder is built through Engine.Asset, and the tests hand the returned transform to a
		// tenticle script as bulletPrefab. The bullet type T goes on the child, not the holder.
		return Engine.Asset(() =>
		{
			GameObject holder = new GameObject(name), shot = Point("Spike", holder.transform, Vector3.zero);
			shot.AddComponent<tk2dAnimatedSprite>();
			BoxCollider box = shot.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// The trigger starts disabled, as the existing note says the bullet script turns it
			// on.
			box.enabled = false;
			AnimationClip fly = new AnimationClip { name = "Fly" };
			// An empty path binds the curve to the object that holds the Animation, which is the
			// Spike child. It slides along its holder's local x from 0 to distance over 2 s: -30
			// means 15 units a second toward negative x.
			fly.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 2f, distance));
			fly.events = events;
			shot.AddComponent<Animation>().clip = fly;
			shot.AddComponent<T>();
			return holder.transform;
		});
	}

	// A ball that flies ten units right in a second (its animation), under a holder at its start.
	static ElectricityBall Ball(string name, Vector3 at, float stopTime)
	{
		// The ball is placed at the same world point as its holder, so its local position starts
		// at zero and the fly curve moves it from the holder's x to holder x + 10.
		GameObject ball = Point(name, Point(name + "Holder", null, at).transform, at);
		ball.AddComponent<tk2dAnimatedSprite>().anim = Looping("LightningBall");
		ball.AddComponent<SphereCollider>().isTrigger = true;
		// A kinematic Rigidbody lets the ball's trigger register contacts while its Animation, not
		// physics, moves it.
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ball.AddComponent<AudioSource>();
		AnimationClip fly = new AnimationClip { name = "Fly" };
		fly.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 1f, 10f));
		ball.AddComponent<Animation>().clip = fly;
		ElectricityBall script = ball.AddComponent<ElectricityBall>();
		// A stopTime of 0.5 makes the ball fly again after exploding, and -1 keeps it stopped, as
		// the electricity ball test checks.
		script.stopTime = stopTime;
		return script;
	}

	/// <summary>
	/// The player starts 20 units off so the drop zone at the origin is not touched during the
	/// first frame. Moving the player there triggers Drop. The bunny then falls from y 6 to 0 in
	/// one second while facing the player straight below it, bursts into smoke that darkens the
	/// overlay to 0.6 alpha, and finally the holder is destroyed and the overlay fades out.
	/// </summary>
	[Fact]
	public void BunnyDroppedByItsTriggerFacesThePlayerThenBurstsIntoDarkeningSmoke()
	{
		GameObject holder = null, bunny = null, smoke = null;
		tk2dSprite overlay = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(20f, 0f, 0f));
			GameObject gui = Point("GUI", cameras.transform, Vector3.zero), effects = Point("FullscreenEffects", gui.transform, Vector3.zero);
			overlay = effects.AddComponent<tk2dSprite>();
			// The overlay starts fully transparent (alpha 0). That is the baseline for the 0.6
			// darkening and for the fade back down to 0.001 or less.
			overlay.color = new Color(1f, 1f, 1f, 0f);
			effects.AddComponent<AlphaFade>();
			// Two Darkness children, each carrying FullscreenEffectDarknessChild, sit under the
			// effects object that has the AlphaFade.
			for (int i = 0; i < 2; i++)
			{
				GameObject dark = Point("Darkness" + i, effects.transform, Vector3.zero);
				dark.AddComponent<tk2dSprite>();
				dark.AddComponent<FullscreenEffectDarknessChild>();
			}
			holder = new GameObject("BunnyHolder");
			bunny = Point("Bunny", holder.transform, new Vector3(0f, 6f, 0f));
			bunny.AddComponent<tk2dAnimatedSprite>();
			bunny.AddComponent<AudioSource>();
			bunny.AddComponent<SphereCollider>().isTrigger = true;
			AnimationClip fall = new AnimationClip { name = "EnemyBunny_anim" };
			fall.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0f, 6f, 1f, 0f));
			Animation anim = bunny.AddComponent<Animation>();
			// Not playing automatically keeps the bunny at y 6 until Drop starts the fall clip.
			// The fall is linear from 6 to 0 over one second in the holder's local y.
			anim.playAutomatically = false;
			anim.clip = fall;
			// Four empty clip slots for the bunny's sounds.
			bunny.AddComponent<EnemyBunny>().bunnyAudio = new AudioClip[4];
			bunny.AddComponent<RotateToObject>();
			smoke = Point("Smoke", bunny.transform, bunny.transform.position);
			BoxCollider cloud = smoke.AddComponent<BoxCollider>();
			cloud.isTrigger = true;
			// The smoke trigger starts disabled and 8 × 8 × 10 in size. The test later requires it
			// to be enabled after the burst.
			cloud.enabled = false;
			cloud.size = new Vector3(8f, 8f, 10f);
			smoke.AddComponent<EnemyBunnyDarknessTrigger>();
			GameObject zone = new GameObject("BunnyDropZone");
			zone.AddComponent<BoxCollider>().isTrigger = true;
			SendMessageOnTrigger send = zone.AddComponent<SendMessageOnTrigger>();
			send.message = "Drop";
			send.receivers.Add(bunny);
		});
		// One frame with the player far away lets everything start before the player reaches the
		// zone.
		Engine.RunFrames(1);
		player.transform.position = Vector3.zero;
		Engine.RunSeconds(0.4f);
		// About 0.4 s into a linear 6-to-0 fall puts y near 3.6, inside the 3 to 4 window. 270° on
		// z is the facing while the player is straight below at the origin.
		Assert.InRange(bunny.transform.position.y, 3f, 4f);
		Assert.Equal(270f, bunny.transform.eulerAngles.z, 3);

		// About 0.9 s after the drop, RotateToObject is gone, the rotation is reset to 0, the
		// explosion clip is playing and the smoke collider is on.
		Engine.RunSeconds(0.5f);
		Assert.Null(bunny.GetComponent<RotateToObject>());
		Assert.Equal(0f, bunny.transform.eulerAngles.z);
		Assert.Equal("EnemyBunnyExp", bunny.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.True(smoke.collider.enabled);
		Engine.RunSeconds(1f);
		Assert.Equal(0.6f, overlay.color.a, 3);

		// 6.6 s later the whole holder is destroyed. The overlay then has up to one second, 60
		// frames, to get back to nearly transparent.
		Engine.RunSeconds(6.6f);
		Assert.True(holder == null);
		Assert.True(RunUntil(() => overlay.color.a <= 0.001f, 1f));
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The centipede walks between waypoints at x -10 and 10 at 3 units a second and kills the
	/// player standing at (4, -2.4). While walking its weak spot is inactive. firstLaserWaitTime
	/// 1.5 puts the first shot between the 1.4 s and 1.7 s checks, and from then on the beam and
	/// weak spot are active. The orb then kills it in place: one kill effect, the beam destroyed,
	/// and the whole centipede gone within 0.8 s.
	/// </summary>
	[Fact]
	public void CentipedeWalksIntoThePlayerStopsToShootAndDiesToTheOrbThroughEnemyDeath()
	{
		GameObject centipede = null, laserBeam = null, weakSpot = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(4f, -2.4f, 0f));
			centipede = new GameObject("Centipede");
			centipede.AddComponent<tk2dAnimatedSprite>();
			centipede.AddComponent<AudioSource>();
			centipede.AddComponent<BoxCollider>().isTrigger = true;
			centipede.AddComponent<KillEffect>();
			GameObject laser = Point("Laser", centipede.transform, Vector3.zero);
			laser.AddComponent<Animation>();
			laserBeam = Point("Beam", laser.transform, Vector3.zero);
			laserBeam.SetActive(false);
			laser.AddComponent<EnemyCentipedeLaser>().laserBeam = laserBeam.transform;
			// The three colliders the script toggles are a one-unit player hazard, an empty bullet
			// point and the weak spot, which is an Enemy body carrying EnemyDeath.
			GameObject killPlayer = Hazard("KillPlayer", centipede.transform, Vector3.one);
			GameObject killBullet = Point("KillBullet", centipede.transform, Vector3.zero);
			weakSpot = Enemy("KillCentipede", centipede.transform, Vector3.zero);
			weakSpot.AddComponent<EnemyDeath>();
			WaypointMovement walk = CentipedePath(centipede, new Vector3(-10f, 0f, 0f), new Vector3(10f, 0f, 0f));
			walk.movementSpeed = 3f;
			EnemyCentipede script = centipede.AddComponent<EnemyCentipede>();
			script.startMoving = true;
			script.firstLaserWaitTime = 1.5f;
			script.killPlayerCollider = killPlayer.transform;
			script.killBulletCollider = killBullet.transform;
			script.killCentipedeCollider = weakSpot.transform;
		});
		// 1.4 s is still before the first shot, so this checks the walking state: one kill and an
		// inactive weak spot.
		Engine.RunSeconds(1.4f);
		Assert.Equal(1, hits.deaths);
		Assert.False(weakSpot.activeSelf);
		Engine.RunSeconds(0.3f);
		// The position while shooting is recorded so the test can require that the centipede no
		// longer moves once the orb kills it.
		Vector3 shootingAt = centipede.transform.position;
		Assert.True(laserBeam.activeSelf);
		Assert.True(weakSpot.activeSelf);

		OrbKills(weakSpot);
		Engine.RunFrames(1);
		// The position after OrbKills and one more frame equals the shooting position, which shows
		// the walk is not resumed after the kill.
		Assert.Equal(shootingAt, centipede.transform.position);
		Assert.Equal(1, centipede.GetComponent<KillEffect>().shown);
		Assert.True(laserBeam == null);
		Engine.RunSeconds(0.8f);
		Assert.True(centipede == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The player starts on the centipede platform at (3, 5), which puts the platform sprite on
	/// PlatformFadeCentipede1, then moves away. The laser sweeps from 30° to -90° over three
	/// seconds under a ceiling. Its beam is stretched to reach the ceiling, it destroys the touched
	/// platform, and after StopShooting the centipede walks back left with its sprite flipped and
	/// the beam off.
	/// </summary>
	[Fact]
	public void CentipedeLaserReachesTheWallDestroysAPlatformThePlayerTouchedAndTheCentipedeTurnsBack()
	{
		GameObject centipede = null, beam = null, platformSprite = null, weakSpot = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(3f, 5f, 0f));
			GameObject wall = Point("Ceiling", null, new Vector3(0f, 10f, 0f));
			wall.layer = 10;
			// The ceiling box is 1 unit thick and centered at y 10, so its underside is at y 9.5,
			// which is the 9.5 in the beam-length check below.
			wall.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 2f);
			platformSprite = Point("PlatformSprite", null, new Vector3(3f, 5f, 0f));
			platformSprite.AddComponent<tk2dAnimatedSprite>();
			GameObject platform = Point("EnemyCentipedePlatform", platformSprite.transform, platformSprite.transform.position);
			platform.AddComponent<BoxCollider>().isTrigger = true;
			platform.AddComponent<EnemyCentipedePlatform>();

			centipede = new GameObject("Centipede");
			centipede.AddComponent<tk2dAnimatedSprite>();
			centipede.AddComponent<AudioSource>();
			centipede.AddComponent<BoxCollider>().isTrigger = true;
			GameObject laser = Point("Laser", centipede.transform, Vector3.zero);
			// The shot sweeps the laser from 30 degrees left of up to pointing right; its end stops the shot.
			AnimationClip sweep = new AnimationClip { name = "EnemyCentipedeShootRight" };
			sweep.SetCurve("", typeof(Transform), "localEulerAngles.z", AnimationCurve.Linear(0f, 30f, 3f, -90f));
			sweep.events = new[] { new AnimationEvent { functionName = "StopShooting", time = 3f } };
			laser.AddComponent<Animation>().AddClip(sweep, sweep.name);
			beam = Point("Beam", laser.transform, Vector3.zero);
			BoxCollider ray = beam.AddComponent<BoxCollider>();
			ray.isTrigger = true;
			ray.enabled = false;
			// The beam collider spans 29.73 units upward from the laser's origin, which is why the
			// test divides by 29.73 to get the expected y scale.
			ray.center = new Vector3(0f, 29.73f / 2f, 0f);
			ray.size = new Vector3(0.5f, 29.73f, 1f);
			beam.AddComponent<Rigidbody>().isKinematic = true;
			beam.AddComponent<EnemyCentipedeLaserTrigger>();
			beam.SetActive(false);
			laser.AddComponent<EnemyCentipedeLaser>().laserBeam = beam.transform;
			GameObject killPlayer = Hazard("KillPlayer", centipede.transform, Vector3.one);
			GameObject killBullet = Point("KillBullet", centipede.transform, Vector3.zero);
			weakSpot = Enemy("KillCentipede", centipede.transform, Vector3.zero);
			weakSpot.AddComponent<EnemyDeath>();
			WaypointMovement walk = CentipedePath(centipede, new Vector3(-10f, 0f, 0f), new Vector3(10f, 0f, 0f));
			EnemyCentipede script = centipede.AddComponent<EnemyCentipede>();
			script.startMoving = true;
			script.firstLaserWaitTime = 0.3f;
			// A zero chance of a second shot keeps this to a single sweep ending in StopShooting.
			script.shootTwiceProbability = 0f;
			script.killPlayerCollider = killPlayer.transform;
			script.killBulletCollider = killBullet.transform;
			script.killCentipedeCollider = weakSpot.transform;
		});
		// Two frames with the player still on the platform are enough for the platform to switch
		// to its fade clip.
		Engine.RunFrames(2);
		Assert.Equal("PlatformFadeCentipede1", platformSprite.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		player.transform.position = new Vector3(-20f, 5f, 0f);
		Engine.RunSeconds(0.5f);
		Assert.True(beam.activeSelf);
		// The laser's z angle, taken from the beam's parent, gives the tilt of the beam from
		// straight up.
		float up = beam.transform.parent.eulerAngles.z * Mathf.Deg2Rad;
		// A beam from y 0 to the underside at 9.5, tilted by up, is 9.5 / cos(up) long. Divided by
		// the collider length this gives the expected localScale.y. At 0° it would be 9.5 / 29.73
		// ≈ 0.32.
		Assert.Equal(9.5f / Mathf.Cos(up) / 29.73f, beam.transform.localScale.y, 2);

		// The platform has to be destroyed within 3 s, the length of the sweep. The weak spot then
		// has to go inactive within one more second.
		Assert.True(RunUntil(() => platformSprite == null, 3f));
		Assert.True(RunUntil(() => !weakSpot.activeSelf, 1f));
		float x = centipede.transform.position.x;
		Engine.RunSeconds(0.5f);
		// 0.5 s later x has decreased and the sprite's x scale is -1: the centipede is walking
		// back to the left.
		Assert.True(centipede.transform.position.x < x);
		Assert.Equal(-1f, centipede.GetComponent<tk2dAnimatedSprite>().scale.x);
		Assert.False(beam.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Runs without a player. A first wait of 9 s and a later wait of 1 s with certain double shots
	/// let the centipede walk to the waypoint at x 2, shoot once, turn, and keep walking left.
	/// After 4.5 s it has to be past x -4 and face left.
	/// </summary>
	[Fact]
	public void CentipedeShootsTwiceAgainAfterItsSingleShotAtAWaypoint()
	{
		GameObject centipede = null;
		Engine.Build(() =>
		{
			centipede = new GameObject("Centipede");
			centipede.AddComponent<tk2dAnimatedSprite>().anim = Looping("Walk", "Attack");
			centipede.AddComponent<AudioSource>();
			GameObject laser = Point("Laser", centipede.transform, Vector3.zero);
			Animation shots = laser.AddComponent<Animation>();
			// One shoot clip per side, each 0.3 s long with a StopShooting event at 0.2 s.
			foreach (string side in new[] { "Right", "Left" })
				shots.AddClip(new AnimationClip { name = "EnemyCentipedeShoot" + side, length = 0.3f, events = new[] { new AnimationEvent { functionName = "StopShooting", time = 0.2f } } }, "EnemyCentipedeShoot" + side);
			laser.AddComponent<EnemyCentipedeLaser>().laserBeam = Point("Beam", laser.transform, Vector3.zero).transform;
			// The path runs from x -20 to x 2, so after the turn at x 2 the centipede has a long
			// stretch to walk left.
			WaypointMovement walk = CentipedePath(centipede, new Vector3(-20f, 0f, 0f), new Vector3(2f, 0f, 0f));
			walk.movementSpeed = 3f;
			EnemyCentipede script = centipede.AddComponent<EnemyCentipede>();
			script.startMoving = true;
			script.firstLaserWaitTime = 9f;
			script.laserWaitTime = 1f;
			script.shootTwiceProbability = 1f;
			script.killPlayerCollider = Point("KillPlayer", centipede.transform, Vector3.zero).transform;
			script.killBulletCollider = Point("KillBullet", centipede.transform, Vector3.zero).transform;
			script.killCentipedeCollider = Point("KillCentipede", centipede.transform, Vector3.zero).transform;
		});
		// One shot and a turn at the waypoint; every later double shot keeps it walking back.
		Engine.RunSeconds(4.5f);
		Assert.True(centipede.transform.position.x < -4f);
		Assert.Equal(-1f, centipede.GetComponent<tk2dAnimatedSprite>().scale.x);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The player is a large capsule (radius 2) standing in a PlayerInside zone at x 5. Hoj starts
	/// at its teleport point x -20 and, with angleError 0 and a 0.1 s wait, charges and kills the
	/// player within a second with its beam active. The orb then stops it mid-charge: the position
	/// is unchanged two frames later, the beam is destroyed, one kill effect is shown, and Hoj is
	/// gone within 0.8 s.
	/// </summary>
	[Fact]
	public void HojChargesAtThePlayerWhoEntersAndDiesToTheOrbMidCharge()
	{
		GameObject hoj = null, beam = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(5f, 0f, 0f), 2f);
			hoj = Enemy("HOJ", null, new Vector3(-20f, 0f, 0f));
			hoj.AddComponent<Rigidbody>().isKinematic = true;
			Hazard("Kill", hoj.transform, Vector3.one);
			beam = Point("Beam", hoj.transform, hoj.transform.position);
			EnemyHOJ script = hoj.AddComponent<EnemyHOJ>();
			script.theBeam = beam.transform;
			script.theBeamEndPoint = Point("BeamEnd", null, Vector3.zero).transform;
			// A single teleport point at Hoj's own start.
			script.teleportPointsParent = Waypoints("TeleportPoints", new Vector3(-20f, 0f, 0f)).transform;
			script.playerStartPoint = Point("PlayerStartPoint", null, new Vector3(-5f, 0f, 0f)).transform;
			// A zero angle error and zero wait error keep the charge aimed and timed the same on
			// every run.
			script.angleError = 0;
			script.waitTime = 0.1f;
			script.waitTimeError = 0f;
			script.explodeInAir = false;
			// The stopper trigger at x 14 lies beyond the player at x 5 on Hoj's path.
			Point("HOJStopper", null, new Vector3(14f, 0f, 0f)).AddComponent<BoxCollider>().isTrigger = true;
			// Entering the zone sends PlayerInside with value 1, and leaving sends a message of
			// the same name.
			MessageZone(new Vector3(5f, 0f, 0f), hoj, "PlayerInside", 1).exitMessage = "PlayerInside";
		});
		// Up to 60 frames for the charge to reach the player and count one death.
		Assert.True(RunUntil(() => hits.deaths > 0, 1f));
		Assert.True(beam.activeSelf);

		OrbKills(hoj);
		Vector3 stoppedAt = hoj.transform.position;
		Engine.RunFrames(2);
		// The position taken right after OrbKills still holds two frames later, so the kill stops
		// the charge.
		Assert.Equal(stoppedAt, hoj.transform.position);
		Assert.True(beam == null);
		Assert.Equal(1, hoj.GetComponent<KillEffect>().shown);
		Engine.RunSeconds(0.8f);
		Assert.True(hoj == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The monk's ray runs from the monk at the origin to the end point at (10, 0), so a player at
	/// (5, 0) is on it and one at (5, 5) is not. Moving the KillLightning object onto the line
	/// turns off the ray renderer and the glow, and the player is then not killed. Moving it away
	/// brings the ray back, and the player, still on the line, dies a second time.
	/// </summary>
	[Fact]
	public void MonkLightningKillsThePlayerAndKillLightningSwitchesItOffUntilItLeaves()
	{
		GameObject monk = null, ray = null, glow = null, extra = null, breaker = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(5f, 5f, 0f));
			monk = new GameObject("Monk");
			EnemyMonk chant = monk.AddComponent<EnemyMonk>();
			chant.animBody = Point("Body", monk.transform, Vector3.zero).AddComponent<tk2dAnimatedSprite>();
			chant.animHead = Point("Head", monk.transform, Vector3.zero).AddComponent<tk2dAnimatedSprite>();
			chant.minWaitTime = 0.1f;
			// The chant waits between 0.1 and 0.2 s, so the half-second checks below see the head
			// on one of its Head1 to Head3 clips.
			chant.maxRandomWaitTime = 0.1f;
			// The ray hangs down from the monk; Update turns and stretches it onto the end point.
			ray = Point("LightningRay", monk.transform, Vector3.zero);
			ray.AddComponent<MeshRenderer>();
			BoxCollider box = ray.AddComponent<BoxCollider>();
			box.isTrigger = true;
			// The box hangs down from the ray's pivot: its center at -29.73/2 with height 29.73
			// spans from the pivot to 29.73 below it.
			box.center = new Vector3(0f, -29.73f / 2f, 0f);
			box.size = new Vector3(1f, 29.73f, 1f);
			glow = Point("Glow", ray.transform, Vector3.zero);
			extra = Point("ExtraLightning", null, Vector3.zero);
			extra.AddComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
			extra.AddComponent<AlphaFadeWithAnim>().alphaValue = 0.7f;
			EnemyMonkLightningRay script = ray.AddComponent<EnemyMonkLightningRay>();
			script.lightningEndPos = Point("LightningEnd", null, new Vector3(10f, 0f, 0f)).transform;
			script.theChild = glow;
			script.extraLightning = extra;
			// The KillLightning object starts at (3, 20), well clear of the ray. Its kinematic
			// Rigidbody lets it register trigger contacts while the test moves it by position.
			breaker = Point("KillLightning", null, new Vector3(3f, 20f, 0f));
			breaker.AddComponent<BoxCollider>().isTrigger = true;
			breaker.AddComponent<Rigidbody>().isKinematic = true;
		});
		// After 0.5 s the ray is visible and the extra lightning has faded in to its alphaValue of
		// 0.7 from alpha 0.
		Engine.RunSeconds(0.5f);
		Assert.True(ray.renderer.enabled);
		Assert.Equal(0.7f, extra.GetComponent<tk2dSprite>().color.a, 3);
		Assert.Matches("^Head[123]$", monk.transform.Find("Head").GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		player.transform.position = new Vector3(5f, 0f, 0f);
		Engine.RunFrames(2);
		Assert.Equal(1, hits.deaths);

		player.transform.position = new Vector3(5f, 5f, 0f);
		// The player is first moved off the line so that placing the KillLightning object at (3,
		// 0) on the ray is not mixed up with a kill.
		breaker.transform.position = new Vector3(3f, 0f, 0f);
		Engine.RunSeconds(0.5f);
		Assert.False(ray.renderer.enabled);
		Assert.False(glow.activeSelf);
		player.transform.position = new Vector3(5f, 0f, 0f);
		Engine.RunFrames(2);
		// With the ray off, standing on the line again adds no death.
		Assert.Equal(1, hits.deaths);

		breaker.transform.position = new Vector3(3f, 20f, 0f);
		Engine.RunSeconds(0.2f);
		Assert.True(glow.activeSelf);
		Assert.True(ray.renderer.enabled);
		// The player never left (5, 0), so the ray coming back within 0.2 s kills it again and the
		// count becomes 2.
		Assert.Equal(2, hits.deaths);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The orb is first placed at (-6, 3), clear of the lightning's one-unit box at the origin. It
	/// then jumps to (-0.9, 0), where its radius of 0.5 reaches x -0.4, inside the box that spans
	/// -0.5 to 0.5. On that contact the lightning turns to 90° on z and keeps its Lightning clip
	/// playing.
	/// </summary>
	[Fact]
	public void MonkBulletLightningTurnsTowardTheOrbThatHitsIt()
	{
		GameObject lightning = null, orb = null;
		Engine.Build(() =>
		{
			lightning = Point("BulletLightning", null, Vector3.zero);
			lightning.AddComponent<tk2dAnimatedSprite>().anim = Looping("Lightning");
			lightning.AddComponent<BoxCollider>().isTrigger = true;
			lightning.AddComponent<EnemyMonkBulletLightning>();
			orb = Point("Bullet", null, new Vector3(-6f, 3f, 0f));
			orb.tag = "Bullet";
			orb.AddComponent<SphereCollider>().isTrigger = true;
			orb.AddComponent<Rigidbody>().useGravity = false;
		});
		// One frame with the orb away from the box makes the move below a fresh trigger entry.
		Engine.RunFrames(1);
		orb.transform.position = new Vector3(-0.9f, 0f, 0f);
		Engine.RunFrames(1);
		Assert.Equal(90f, lightning.transform.eulerAngles.z, 3);
		Assert.True(lightning.GetComponent<tk2dAnimatedSprite>().IsPlaying("Lightning"));
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The nail from the gun paralyzes the big player up and to the left. The orb then kills the
	/// gun, which plays Death and shows one kill effect, and the whole rig is destroyed within 0.85
	/// s.
	/// </summary>
	[Fact]
	public void NailgunNailParalyzesThePlayerAndTheGunDiesToTheOrb()
	{
		GameObject rig = null, gun = null;
		CharacterMotor motor = null;
		Transform nailPrefab = Engine.Asset(() =>
		{
			// The nail's capsule trigger starts disabled, and its Rigidbody has gravity off so it
			// does not fall.
			GameObject holder = new GameObject("NailHolder"), nail = Point("Nail", holder.transform, Vector3.zero);
			nail.AddComponent<tk2dAnimatedSprite>();
			nail.AddComponent<Rigidbody>().useGravity = false;
			CapsuleCollider cap = nail.AddComponent<CapsuleCollider>();
			cap.isTrigger = true;
			cap.enabled = false;
			nail.AddComponent<EnemyNailgunNails>();
			return holder.transform;
		});
		Engine.Build(() =>
		{
			// A big player up and to the left: the nail flies at a random angle from straight up to left.
			Stage(new Vector3(-3f, 3f, 0f), 4f);
			motor = Paralysable();
			rig = new GameObject("NailgunRig");
			// A waypoint mover on the rig with startMoving false and a path from the origin to x
			// 1. The gun is the rig's child.
			EnemyNailgunWaypointMovement mover = rig.AddComponent<EnemyNailgunWaypointMovement>();
			mover.startMoving = false;
			mover.wayPointParent = Waypoints("NailgunPath", Vector3.zero, Vector3.right);
			gun = Enemy("Nailgun", rig.transform, Vector3.zero);
			gun.AddComponent<AudioSource>();
			Point("Arm", gun.transform, Vector3.zero).AddComponent<tk2dAnimatedSprite>();
			Point("Head", gun.transform, Vector3.zero).AddComponent<tk2dAnimatedSprite>();
			gun.AddComponent<EnemyNailgun>().nailPrefab = nailPrefab;
		});
		// Paralysis reaches the game's PlayerMod, so the player's motor side speed has to become 5
		// within 1.5 s.
		AssertParalyzed(motor);

		OrbKills(gun);
		Assert.Equal("Death", gun.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.Equal(1, gun.GetComponent<KillEffect>().shown);
		Engine.RunSeconds(0.85f);
		Assert.True(rig == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The plant jumper gets Attack with zone 4 when the player is in the zone at x 5. It plays L3,
	/// a clip that moves it 5 units right in 0.5 s and fires AnimState with 2 at its end. It lands
	/// on the player and kills it, ending on Idle at x 5. The orb kill disables its death zone
	/// collider, shows one kill effect, and the rig is destroyed within 0.75 s.
	/// </summary>
	[Fact]
	public void PlantJumperJumpsOntoThePlayersZoneAndDiesToTheOrb()
	{
		GameObject rig = null, plant = null, kill = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(5f, 0f, 0f));
			rig = new GameObject("PlantRig");
			GameObject mover = Point("PlantMover", rig.transform, Vector3.zero);
			plant = Enemy("Plant", mover.transform, Vector3.zero);
			kill = Hazard("DeathZone", plant.transform, Vector3.one);
			// The jump from zone 3 to zone 4: five units to the right, landing at the end.
			AnimationClip jump = new AnimationClip { name = "L3" };
			jump.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 0.5f, 5f));
			// The AnimState event fires at 0.5 s, the clip's end, when the plant has reached local
			// x 5.
			jump.events = new[] { new AnimationEvent { functionName = "AnimState", time = 0.5f, intParameter = 2 } };
			plant.AddComponent<Animation>().AddClip(jump, "L3");
			EnemyPlantJumper script = plant.AddComponent<EnemyPlantJumper>();
			script.deathZone = kill;
			// Five zone entries whose clip names are L0 to L4 and R0 to R4. The added clip L3
			// equals zones[3].leftAttack.
			script.zones = new Zones[5];
			for (int i = 0; i < 5; i++) script.zones[i] = new Zones { leftAttack = "L" + i, rightAttack = "R" + i };
			MessageZone(new Vector3(5f, 0f, 0f), plant, "Attack", 4);
		});
		// 1.2 s leaves time for the 0.5 s jump, the kill and the return to Idle.
		Engine.RunSeconds(1.2f);
		Assert.Equal(1, hits.deaths);
		// The clip moves the plant to local x 5 under a mover at the origin, so its world x is
		// also 5.
		Assert.Equal(5f, plant.transform.position.x, 3);
		Assert.Equal("Idle", plant.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);

		OrbKills(plant);
		Assert.False(kill.GetComponent<BoxCollider>().enabled);
		Assert.Equal(1, plant.GetComponent<KillEffect>().shown);
		Engine.RunSeconds(0.75f);
		Assert.True(rig == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Zone i's path runs from x 5i − 15 to 5i − 10, so zone 3 spans 0 to 5 and zone 4 spans 5 to
	/// 10. Attack 3 at the player's x 3, with zoneSize 2, leaves the plant at x 0. Attack 4 at x 5
	/// moves it along zone 3's path to x 5, while the path's first node stays at x 0 under Path3.
	/// </summary>
	[Fact]
	public void PlantJumperTempLeavesItsZoneJumpPathInPlaceAfterAnInZoneAttackThatFoundNoPlayer()
	{
		GameObject plant = null;
		Transform from = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(20f, 0f, 0f));
			plant = Point("Plant", null, Vector3.zero);
			EnemyPlantJumperTemp script = plant.AddComponent<EnemyPlantJumperTemp>();
			script.zones = new Zones2[5];
			for (int i = 0; i < 5; i++)
			{
				Transform path = Waypoints("Path" + i, new Vector3(5f * i - 15f, 0f, 0f), new Vector3(5f * i - 10f, 0f, 0f)).transform;
				Transform[] nodes = { path.GetChild(0), path.GetChild(1) };
				// One two-node array serves as both the left and the right path, at a speed of 20
				// for each leg.
				script.zones[i] = new Zones2 { zoneSize = 2f, rightPath = nodes, leftPath = nodes, rightSpeed = new[] { 20f, 20f }, leftSpeed = new[] { 20f, 20f } };
			}
			from = script.zones[3].leftPath[0];
			// Zones are at x 3 and x 5 so the player can be moved from one to the other. Each
			// one-unit trigger contains only its own point.
			MessageZone(new Vector3(3f, 0f, 0f), plant, "Attack", 3);
			MessageZone(new Vector3(5f, 0f, 0f), plant, "Attack", 4);
		});
		Engine.RunFrames(1);
		// In its own zone but three units from its center: no in-zone jump.
		player.transform.position = new Vector3(3f, 0f, 0f);
		Engine.RunSeconds(1f);
		// After a full second the plant has not moved from x 0.
		Assert.Equal(0f, plant.transform.position.x);
		player.transform.position = new Vector3(5f, 0f, 0f);
		Engine.RunSeconds(1.5f);
		// 1.5 s at speed 20 covers the 5-unit path well within time.
		Assert.Equal(5f, plant.transform.position.x);
		// The node is checked so that moving the plant leaves zone 3's path, its position and its
		// parent, unchanged.
		Assert.Equal(0f, from.position.x);
		Assert.Equal("Path3", from.parent.name);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The player stands on the slimy's Top trigger. When the slimy reaches its x 3 waypoint, it
	/// throws the player into a jump: the body plays Jump and the player is above y 2 within 0.3 s.
	/// The slimy flips its sprite, plays its right sweep, and heads back left.
	/// </summary>
	[Fact]
	public void SlimyTurningAtItsWaypointThrowsThePlayerStandingOnIt()
	{
		GameObject slimy = null, killCollider = null;
		tk2dAnimatedSprite body = null;
		Engine.Build(() =>
		{
			// Capsule bottom at 1.05 − 0.5 = 0.55, above the floor whose top is at y 0. The motor
			// has 0.2 s to settle the player onto it.
			Stage(new Vector3(3f, 1.05f, 0f));
			// The player stands on a floor and moves through its motor; Aaru plays the jump on its body.
			Point("Floor", null, new Vector3(0f, -0.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 2f);
			player.AddComponent<CharacterMotor>();
			GameObject graphics = Point("Graphics", player.transform, player.transform.position);
			body = Point("Body", graphics.transform, player.transform.position).AddComponent<tk2dAnimatedSprite>();
			AaruAnimationState anim = graphics.AddComponent<AaruAnimationState>();
			anim.animBody = body;
			// The animation state script is disabled and gets only its animBody, so the Jump clip
			// on that body comes from outside its own Update.
			anim.enabled = false;
			slimy = new GameObject("Slimy");
			slimy.transform.position = new Vector3(2f, 0f, 0f);
			Point("SlimySprite", slimy.transform, slimy.transform.position).AddComponent<tk2dAnimatedSprite>().anim = Looping("Walk");
			killCollider = Point("SlimyCollider", slimy.transform, slimy.transform.position);
			Animation sweep = killCollider.AddComponent<Animation>();
			foreach (string side in new[] { "left", "right" }) sweep.AddClip(new AnimationClip { name = side, length = 1f }, "EnemySlimy_" + side + "_anim");
			// Top sits at (2, 1) with a 2-unit box spanning x 1 to 3 and y 0 to 2, so the player
			// at x 3 with radius 0.5 overlaps it.
			GameObject top = Point("Top", Point("Triggers", slimy.transform, slimy.transform.position).transform, new Vector3(2f, 1f, 0f));
			BoxCollider area = top.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(2f, 2f, 2f);
			top.AddComponent<EnemySlimyTrigger>();
			WaypointMovement walk = slimy.AddComponent<WaypointMovement>();
			walk.wayPointParent = Waypoints("SlimyPath", new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f));
			// startingPoint 2 refers to the second waypoint, x 3, which is 1 unit from the slimy's
			// start at x 2. At speed 3 that takes about 0.33 s, inside the 0.5 s window.
			walk.startingPoint = 2;
			walk.movementSpeed = 3f;
			walk.movement = WaypointMovement.Mode.SendMessage;
			walk.sendMessageReceiver = slimy.transform;
			slimy.AddComponent<EnemySlimy>().slimyCollider = killCollider;
		});
		Engine.RunSeconds(0.2f);
		Assert.True(player.GetComponent<CharacterMotor>().grounded);
		// Arrival is taken as x past 2.999 rather than exactly 3.
		Assert.True(RunUntil(() => slimy.transform.position.x > 2.999f, 0.5f));
		Engine.RunFrames(1);
		Assert.Equal("Jump", body.CurrentClip.name);
		Assert.True(killCollider.animation.IsPlaying("EnemySlimy_right_anim"));
		Engine.RunSeconds(0.3f);
		Assert.True(player.transform.position.y > 2f);
		Assert.Equal(-1f, slimy.GetComponentInChildren<tk2dAnimatedSprite>().scale.x);
		Assert.True(slimy.transform.position.x < 3f);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Sticky starts at the origin with the player directly above at (0, 3) and a stopper at y 6.
	/// It jumps through the player, killing it, and lands upside down (y scale -1) between y 5 and
	/// 6 on the top waypoints. The orb kill shows one kill effect, removes EnemySticky on the next
	/// frame, and destroys Sticky within 0.8 s.
	/// </summary>
	[Fact]
	public void StickyJumpsThroughThePlayerLandsOnTheCeilingAndDiesToTheOrb()
	{
		GameObject sticky = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(0f, 3f, 0f));
			sticky = Enemy("Sticky", null, Vector3.zero);
			Rigidbody rb = sticky.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			sticky.AddComponent<AudioSource>();
			Point("Wings", sticky.transform, Vector3.zero).AddComponent<tk2dAnimatedSprite>();
			Hazard("Kill", sticky.transform, Vector3.one);
			WaypointMovement walk = sticky.AddComponent<WaypointMovement>();
			walk.startMoving = false;
			// The bottom path runs from x -1 to 1 at y 0. The top path is the same span at y 6,
			// next to the stopper.
			walk.wayPointParent = Waypoints("Bottom", new Vector3(-1f, 0f, 0f), new Vector3(1f, 0f, 0f));
			walk.movementSpeed = 1f;
			EnemySticky script = sticky.AddComponent<EnemySticky>();
			script.botWaypoints = walk.wayPointParent;
			script.topWaypoints = Waypoints("Top", new Vector3(-1f, 6f, 0f), new Vector3(1f, 6f, 0f));
			// Nine empty sound slots.
			script.stickyAudio = new AudioClip[9];
			// A 0.2 s walk with no random spread makes Sticky jump soon after it starts.
			script.walkTime = 0.2f;
			script.walkTimeError = 0f;
			Point("StickyStopper", null, new Vector3(0f, 6f, 0f)).AddComponent<BoxCollider>().isTrigger = true;
		});
		Assert.True(RunUntil(() => hits.deaths > 0, 1f));
		// The y scale reaching -1 marks the landing on the ceiling. It is allowed 0.5 s after the
		// kill.
		Assert.True(RunUntil(() => sticky.GetComponent<tk2dAnimatedSprite>().scale.y == -1f, 0.5f));
		Assert.InRange(sticky.transform.position.y, 5f, 6f);

		OrbKills(sticky);
		Assert.Equal(1, sticky.GetComponent<KillEffect>().shown);
		Engine.RunFrames(1);
		// One frame after the kill the behavior component is gone, even though the object lasts
		// until the 0.8 s check.
		Assert.Null(sticky.GetComponent<EnemySticky>());
		Engine.RunSeconds(0.8f);
		Assert.True(sticky == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The pig starts at the origin with a one-unit death hazard and walks into the player at x 4
	/// within a second. After the orb kill it stays where it stopped for 0.5 s, shows one kill
	/// effect, and the rig is destroyed within another 0.3 s.
	/// </summary>
	[Fact]
	public void SunpigWalksIntoThePlayerAndDiesToTheOrb()
	{
		GameObject rig = null, pig = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(4f, 0f, 0f));
			rig = new GameObject("SunpigRig");
			pig = Enemy("Sunpig", rig.transform, Vector3.zero);
			pig.AddComponent<Animation>();
			pig.AddComponent<EnemySunpig>();
			Hazard("DeathCollider", pig.transform, Vector3.one);
		});
		Engine.RunSeconds(1f);
		Assert.Equal(1, hits.deaths);

		OrbKills(pig);
		Vector3 stoppedAt = pig.transform.position;
		Engine.RunSeconds(0.5f);
		// The position taken right after OrbKills is unchanged half a second later, so the kill
		// stops the walk.
		Assert.Equal(stoppedAt, pig.transform.position);
		Assert.Equal(1, pig.GetComponent<KillEffect>().shown);
		Engine.RunSeconds(0.3f);
		Assert.True(rig == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Both pigs get 0.5 s Freakout and Wallhit clips and looping Walk and Run clips. Their
	/// DeathCollider points carry no hazard, and the player waits at y 50 out of reach. The plain
	/// pig goes through freakout, runs, and turns on a Wallhit. The day boss pig starts on Wallhit
	/// with its collider off, walks right, and ignores a Wallhit until its cooldown has passed.
	/// </summary>
	[Fact]
	public void SunpigFreaksOutRunsAndTurnsAtAWallButTheDayBossPigTurnsOnlyAfterItsCooldown()
	{
		GameObject pig = null, bossPig = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(0f, 50f, 0f));
			pig = Enemy("Sunpig", new GameObject("SunpigRig").transform, Vector3.zero);
			bossPig = Enemy("DayBossSunpig", new GameObject("BossPigRig").transform, new Vector3(0f, 10f, 0f));
			foreach (GameObject go in new[] { pig, bossPig })
			{
				// Once makes Freakout and Wallhit last exactly 0.5 s (5 frames at 10 fps), while
				// Walk and Run loop.
				go.GetComponent<tk2dAnimatedSprite>().anim = new tk2dSpriteAnimation { clips = new[] { Once("Freakout", 0.5f), Once("Wallhit", 0.5f), Loop("Walk"), Loop("Run") } };
				go.AddComponent<Animation>();
				Point("DeathCollider", go.transform, go.transform.position);
			}
			pig.AddComponent<EnemySunpig>();
			bossPig.AddComponent<EnemySunpigDayBoss>();
		});
		Engine.RunFrames(1);
		tk2dAnimatedSprite bossSprite = bossPig.GetComponent<tk2dAnimatedSprite>();
		Assert.Equal("Wallhit", bossSprite.CurrentClip.name);
		// On the boss pig's first frame its Wallhit is playing and its collider is disabled.
		Assert.False(bossPig.collider.enabled);
		pig.SendMessage("Freakout");
		Engine.RunSeconds(1.5f);
		float x = pig.transform.position.x;
		Engine.RunFrames(1);
		// One frame's step of about 0.5 units to the right, measured 1.5 s after Freakout, is the
		// pig's running speed here.
		Assert.InRange(pig.transform.position.x - x, 0.45f, 0.55f);
		Assert.Equal(1f, bossSprite.scale.x);
		Assert.True(bossPig.transform.position.x > 0f);

		// The first Wallhit turns the plain pig: it plays Wallhit with its collider off. The boss
		// pig, still in cooldown, stays on Walk.
		pig.SendMessage("Wallhit");
		bossPig.SendMessage("Wallhit");
		Assert.Equal("Wallhit", pig.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.False(pig.collider.enabled);
		Assert.Equal("Walk", bossSprite.CurrentClip.name);
		Engine.RunSeconds(1f);
		// One second later the plain pig faces left (x scale -1).
		Assert.Equal(-1f, pig.GetComponent<tk2dAnimatedSprite>().scale.x);
		x = pig.transform.position.x;
		pig.SendMessage("Wallhit");
		Engine.RunSeconds(0.5f);
		// After a second Wallhit the pig has moved about 1.5 units left in 0.5 s and has its
		// collider back.
		Assert.InRange(pig.transform.position.x - x, -1.55f, -1.45f);
		Assert.True(pig.collider.enabled);

		// 1.5 s later the boss pig's cooldown has passed and a Wallhit plays its clip.
		Engine.RunSeconds(1.5f);
		bossPig.SendMessage("Wallhit");
		Assert.Equal("Wallhit", bossSprite.CurrentClip.name);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The zone is a 20 × 20 trigger at the origin, so the player at x 30 is outside it and at x 8
	/// is inside. TenticleShootDelay holds the first shot past one second, and by 1.3 s a bullet
	/// exists with the head turned to 180°. The shot kills the player, plays DuskBossBulletImpact,
	/// and is gone within 0.55 s. After the player leaves, no bullets remain and none appear for
	/// five more seconds.
	/// </summary>
	[Fact]
	public void TenticleFiresOneSecondAfterThePlayerEntersItsZoneAndTheShotKills()
	{
		GameObject tenticle = null;
		// The shot clip moves the bullet 30 units toward negative local x over two seconds.
		Transform bullet = Shot<EnemyTenticleDuskBossBullet>("DuskBullet", -30f);
		Engine.Build(() =>
		{
			Stage(new Vector3(30f, 0f, 0f));
			tenticle = new GameObject("Tenticle");
			GameObject head = Point("Head", tenticle.transform, Vector3.zero);
			AngleBetween aim = tenticle.AddComponent<AngleBetween>();
			aim.objectTwo = head.transform;
			EnemyTenticle script = tenticle.AddComponent<EnemyTenticle>();
			script.bulletPrefab = bullet;
			script.rotTransform = head.transform;
			script.bulletExit = Point("BulletExit", head.transform, Vector3.zero).transform;
			script.tenticleBaseSound = "";
			GameObject zone = new GameObject("TenticleZone");
			// The 20 × 20 × 1 box spans x and y from -10 to 10.
			zone.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 1f);
			zone.collider.isTrigger = true;
			// TenticleShootDelay shares the zone object with the SendMessageOnTrigger that sends
			// PlayerEnter and PlayerExit.
			zone.AddComponent<TenticleShootDelay>();
			SendMessageOnTrigger send = zone.AddComponent<SendMessageOnTrigger>();
			send.message = "PlayerEnter";
			send.exitMessage = "PlayerExit";
			send.receivers.Add(tenticle);
		});
		Engine.RunFrames(1);
		player.transform.position = new Vector3(8f, 0f, 0f);
		// A full second after entering, no bullet exists yet.
		Engine.RunSeconds(1f);
		Assert.Empty(Object.FindObjectsOfType<EnemyTenticleDuskBossBullet>());
		Engine.RunSeconds(0.3f);
		EnemyTenticleDuskBossBullet shot = Object.FindObjectOfType<EnemyTenticleDuskBossBullet>();
		Assert.Equal(180f, tenticle.transform.Find("Head").eulerAngles.z, 3);
		Assert.True(RunUntil(() => hits.deaths > 0, 1f));
		Assert.Equal("DuskBossBulletImpact", shot.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Engine.RunSeconds(0.55f);
		Assert.True(shot == null);
		// Leaving the zone stops the firing.
		player.transform.position = new Vector3(30f, 0f, 0f);
		// Two frames out of the zone let PlayerExit arrive. Any bullet already flying is then
		// given up to five seconds to finish.
		Engine.RunFrames(2);
		Assert.True(RunUntil(() => Object.FindObjectsOfType<EnemyTenticleDuskBossBullet>().Length == 0, 5f));
		// Five more seconds with none appearing shows that the firing has stopped, not just
		// paused.
		Engine.RunSeconds(5f);
		Assert.Empty(Object.FindObjectsOfType<EnemyTenticleDuskBossBullet>());
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// PlayerEnter is sent directly with no zone. For the first second nothing is fired. A single
	/// frame of horizontal input, then release, is enough for a shot that kills the player within
	/// 2.5 s.
	/// </summary>
	[Fact]
	public void BossTenticleHoldsFireUntilThePlayerMoves()
	{
		GameObject tenticle = null;
		Transform bullet = Shot<EnemyTenticleDuskBossBullet>("DuskBullet", -30f);
		Engine.Build(() =>
		{
			Stage(new Vector3(8f, 0f, 0f));
			// Gravity off keeps the player at (8, 0) while input could move it through the motor.
			player.AddComponent<CharacterMotor>().movement.gravity = 0f;
			tenticle = new GameObject("BossTenticle");
			GameObject head = Point("Head", tenticle.transform, Vector3.zero);
			tenticle.AddComponent<AngleBetween>().objectTwo = head.transform;
			EnemyBossTenticle script = tenticle.AddComponent<EnemyBossTenticle>();
			script.bulletPrefab = bullet;
			script.rotTransform = head.transform;
			script.bulletExit = Point("BulletExit", head.transform, Vector3.zero).transform;
			script.tenticleBaseSound = "";
		});
		Engine.RunFrames(1);
		tenticle.SendMessage("PlayerEnter");
		Engine.RunSeconds(1f);
		Assert.Empty(Object.FindObjectsOfType<EnemyTenticleDuskBossBullet>());
		// The axis is set for exactly one frame and then reset to 0.
		Input.SetAxis("MovementHorizontal", 1f);
		Engine.RunFrames(1);
		Input.SetAxis("MovementHorizontal", 0f);
		Assert.True(RunUntil(() => hits.deaths > 0, 2.5f));
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The day shot, with ShootOut at 0.1 s and a 20-unit flight, paralyzes the player. The motor's
	/// side speed is still 5 after another 1.9 s and is back to 10 after 0.2 s more, with no day
	/// bullet left.
	/// </summary>
	[Fact]
	public void DayTenticleShotParalyzesThePlayer()
	{
		GameObject tenticle = null;
		CharacterMotor motor = null;
		Transform bullet = Shot<EnemyTenticleDayBullet>("DayBullet", 20f, new AnimationEvent { functionName = "ShootOut", time = 0.1f });
		Engine.Build(() =>
		{
			Stage(new Vector3(6f, 0f, 0f));
			motor = Paralysable();
			GameObject baseObject = new GameObject("TenticleBase");
			baseObject.AddComponent<Animation>();
			tenticle = Point("TenticleDay", baseObject.transform, Vector3.zero);
			EnemyTenticleDay script = tenticle.AddComponent<EnemyTenticleDay>();
			script.bulletPrefab = bullet;
			GameObject pivot = Point("Pivot", tenticle.transform, Vector3.zero);
			// The pivot is turned 180° on z, with three pieces under it.
			pivot.transform.eulerAngles = new Vector3(0f, 0f, 180f);
			script.tenticlePieces = new Transform[3];
			for (int i = 0; i < 3; i++) script.tenticlePieces[i] = Point("Piece" + i, pivot.transform, Vector3.zero).transform;
			script.bulletExit = Point("BulletExit", null, Vector3.zero).transform;
		});
		Engine.RunFrames(1);
		tenticle.SendMessage("PlayerEnter");
		AssertParalyzed(motor);
		// Paralysis is still in force 1.9 s after AssertParalyzed returned and is over by 2.1 s.
		Engine.RunSeconds(1.9f);
		Assert.Equal(5f, motor.movement.maxSidewaysSpeed);
		Engine.RunSeconds(0.2f);
		Assert.Equal(10f, motor.movement.maxSidewaysSpeed);
		Assert.Empty(Object.FindObjectsOfType<EnemyTenticleDayBullet>());
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Two day tenticles each have a 10 × 10 trigger around (0, 3). The first gets PlayerEnter and
	/// PlayerExit from a zone at the origin, and the second gets ShootRandomly from an identical
	/// zone. The bullet prefab is a bare object. Each exit's child count serves as the count of
	/// shots fired.
	/// </summary>
	[Fact]
	public void DayTenticleKeepsOneShootingLoopThroughQuickReentryAndRandomModeAndResumesWhenReenabled()
	{
		GameObject[] tenticles = new GameObject[2];
		Transform[] exits = new Transform[2];
		// The bullet prefab is only a named empty object, so each shot adds an object counted
		// under the exit.
		Transform bullet = Engine.Asset(() => new GameObject("DayBullet").transform);
		Engine.Build(() =>
		{
			Stage(new Vector3(20f, 0f, 0f));
			for (int t = 0; t < 2; t++)
			{
				GameObject baseObject = Point("TenticleBase" + t, null, new Vector3(0f, 3f, 0f));
				baseObject.AddComponent<Animation>();
				tenticles[t] = Point("TenticleDay", baseObject.transform, baseObject.transform.position);
				tenticles[t].AddComponent<BoxCollider>().isTrigger = true;
				tenticles[t].GetComponent<BoxCollider>().size = new Vector3(10f, 10f, 2f);
				EnemyTenticleDay script = tenticles[t].AddComponent<EnemyTenticleDay>();
				script.bulletPrefab = bullet;
				// Limits of ±400 on all three pieces, wide enough for any aim.
				script.minAngle = new[] { -400, -400, -400 };
				script.maxAngle = new[] { 400, 400, 400 };
				GameObject pivot = Point("Pivot", tenticles[t].transform, baseObject.transform.position);
				pivot.transform.eulerAngles = new Vector3(0f, 0f, 180f);
				script.tenticlePieces = new Transform[3];
				for (int i = 0; i < 3; i++) script.tenticlePieces[i] = Point("Piece" + i, pivot.transform, pivot.transform.position).transform;
				// Each tenticle gets its own exit at the origin, and exits[t] records it for the
				// shot counts.
				exits[t] = script.bulletExit = Point("BulletExit" + t, null, Vector3.zero).transform;
			}
			// The first tracks the player in its zone; the same walk in puts the second in random mode.
			MessageZone(Vector3.zero, tenticles[0], "PlayerEnter", 0).exitMessage = "PlayerExit";
			// This zone gives only an enter value and no exit message, so leaving it sends the
			// random-mode tenticle nothing.
			MessageZone(Vector3.zero, tenticles[1], "ShootRandomly", 0);
		});
		Engine.RunFrames(1);
		// In, out and back in before the first shot: one loop each, a shot about every three seconds.
		player.transform.position = Vector3.zero;
		// Two frames in, two out, then in again, all before the first shot.
		Engine.RunFrames(2);
		player.transform.position = new Vector3(20f, 0f, 0f);
		Engine.RunFrames(2);
		player.transform.position = Vector3.zero;
		Engine.RunSeconds(5.5f);
		// After 5.5 s each tenticle has fired exactly twice. With one shot about every three
		// seconds, a second loop started by the re-entry would have produced more.
		Assert.Equal(2, exits[0].childCount);
		Assert.Equal(2, exits[1].childCount);

		// Switched off in the rotation pause after a shot: back on, it aims and fires again.
		Assert.True(RunUntil(() => exits[0].childCount == 3, 1f));
		// 0.75 s after the third shot the tenticle is in its pause after a shot. It is then
		// switched off for one frame.
		Engine.RunSeconds(0.75f);
		tenticles[0].SetActive(false);
		Engine.RunFrames(1);
		tenticles[0].SetActive(true);
		// The aim is recorded right after the tenticle comes back, and the player is moved 1 unit
		// so a new aim has to differ.
		Quaternion aim = tenticles[0].transform.Find("Pivot/Piece0").rotation;
		player.transform.position = new Vector3(1f, 0f, 0f);
		Engine.RunSeconds(0.5f);
		// Within 0.5 s a fourth shot has come from the first tenticle, and its first piece has
		// turned.
		Assert.Equal(4, exits[0].childCount);
		Assert.NotEqual(aim, tenticles[0].transform.Find("Pivot/Piece0").rotation);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// A player on the floor at (15, 1.05) is caught by the night bubble, becomes a child of the
	/// spike, loses control and has gravity 0. It is carried up past y 2.5 toward
	/// TenticleGoToPosition at (15, 4), then set free with control back and gravity 28 while the
	/// spike plays NightBurst and is destroyed within 1.45 s.
	/// </summary>
	[Fact]
	public void NightTenticleBubbleCatchesThePlayerCarriesThemToItsPointAndBurstsFree()
	{
		GameObject tenticle = null;
		CharacterMotor motor = null;
		Transform bullet = Engine.Asset(() =>
		{
			GameObject root = new GameObject("NightBullet"), bubble = Point("Bubble", root.transform, Vector3.zero);
			AnimationClip fly = new AnimationClip { name = "Fly" };
			// The bubble moves 20 units toward negative local x over two seconds, carrying the
			// spike child that holds the night bullet script.
			fly.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 2f, -20f));
			bubble.AddComponent<Animation>().clip = fly;
			GameObject spike = Point("Spike", bubble.transform, Vector3.zero);
			spike.AddComponent<tk2dAnimatedSprite>();
			spike.AddComponent<Animation>();
			CapsuleCollider cap = spike.AddComponent<CapsuleCollider>();
			cap.isTrigger = true;
			// The spike's capsule trigger starts disabled.
			cap.enabled = false;
			spike.AddComponent<EnemyTenticleNightBullet>();
			return root.transform;
		});
		Engine.Build(() =>
		{
			Stage(new Vector3(15f, 1.05f, 0f));
			// The floor is centered at x 10 and 30 wide, spanning x -5 to 25, so it is under the
			// player at x 15.
			Point("Floor", null, new Vector3(10f, -0.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(30f, 1f, 2f);
			motor = player.AddComponent<CharacterMotor>();
			// AaruChargeRotate is present but disabled.
			player.AddComponent<AaruChargeRotate>().enabled = false;
			GameObject graphics = Point("Graphics", player.transform, player.transform.position);
			AaruAnimationState anim = graphics.AddComponent<AaruAnimationState>();
			anim.animBody = Point("Body", graphics.transform, player.transform.position).AddComponent<tk2dAnimatedSprite>();
			anim.enabled = false;
			GameObject rig = new GameObject("NightTenticleRig");
			// The go-to point is a sibling of the tenticle under the rig at (15, 4), 3 units above
			// the player's feet area.
			Point("TenticleGoToPosition", rig.transform, new Vector3(15f, 4f, 0f));
			tenticle = Point("Tenticle", rig.transform, new Vector3(0f, 1f, 0f));
			GameObject head = Point("Head", tenticle.transform, tenticle.transform.position);
			tenticle.AddComponent<AngleBetween>().objectTwo = head.transform;
			EnemyTenticle script = tenticle.AddComponent<EnemyTenticle>();
			script.bulletPrefab = bullet;
			script.rotTransform = head.transform;
			script.bulletExit = Point("BulletExit", head.transform, head.transform.position).transform;
			script.tenticleBaseSound = "";
		});
		Engine.RunFrames(1);
		tenticle.SendMessage("PlayerEnter");
		// The player's parent becoming non-null marks the catch, which has 2 s to happen. That
		// parent has to be the spike carrying the night bullet script.
		Assert.True(RunUntil(() => player.transform.parent != null, 2f));
		EnemyTenticleNightBullet spikeScript = player.transform.parent.GetComponent<EnemyTenticleNightBullet>();
		Assert.NotNull(spikeScript);
		// Two frames after the catch the player has lost control and has gravity 0.
		Engine.RunFrames(2);
		Assert.False(motor.canControl);
		Assert.Equal(0f, motor.movement.gravity);

		// Release is the player's parent going back to null within 1.5 s, at a height above 2.5.
		Assert.True(RunUntil(() => player.transform.parent == null, 1.5f));
		Assert.True(player.transform.position.y > 2.5f);
		Assert.True(motor.canControl);
		Assert.Equal(28f, motor.movement.gravity);
		Assert.Equal("NightBurst", spikeScript.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Engine.RunSeconds(1.45f);
		Assert.True(spikeScript == null);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Frames 0, 1 and 4 of the five-frame Lick clip fire events with the ints 0, 1 and 2. At 10
	/// fps they start at 0, 0.1 and 0.4 s. By 0.15 s the push trigger is on and the tongue collider
	/// is off. By 0.45 s the player has been pushed past x -2 and the colliders are swapped back.
	/// </summary>
	[Fact]
	public void TongueFrameEventsSwapItsColliderForAPushThatThrowsThePlayerBack()
	{
		GameObject push = null, lick = null;
		EnemyTongue tongue = null;
		Engine.Build(() =>
		{
			Stage(Vector3.zero);
			// No gravity, so only the push zone's -20 x velocity moves the player.
			player.AddComponent<CharacterMotor>().movement.gravity = 0f;
			GameObject go = new GameObject("Tongue");
			go.transform.position = new Vector3(3f, 0f, 0f);
			tongue = go.AddComponent<EnemyTongue>();
			tongue.animSprite = go.AddComponent<tk2dAnimatedSprite>();
			tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[5];
			for (int i = 0; i < 5; i++) frames[i] = new tk2dSpriteAnimationFrame();
			frames[0].triggerEvent = frames[1].triggerEvent = frames[4].triggerEvent = true;
			frames[1].eventInt = 1;
			frames[4].eventInt = 2;
			tongue.animSprite.anim = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "Lick", fps = 10f, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = frames } } };
			push = Point("PushTrigger", go.transform, go.transform.position);
			BoxCollider pushArea = push.AddComponent<BoxCollider>();
			pushArea.isTrigger = true;
			// Both triggers are 8 wide and centered at the tongue's x 3, spanning -1 to 7, so the
			// player at the origin is inside each.
			pushArea.size = new Vector3(8f, 2f, 2f);
			push.AddComponent<PushZone>().xVelocity = -20f;
			// The push starts inactive while the tongue collider starts active.
			push.SetActive(false);
			lick = Point("TongueCollider", go.transform, go.transform.position);
			BoxCollider lickArea = lick.AddComponent<BoxCollider>();
			lickArea.isTrigger = true;
			lickArea.size = new Vector3(8f, 2f, 2f);
			lick.AddComponent<EnemyTongueHit>();
			tongue.pushTrigger = push;
			tongue.tongueCollider = lick;
		});
		// Before any frame the hit sound is not playing. Two frames with the player inside the
		// tongue collider start it.
		Assert.False(AudioController.IsPlaying("enemyTongueHit"));
		Engine.RunFrames(2);
		Assert.True(AudioController.IsPlaying("enemyTongueHit"));
		// Playing Lick starts the enemyTongue sound at once, before any frame runs.
		tongue.animSprite.Play("Lick");
		Assert.True(AudioController.IsPlaying("enemyTongue"));
		// 0.15 s is past frame 1's event at 0.1 s and before frame 4's at 0.4 s.
		Engine.RunSeconds(0.15f);
		Assert.True(push.activeSelf);
		Assert.False(lick.activeSelf);
		// 0.45 s in total is past frame 4's event, by which time the push has moved the player
		// below x -2.
		Engine.RunSeconds(0.3f);
		Assert.True(player.transform.position.x < -2f);
		Assert.False(push.activeSelf);
		Assert.True(lick.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The ball at the origin first faces the player straight below at (0, -5), which is 270° on z.
	/// After ChangeTarget(0) it faces the first hole at (10, 0), which is 0°.
	/// </summary>
	[Fact]
	public void NightBossElectricBallFacesThePlayerThenTheHoleItIsSentTo()
	{
		GameObject ball = null;
		NightBossRepeatElectricBall script = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(0f, -5f, 0f));
			ball = new GameObject("ElectricBall");
			ball.AddComponent<tk2dAnimatedSprite>();
			ball.AddComponent<SphereCollider>().isTrigger = true;
			ball.AddComponent<Rigidbody>().isKinematic = true;
			ball.AddComponent<Animation>();
			ball.AddComponent<AudioSource>();
			script = ball.AddComponent<NightBossRepeatElectricBall>();
			script.holeCenterList.Add(Point("Hole0", null, new Vector3(10f, 0f, 0f)).transform);
			script.holeCenterList.Add(Point("Hole1", null, new Vector3(0f, 10f, 0f)).transform);
			script.holeCenterList.Add(Point("Hole2", null, new Vector3(-10f, 0f, 0f)).transform);
		});
		Engine.RunFrames(2);
		Assert.Equal(270f, ball.transform.eulerAngles.z, 3);
		script.ChangeTarget(0);
		Engine.RunFrames(2);
		Assert.Equal(0f, ball.transform.eulerAngles.z, 3);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Both balls fly 10 units right in a second toward a solid stopper at x 10 whose 8-unit height
	/// spans y -1.5 to 6.5, covering the repeating ball at y 0 and the once ball at y 5. After they
	/// explode, the ball with stopTime 0.5 flies again from its start with its collider on, and the
	/// one with -1 stays exploded.
	/// </summary>
	[Fact]
	public void ElectricityBallExplodesOnItsStopperAndFliesAgainAfterStopTimeUnlessStopTimeIsMinusOne()
	{
		ElectricityBall repeating = null, once = null;
		Engine.Build(() =>
		{
			// The player is parked 20 units below, away from the balls' paths.
			Stage(new Vector3(0f, -20f, 0f));
			repeating = Ball("RepeatingBall", new Vector3(0f, 0f, 0f), 0.5f);
			once = Ball("OnceBall", new Vector3(0f, 5f, 0f), -1f);
			// The stopper's near face is at x 9.5, which the balls reach at about 0.95 s.
			Point("ElectricityBallStopper", null, new Vector3(10f, 2.5f, 0f)).AddComponent<BoxCollider>().size = new Vector3(1f, 8f, 2f);
		});
		// The once ball's collider going off marks the explosion and is allowed 1.2 s.
		Assert.True(RunUntil(() => !once.collider.enabled, 1.2f));
		Engine.RunFrames(3);
		Assert.True(AudioController.IsPlaying("nightElectricityBallExplosion"));
		Assert.Equal("LightningBallExp", repeating.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		// Below x 1 after the explosion: the repeating ball is back at its start.
		Assert.True(repeating.transform.position.x < 1f);
		// 0.6 s is past the 0.5 s stopTime, so the repeating ball is flying again past x 1 while
		// the once ball stays exploded.
		Engine.RunSeconds(0.6f);
		Assert.Equal("LightningBall", repeating.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.True(repeating.collider.enabled);
		Assert.True(repeating.transform.position.x > 1f);
		Assert.Equal("LightningBallExp", once.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
		Assert.False(once.collider.enabled);
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// The orb at (3, 1) lies inside the eater's 10 × 10 trigger. Within two frames the attack
	/// sound is playing and the symbol has started moving toward the orb but has not reached x 3.
	/// Three frames later it sits exactly on the orb's x and y with its own z of -2.01, and the orb
	/// has received DestroyBullet.
	/// </summary>
	[Fact]
	public void EaterSymbolPullsItsSymbolOntoTheOrbAndDestroysIt()
	{
		GameObject symbol = null, orb = null;
		Engine.Build(() =>
		{
			GameObject eater = new GameObject("EaterSymbol");
			BoxCollider area = eater.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(10f, 10f, 2f);
			// The symbol keeps its z of -2.01, which the final position check requires.
			symbol = Point("Symbol", eater.transform, new Vector3(0f, 0f, -2.01f));
			eater.AddComponent<EaterSymbol>().symbolTransform = symbol.transform;
			orb = Point("Bullet", null, new Vector3(3f, 1f, 0f));
			orb.tag = "Bullet";
			orb.AddComponent<SphereCollider>().isTrigger = true;
			orb.AddComponent<Rigidbody>().useGravity = false;
			orb.AddComponent<OrbProbe>();
		});
		// At two frames the orb has not been destroyed yet, so the pull happens before the
		// destroy.
		Engine.RunFrames(2);
		Assert.True(AudioController.IsPlaying("dawnEaterSymbolAttack"));
		Assert.True(symbol.transform.position.x < 3f);
		Assert.Equal(0, orb.GetComponent<OrbProbe>().destroyed);
		Engine.RunFrames(3);
		Assert.Equal(new Vector3(3f, 1f, -2.01f), symbol.transform.position);
		Assert.True(orb.GetComponent<OrbProbe>().destroyed > 0);
		Assert.Empty(Debug.Errors);
	}

	// The ball ignores the player for a second, then throws it away from itself once and goes; while
	// the player is immune (after a Dawn tangle), another ball hits without a throw.
	[Fact]
	public void KnockBackBallIgnoresThePlayerForASecondThenThrowsItBackOnceAndGoes()
	{
		// The player is parked at (0, -10) with gravity off. Moving it to (0.5, -5.5) puts it
		// against the ball's center at (0, -5), offset by (0.5, -0.5), which is down and to the
		// right at 45°.
		GameObject ball = null, high = null, second = null;
		Engine.Build(() =>
		{
			Stage(new Vector3(0f, -10f, 0f));
			player.AddComponent<CharacterMotor>().movement.gravity = 0f;
			ball = Point("KnockBackSphere", null, new Vector3(0f, -5f, 0f));
			high = Point("RisenSphere", null, new Vector3(10f, 1f, 0f));
			second = Point("SecondSphere", null, new Vector3(20f, -5f, 0f));
			foreach (GameObject go in new[] { ball, high, second })
			{
				go.AddComponent<SphereCollider>().isTrigger = true;
				go.AddComponent<tk2dAnimatedSprite>();
				Animation anim = go.AddComponent<Animation>();
				anim.clip = new AnimationClip { name = "hit", length = 1f };
				anim.playAutomatically = false;
				KnockBackBall knock = go.AddComponent<KnockBackBall>();
				// Both fields are set by name through MechanicsTests.Set: a force of 20 and an
				// aimer child at the sphere.
				MechanicsTests.Set(knock, "pushBackForce", 20f);
				MechanicsTests.Set(knock, "dummyAimer", Point("DummyAimer", go.transform, go.transform.position).transform);
			}
		});
		player.transform.position = new Vector3(0.5f, -5.5f, 0f);
		Engine.RunFrames(2);
		// By then the sphere at (10, 1) has been destroyed.
		Assert.True(high == null);
		Assert.True(ball.collider.enabled);
		Assert.False(ball.animation.IsPlaying("hit"));
		// During the first second the ball leaves the player alone: no hit clip, its collider is
		// on, and the player's x velocity is 0.
		Assert.Equal(0f, Aaru.Instance.xVelocity);
		player.transform.position = new Vector3(0f, -10f, 0f);
		// The player is kept away for a second before touching the ball again.
		Engine.RunSeconds(1f);
		player.transform.position = new Vector3(0.5f, -5.5f, 0f);
		Engine.RunFrames(2);
		Assert.True(ball.animation.IsPlaying("hit"));
		Assert.False(ball.collider.enabled);
		// Thrown down and to the right, away from the ball, at its force (the motor slows x in the air).
		Assert.InRange(Aaru.Instance.xVelocity, 13f, 20f / Mathf.Sqrt(2f));
		// Force 20 along 45° gives 20/√2 ≈ 14.14 on each axis: y is exactly -14.142, and x lies
		// between 13 and 14.14 because the motor slows x in the air.
		Assert.Equal(-20f / Mathf.Sqrt(2f), Aaru.Instance.yVelocity, 3);
		// The ball is destroyed within 2.05 s of the throw.
		Engine.RunSeconds(2.05f);
		Assert.True(ball == null);

		// Velocities are zeroed so the immune check below starts from 0.
		Aaru.Instance.xVelocity = Aaru.Instance.yVelocity = 0f;
		// aaruImmune is static and shared by every KnockBackBall, so the finally block resets it
		// for the rest of the run.
		KnockBackBall.aaruImmune = true;
		try
		{
			player.transform.position = new Vector3(20.5f, -5f, 0f);
			Engine.RunFrames(2);
			Assert.True(second.animation.IsPlaying("hit"));
			Assert.Equal(0f, Aaru.Instance.xVelocity);
		}
		finally { KnockBackBall.aaruImmune = false; }
		Assert.Empty(Debug.Errors);
	}

	/// <summary>
	/// Counts the Death messages the player receives.
	/// </summary>
	class PlayerHits : MonoBehaviour
	{
		public int deaths;
		/// <summary>
		/// SendMessage finds methods by name even when they are private, so this method needs no
		/// access modifier.
		/// </summary>
		void Death() { deaths++; }
	}

	/// <summary>
	/// Counts the DoKillEffect messages an enemy receives. Orb kills are checked with shown == 1.
	/// </summary>
	class KillEffect : MonoBehaviour
	{
		public int shown;
		void DoKillEffect() { shown++; }
	}

	/// <summary>
	/// On the orb: touched marks its first trigger contact, and destroyed counts DestroyBullet
	/// messages.
	/// </summary>
	class OrbProbe : MonoBehaviour
	{
		public int destroyed;
		public bool touched;
		void DestroyBullet() { destroyed++; }
		/// <summary>
		/// Set on any trigger entry and never cleared, so OrbKills stops stepping after the first
		/// contact.
		/// </summary>
		void OnTriggerEnter(Collider hit) { touched = true; }
	}
}
