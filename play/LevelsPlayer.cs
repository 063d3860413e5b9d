// Level 4: one playable tutorial level with the player.
using System.Reflection;
using UnityEngine;

public static partial class Levels
{
	// Left to right: wall, spawn (x 0), camera zoom zone, checkpoint, death zone, burning zone,
	// breakable wall, finish, a slope tilted 40 degrees (steeper than the player's 30 degree slope
	// limit, so the player slides down it to the right; not in the CanSlideTrigger over its left
	// end), wall. Floor top at y 0; walls on the walls layer (10), tagged Wall.
	// Axes: MovementHorizontal, Jump, Shoot, Teleport, Charge; the mouse aims; the button Esc
	// pauses. The pause menu's Resume, Restart and Exit sit at pixels (640,430), (640,360), (640,290).
	static void PlayerLevel()
	{
		PlayerLevelKit.RegisterAssets();
		PlayerLevelKit.BuildScene();
	}

	static class PlayerLevelKit
	{
		const int PlayerLayer = 8, WallsLayer = 10, BulletLayer = 12;

		static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
		{
			BoxCollider b = go.AddComponent<BoxCollider>();
			b.size = size;
			b.isTrigger = trigger;
			return b;
		}
		static GameObject Solid(string name, Vector3 pos, Vector3 size)
		{
			GameObject go = Obj(name, null, pos);
			go.tag = "Wall";
			go.layer = WallsLayer;
			Box(go, size, false);
			return go;
		}
		static tk2dAnimatedSprite Sprite(string name, Transform parent, Vector3 localPos)
		{
			return Obj(name, parent, localPos).AddComponent<tk2dAnimatedSprite>();
		}
		// Sets an inspector field that the script keeps private ([SerializeField]).
		static void Field(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		// The body's clip library: the names AaruAnimationState plays, three frames each at 30 fps (runs
		// loop); Slide has 14, as PlaySlide starts it at frame 0 or 7 by the way the player faces.
		static tk2dSpriteAnimation Clips(params string[] names)
		{
			tk2dSpriteAnimation library = new tk2dSpriteAnimation { clips = new tk2dSpriteAnimationClip[names.Length] };
			for (int i = 0; i < names.Length; i++)
				library.clips[i] = new tk2dSpriteAnimationClip
				{
					name = names[i], fps = 30f,
					wrapMode = names[i].StartsWith("Run") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once,
					frames = new tk2dSpriteAnimationFrame[names[i] == "Slide" ? 14 : 3]
				};
			foreach (tk2dSpriteAnimationClip clip in library.clips)
				for (int f = 0; f < clip.frames.Length; f++) clip.frames[f] = new tk2dSpriteAnimationFrame();
			return library;
		}

		// The prefabs the scripts load by name: the player, the cursor and the audio controller.
		public static void RegisterAssets()
		{
			Resources.Register("MainCharacter", Engine.Asset(MainCharacter));
			Resources.Register("Cursor", Engine.Asset(Cursor));
			Resources.Register("AudioControllerGlobal", Engine.Asset(() => new GameObject("AudioControllerGlobal")));
		}

		static GameObject MainCharacter()
		{
			GameObject root = new GameObject("MainCharacter");
			root.tag = "Player";
			root.layer = PlayerLayer;
			root.AddComponent<CharacterController>().slopeLimit = 30f;
			root.AddComponent<CharacterMotor>();
			root.AddComponent<Controller2D>().wallsLayer = 1 << WallsLayer;
			root.AddComponent<Aaru>();
			Obj("MainCharacterCameraPoint", root.transform, Vector3.zero);
			Obj("Aim", root.transform, Vector3.zero).AddComponent<AaruAim>();

			GameObject graphics = Obj("Graphics", root.transform, Vector3.zero);
			tk2dAnimatedSprite body = Sprite("Body", graphics.transform, Vector3.zero);
			body.anim = Clips("Run", "RunBackwards", "Jump", "JumpBackwards", "Fall", "Land", "LandBackwards", "Turn", "TurnReversed", "TurnInAir", "Charge", "Slide", "Death");
			tk2dAnimatedSprite effects = Sprite("EffectsFront", graphics.transform, Vector3.zero);
			AaruAnimationState anim = graphics.AddComponent<AaruAnimationState>();
			anim.graphicsParent = graphics.transform;
			anim.graphicsEffectsFront = effects.transform;
			anim.animBody = body;
			tk2dAnimatedSprite ghost = Sprite("Ghost", root.transform, Vector3.zero);
			tk2dAnimatedSprite damage = Sprite("DamageEffects", root.transform, Vector3.zero);

			AaruShoot shoot = root.AddComponent<AaruShoot>();
			shoot.bulletPrefab = Engine.Asset(Bullet).transform;
			shoot.canShoot = true;
			root.AddComponent<AaruTeleport>().canTeleport = true;
			AaruChargeRotate charge = root.AddComponent<AaruChargeRotate>();
			charge.canCharge = true;
			charge.charGraphics = graphics.transform;
			charge.bodyGraphics = body;
			root.AddComponent<PlayerMod>().damageEffects = damage.transform;
			TeleportEffect teleport = root.AddComponent<TeleportEffect>();
			teleport.AaruBody = body.transform;
			teleport.forEverAlone = ghost.transform;
			Field(teleport, "_renderer_AaruCurrent", body.renderer);
			Field(teleport, "_renderer_AaruForeverAlone", ghost.renderer);
			return root;
		}

		// The orb: a solid body that flies and stops at walls, with a wider trigger (its own kinematic
		// body, so what it touches is reported to it alone) that reports walls.
		static GameObject Bullet()
		{
			GameObject root = new GameObject("Bullet");
			root.tag = "Bullet";
			root.layer = BulletLayer;
			root.AddComponent<Rigidbody>().useGravity = false;
			root.AddComponent<SphereCollider>().radius = 0.3f;
			BulletMod mod = root.AddComponent<BulletMod>();
			mod.animSprite = Sprite("BulletSprite", root.transform, Vector3.zero);
			GameObject sensor = Obj("WallSensor", root.transform, Vector3.zero);
			sensor.layer = BulletLayer;
			SphereCollider s = sensor.AddComponent<SphereCollider>();
			s.radius = 0.5f;
			s.isTrigger = true;
			sensor.AddComponent<BulletEffect>().bulletModScript = mod;
			sensor.AddComponent<Rigidbody>().isKinematic = true;
			return root;
		}

		static GameObject Cursor()
		{
			GameObject root = new GameObject("Cursor");
			root.AddComponent<tk2dAnimatedSprite>();
			GameObject ball = Obj("BallAlive", root.transform, Vector3.zero);
			ball.AddComponent<MeshRenderer>();
			ball.SetActive(false);
			tk2dAnimatedSprite close = Sprite("Cursor_close", root.transform, Vector3.zero);
			Obj("BallAliveConsole", close.transform, Vector3.zero).AddComponent<MeshRenderer>();
			root.AddComponent<mousePointer>().ballAlive = ball;
			return root;
		}

		public static void BuildScene()
		{
			// Cameras: the main camera follows the player; the GUI camera holds the fullscreen overlays.
			GameObject cameras = Obj("Cameras", null, Vector3.zero);
			GameObject main = MainCamera("Main Camera", cameras.transform, new Vector3(0f, 0f, -10f), 11f);
			main.AddComponent<cameraScrolling>();
			main.AddComponent<CameraFocus>();
			GameObject gui = Obj("GUI", cameras.transform, new Vector3(1000f, 0f, -10f));
			Camera guiCam = gui.AddComponent<Camera>();
			guiCam.orthographic = true;
			guiCam.depth = 1f;
			GameObject overlay = Obj("FullscreenEffects", gui.transform, new Vector3(0f, 0f, 1f));
			overlay.AddComponent<Animation>();
			tk2dSprite overlaySprite = overlay.AddComponent<tk2dSprite>();
			tk2dSprite black = Obj("BlackFade", gui.transform, new Vector3(0f, 0f, 1f)).AddComponent<tk2dSprite>();
			black.color = Color.black;
			tk2dSprite white = Obj("WhiteFade", gui.transform, new Vector3(0f, 0f, 1f)).AddComponent<tk2dSprite>();
			white.color = new Color(1f, 1f, 1f, 0f);
			CameraFullscreenEffects effects = main.AddComponent<CameraFullscreenEffects>();
			effects.guiFullscreen = overlaySprite;
			effects.blackFade = black.gameObject.AddComponent<AlphaFade>();
			effects.whiteFade = white.gameObject.AddComponent<AlphaFade>();
			Sprite("DeathScreen", gui.transform, new Vector3(0f, 0f, 2f)).gameObject.AddComponent<DeathScreen>();

			// Level art streaming: one texture area; its loading end starts the level timer.
			GameObject timer = Obj("LevelTimer", null, new Vector3(0f, 8f, 0f));
			Obj("Time", timer.transform, Vector3.zero).AddComponent<TextMesh>();
			Obj("TimeShadow", timer.transform, Vector3.zero).AddComponent<TextMesh>();
			timer.AddComponent<LevelTimer>();
			GameObject eminem = Obj("EMINEMTexturesParent", null, Vector3.zero);
			eminem.AddComponent<EMINEMFinishedLoading>().messageObjects = new[] { timer };
			GameObject area = Obj("EMINEMTextures1", eminem.transform, new Vector3(20f, 0f, 0f));
			area.AddComponent<EMINEMTextures>().rendererFG = area.AddComponent<MeshRenderer>();
			eminem.SetActive(false);

			GameObject info = Obj("LevelInfo", null, Vector3.zero);
			LevelInfo levelInfo = info.AddComponent<LevelInfo>();
			levelInfo.worldNum = 0;
			levelInfo.levelNum = 1;

			GameObject spawn = Obj("Spawn", null, new Vector3(0f, 1f, 0f));
			spawn.AddComponent<MeshRenderer>();
			spawn.AddComponent<SpawnOnCube>().eminemTextures = eminem;

			Solid("Floor", new Vector3(20f, -0.5f, 0f), new Vector3(80f, 1f, 2f));
			Solid("LeftWall", new Vector3(-8.5f, 5f, 0f), new Vector3(1f, 10f, 2f));
			Solid("RightWall", new Vector3(56.5f, 5f, 0f), new Vector3(1f, 10f, 2f));

			// Camera zoom zone under the CameraModifers it reports to.
			CameraModifers modifiers = Obj("CameraModifiers", null, Vector3.zero).AddComponent<CameraModifers>();
			GameObject zoom = Obj("CameraZoom", modifiers.transform, new Vector3(8f, 2f, 0f));
			Box(zoom, new Vector3(4f, 6f, 2f), true);
			CameraMod mod = zoom.AddComponent<CameraMod>();
			mod.cameraZoom = true;
			mod.zoom = new CameraModZoom { enterZoomSize = 8f, exitZoomSize = 11f };

			// Checkpoint 1 and where the player starts from it.
			GameObject zone = Obj("CheckPointZone", null, new Vector3(14f, 2f, 0f));
			Box(zone, new Vector3(2f, 6f, 2f), true);
			tk2dAnimatedSprite flag = Sprite("CheckPointSprite", zone.transform, Vector3.zero);
			Obj("Activated", flag.transform, Vector3.zero).SetActive(false);
			GameObject point = Obj("CheckPointPos", zone.transform, new Vector3(0f, -1f, 0f));
			CheckPointZone cpz = zone.AddComponent<CheckPointZone>();
			cpz.pointNumber = 1;
			cpz.animSprite = flag;
			cpz.pointPos = point.transform;
			GameObject checkpoints = Obj("Checkpoints", null, Vector3.zero);
			Checkpoints cps = checkpoints.AddComponent<Checkpoints>();
			cps.cameraModifiers = modifiers;
			cps.assetsActiveZones = checkpoints.AddComponent<ObjectMessagesMultiple>();
			cps.checkPointInfo = new[] { new CheckPointInfo { checkPointTransform = point.transform, activateZones = new int[0], cameraSize = 11 } };
			Obj("BeforeCheckPointOnly", null, new Vector3(4f, 3f, 0f)).AddComponent<CheckPointDestroyObject>().checkPointNum = 1;
			GameObject lift = Obj("LiftTrigger", null, new Vector3(16f, 2f, 0f));
			Box(lift, new Vector3(1f, 4f, 2f), true);
			lift.AddComponent<SendMessageOnTrigger>();
			GameObject stop = Obj("LiftStopAnimation", null, new Vector3(14f, 2f, 0f));
			Box(stop, new Vector3(3f, 4f, 2f), true);
			CheckPointStopAnimation stopAnim = stop.AddComponent<CheckPointStopAnimation>();
			stopAnim.moveTrigger = lift;
			stopAnim.checkPointNumber = 1;

			GameObject death = Obj("DeathZone", null, new Vector3(21f, 0.25f, 0f));
			Box(death, new Vector3(2f, 0.5f, 2f), true);
			death.AddComponent<DeathZone>().destroyBullet = true;
			GameObject burn = Obj("BurningZone", null, new Vector3(27f, 1f, 0f));
			Box(burn, new Vector3(2f, 2f, 2f), true);
			burn.AddComponent<DeathZone>().zoneType = DeathZone.ZoneType.Burning;

			// A wall that breaks when charged into; its trigger reaches past it on both sides.
			GameObject wall = Solid("BreakableWall", new Vector3(34.5f, 5f, 0f), new Vector3(1f, 10f, 2f));
			BreakableWall breakable = wall.AddComponent<BreakableWall>();
			breakable.animExplosion = Sprite("Explosion", wall.transform, Vector3.zero);
			tk2dAnimatedSprite piece = Sprite("WallPiece", wall.transform, Vector3.zero);
			piece.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			breakable.animWallPieces = new[] { piece };
			GameObject breakTrigger = Obj("BreakTrigger", wall.transform, Vector3.zero);
			Box(breakTrigger, new Vector3(3f, 10f, 2f), true);
			BreakableWallTrigger bwt = breakTrigger.AddComponent<BreakableWallTrigger>();
			bwt.minValue = new[] { 0f };
			bwt.maxValue = new[] { 360f };

			// The pause menu rides in front of the main camera; buttons are clicked through it.
			GameObject pause = Obj("PauseMenu", main.transform, new Vector3(0f, 0f, 5f));
			GameObject[] buttons = new GameObject[3];
			string[] messages = { "Resume", "RestartLevel", "ExitLevel" };
			for (int i = 0; i < 3; i++)
			{
				buttons[i] = Obj(messages[i], pause.transform, new Vector3(0f, 2f - 2f * i, 0f));
				buttons[i].AddComponent<TextMesh>();
				Box(buttons[i], new Vector3(4f, 1.5f, 0.2f), true);
				buttons[i].AddComponent<PauseMenuButton>().buttonMessage = messages[i];
			}
			PauseMenu menu = pause.AddComponent<PauseMenu>();
			menu.blackFade = Obj("PauseBlack", pause.transform, new Vector3(0f, 0f, 1f)).AddComponent<tk2dSprite>();
			menu.deathCounter = Obj("DeathCounterText", pause.transform, new Vector3(0f, 5f, 0f)).AddComponent<TextMesh>();
			menu.levelTime = Obj("LevelTimeText", pause.transform, new Vector3(0f, 4f, 0f)).AddComponent<TextMesh>();
			menu.theButtons = buttons;

			GameObject finish = Obj("FinishLevel", null, new Vector3(44f, 2f, 0f));
			Box(finish, new Vector3(2f, 6f, 2f), true);
			finish.AddComponent<FinishLevel>().pauseMenu = pause;

			// The slope: an 8 x 1 box turned 40 degrees, resting on the floor (top at y 5.91, x 46.6 to 53.4).
			GameObject slope = Solid("Slope", new Vector3(50f, 2.954f, 0f), new Vector3(8f, 1f, 2f));
			slope.transform.rotation = Quaternion.Euler(0f, 0f, -40f);
			GameObject noSlide = Obj("NoSlideZone", null, new Vector3(47.5f, 7f, 0f));
			Box(noSlide, new Vector3(2f, 2f, 2f), true);
			noSlide.AddComponent<CanSlideTrigger>();
		}
	}
}
