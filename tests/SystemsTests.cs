using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static MechanicsTests;

public class SystemsTests : EngineTest
{
	// A level's player: Aaru over a motor, its shoot/teleport/charge parts present but idle, and the
	// camera whose black fade the level fades in with.
	static Aaru LevelPlayer(Vector3 at, out tk2dSprite blackFade)
	{
		Aaru player = Player(at);
		foreach (System.Type part in new[] { typeof(AaruShoot), typeof(AaruTeleport), typeof(AaruChargeRotate) })
			((Behaviour)player.gameObject.AddComponent(part)).enabled = false;
		GameObject fade = new GameObject("BlackFade");
		blackFade = fade.AddComponent<tk2dSprite>();
		blackFade.color = Color.black;
		Camera.main.GetComponent<CameraFullscreenEffects>().blackFade = fade.AddComponent<AlphaFade>();
		return player;
	}

	static MeshRenderer Quad(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<MeshFilter>();
		return go.AddComponent<MeshRenderer>();
	}

	class Listener : MonoBehaviour
	{
		public List<string> heard = new List<string>();
		void FinishedLoading() { heard.Add("FinishedLoading"); }
		void DestroyTangle() { heard.Add("DestroyTangle"); }
	}

	// ---- J25: level art streaming and spawn ----

	[Fact]
	public void LevelArtStreamsInNearThePlayerFadesTheLevelInAndGivesInputBack()
	{
		Aaru player = null;
		tk2dSprite black = null;
		MeshRenderer fg1 = null, bg1 = null, fg2 = null;
		Listener listener = null;
		Texture2D transparent = null;
		Engine.AddLevel(9, "Day2", () =>
		{
			player = LevelPlayer(Vector3.zero, out black);
			listener = new GameObject("Listener").AddComponent<Listener>();
			GameObject root = new GameObject("EMINEMTexturesParent");
			root.AddComponent<EMINEMFinishedLoading>().messageObjects = new[] { listener.gameObject };
			transparent = new Texture2D(4, 4) { name = "Transparent_Frame_01" };
			for (int i = 1; i <= 2; i++)
			{
				EMINEMTextures tex = new GameObject("EMINEMTextures" + i).AddComponent<EMINEMTextures>();
				tex.transform.parent = root.transform;
				tex.transform.position = new Vector3((i - 1) * 300f, 0f, 0f);
				tex.worldName = "Day";
				tex.levelName = "2";
				tex.transparantTexture = transparent;
				tex.rendererFG = Quad("FG", tex.transform);
				if (i == 1) { fg1 = (MeshRenderer)tex.rendererFG; bg1 = Quad("BG", tex.transform); tex.rendererBG = bg1; }
				else fg2 = (MeshRenderer)tex.rendererFG;
			}
		});
		Engine.LoadLevelNow(9);
		Engine.RunFrames(1);
		player.TurnOffAllInput();
		Engine.RunSeconds(0.3f);
		// The starting texture's bundle is opened and its layers shown; the far one waits.
		Assert.Contains(Application.streamingAssetsPath + "/Layers/Day/Bundle_Day2EMINEMTextures1.unity3d", AssetBundle.RequestedPaths);
		Assert.Equal("Day_02_WPFG-1", fg1.material.mainTexture.name);
		Assert.Equal("Day_02_WPBG-1", bg1.material.mainTexture.name);
		Assert.Null(fg2.material.mainTexture);
		Assert.False(player.CanMove);
		Engine.RunSeconds(0.7f);
		// At least 0.6 s of loading screen, then the fade-in, FinishedLoading and input back (level 9).
		Assert.Equal(new[] { "FinishedLoading" }, listener.heard);
		Assert.True(player.CanMove);
		Assert.True(player.GetComponent<AaruShoot>().canShoot);
		Assert.True(black.color.a < 1f);

		// Near the far texture it streams in; the first, now far away, goes back to the transparent frame.
		player.transform.position = new Vector3(300f, 0f, 0f);
		Engine.RunFrames(3);
		Assert.Equal("Day_02_WPFG-2", fg2.material.mainTexture.name);
		Assert.Same(transparent, fg1.material.mainTexture);
		Assert.Same(transparent, bg1.material.mainTexture);
		Assert.Equal(new[] { "FinishedLoading" }, listener.heard);
	}

	[Fact]
	public void TextureParentFadesInAndGivesInputBackOnlyInTheWorldsLevels()
	{
		Aaru player = null;
		tk2dSprite black = null;
		Listener listener = null;
		foreach (int level in new[] { 7, 5 })
			Engine.AddLevel(level, "Level" + level, () =>
			{
				player = LevelPlayer(Vector3.zero, out black);
				listener = new GameObject("Listener").AddComponent<Listener>();
				Set(new GameObject("TextureParent").AddComponent<AndroidEminemTextureParent>(), "messageObjects", new[] { listener.gameObject });
			});
		Engine.LoadLevelNow(7);
		Engine.RunFrames(1);
		player.TurnOffAllInput();
		Engine.RunSeconds(0.2f);
		Assert.True(black.color.a < 1f);
		Assert.Equal(new[] { "FinishedLoading" }, listener.heard);
		Assert.True(player.CanMove);

		// A tutorial level (below 7) is told it has loaded but keeps its input off.
		Engine.LoadLevelNow(5);
		Engine.RunFrames(1);
		player.TurnOffAllInput();
		Engine.RunSeconds(0.2f);
		Assert.Equal(new[] { "FinishedLoading" }, listener.heard);
		Assert.False(player.CanMove);
	}

	[Fact]
	public void SpawnOnCubePlacesThePlayerStartsTheWorldMusicAndPlaysTheDeathScreen()
	{
		Aaru player = null;
		tk2dAnimatedSprite death = null;
		GameInfo.Instance.WorldSelected = 2;
		GameInfo.Instance.JustDied = true;
		AudioController.StopMusic(0f);
		Resources.Register("Cursor", Engine.Asset(() => new GameObject("Cursor")));
		Resources.Register("AudioControllerGlobal", Engine.Asset(() => new GameObject("AudioController")));
		Engine.AddLevel(12, "Dusk2", () =>
		{
			player = LevelPlayer(Vector3.zero, out _);
			death = new GameObject("DeathScreen").AddComponent<tk2dAnimatedSprite>();
			death.anim = new tk2dSpriteAnimation { clips = new[] { Clip("DeathScreenEnd", 4, tk2dSpriteAnimationClip.WrapMode.Once), Clip("DeathScreenEndDusk", 4, tk2dSpriteAnimationClip.WrapMode.Once) } };
			death.gameObject.AddComponent<DeathScreen>();
			GameObject cube = new GameObject("SpawnCube");
			cube.transform.position = new Vector3(7f, 3f, 0f);
			cube.AddComponent<MeshRenderer>();
			cube.AddComponent<SpawnOnCube>();
		});
		Engine.LoadLevelNow(12);
		Engine.RunFrames(1);
		player.TurnOffAllInput();
		Assert.Equal(new Vector3(7f, 3f, 0f), player.transform.position);
		Assert.NotNull(GameObject.Find("Cursor"));
		Assert.NotNull(GameObject.Find("AudioControllerGlobal"));
		Assert.True(AudioController.IsPlaying("musicDusk"));
		Assert.False(GameObject.Find("SpawnCube").renderer.enabled);
		// The world's death clip waits on its first frame...
		Assert.True(death.IsPlaying("DeathScreenEndDusk"));
		Assert.True(death.Paused);
		Engine.RunSeconds(0.7f);
		// ...until the spawn plays the screen; input comes back 0.6 s later.
		Assert.False(death.Paused);
		Assert.False(GameInfo.Instance.JustDied);
		Assert.False(player.CanMove);
		Engine.RunSeconds(0.6f);
		Assert.False(death.IsPlaying("DeathScreenEndDusk"));
		Assert.True(player.CanMove);
	}

	// ---- issue 4: a sprite script chains named clips through its complete delegate ----

	[Fact]
	public void FinishIndicatorPlaysItsNamedClipsInTurnThroughTheCompleteDelegate()
	{
		tk2dAnimatedSprite sprite = null;
		Engine.Build(() =>
		{
			sprite = new GameObject("Indicator").AddComponent<tk2dAnimatedSprite>();
			sprite.anim = new tk2dSpriteAnimation { clips = new[] { Clip("Tangle", 3, tk2dSpriteAnimationClip.WrapMode.Once), Clip("TangleReverse", 5, tk2dSpriteAnimationClip.WrapMode.Once) } };
			sprite.gameObject.AddComponent<ProtFinishIndicator>();
		});
		Engine.RunFrames(1);
		Assert.True(sprite.IsPlaying("TangleReverse"));
		Engine.RunSeconds(0.4f);
		Assert.True(sprite.IsPlaying("TangleReverse"));
		// 5 frames at 10 fps: then the delegate starts "Tangle", whose end destroys the object.
		Engine.RunSeconds(0.2f);
		Assert.True(sprite.IsPlaying("Tangle"));
		Engine.RunSeconds(0.4f);
		Assert.True(sprite == null);
	}

	// ---- J26: audio ----

	[Fact]
	public void AudioScriptsPlayAndStopWhatTheyNameAtTheSettingsVolume()
	{
		AudioSource scaled = null, ambience = null;
		GameObject walker = null, fader = null;
		GameInfo.Instance.VolumeSettingFolies = 60;
		GameInfo.Instance.WorldSelected = 3;
		Engine.Build(() =>
		{
			scaled = new GameObject("Scaled").AddComponent<AudioSource>();
			scaled.gameObject.AddComponent<AudioSourceVolume>();

			AudioPlay play = new GameObject("Waterfall").AddComponent<AudioPlay>();
			play.audioName = "j26Waterfall";
			play.timeDelay = 0.2f;
			StopPlayingSoundOnTrigger stop = Zone<StopPlayingSoundOnTrigger>(new Vector3(10f, 0f, 0f), Vector3.one);
			stop.soundName = "j26Waterfall";
			stop.delayTime = 0.1f;

			AudioSourceTrigger trig = Zone<AudioSourceTrigger>(new Vector3(20f, 0f, 0f), Vector3.one);
			ambience = trig.gameObject.AddComponent<AudioSource>();
			ambience.playOnAwake = false;
			ambience.loop = true;
			ambience.clip = (AudioClip)Resources.Load("ambience", typeof(AudioClip));

			GameObject chime = new GameObject("Chime");
			PlaySoundOnEnable onEnable = chime.AddComponent<PlaySoundOnEnable>();
			Set(onEnable, "soundName", "j26Chime");
			Set(onEnable, "disableAfter", 0.5f);

			GameObject sack = new GameObject("BallSack");
			sack.transform.position = new Vector3(0f, -20f, 0f);
			sack.AddComponent<BoxCollider>();
			sack.AddComponent<BallSackHit>();
			Orb(new Vector3(-3f, -20f, 0f), new Vector3(10f, 0f, 0f));

			fader = new GameObject("Fader");
			fader.AddComponent<AudioSource>();
			Set(fader.AddComponent<FadeSoundOutInSec>(), "fadeOutInSec", 0.5f);

			walker = Walker(new Vector3(-10f, 0f, 0f));
		});
		// Music: the world's playlist, kept going when asked again in the same world.
		AudioController.StopMusic(0f);
		GameInfo.Instance.PlayMusic();
		AudioObject music = AudioController.GetCurrentMusic();
		Assert.True(AudioController.IsPlaying("musicNight"));
		Engine.RunSeconds(0.1f);
		GameInfo.Instance.PlayMusic();
		Assert.Same(music, AudioController.GetCurrentMusic());
		Assert.Equal(0.3f, scaled.volume, 3);
		Assert.True(AudioController.IsPlaying("j26Chime"));
		Assert.False(AudioController.IsPlaying("j26Waterfall"));
		Engine.RunSeconds(0.3f);
		Assert.True(AudioController.IsPlaying("j26Waterfall"));
		Assert.True(AudioController.IsPlaying("ballSackHit"));
		Assert.InRange(fader.audio.volume, 0.99f, 1f);
		Engine.RunSeconds(0.3f);
		Assert.False(AudioController.IsPlaying("j26Chime"));
		Assert.InRange(fader.audio.volume, 0f, 0.8f);
		Assert.Equal("AudioToBeDestroyed", fader.name);

		walker.transform.position = new Vector3(10f, 0f, 0f);
		Engine.RunFrames(2);
		Assert.True(AudioController.IsPlaying("j26Waterfall"));
		Engine.RunSeconds(0.15f);
		Assert.False(AudioController.IsPlaying("j26Waterfall"));
		walker.transform.position = new Vector3(20f, 0f, 0f);
		Engine.RunFrames(2);
		Assert.True(ambience.isPlaying);
		walker.transform.position = new Vector3(30f, 0f, 0f);
		Engine.RunFrames(2);
		Assert.False(ambience.isPlaying);
		Assert.True(fader == null);

		GameInfo.Instance.WorldSelected = 4;
		GameInfo.Instance.PlayMusic();
		Assert.True(AudioController.IsPlaying("musicDawn"));
		Assert.False(AudioController.IsPlaying("musicNight"));
	}

	// ---- J27: image effects ----

	[Fact]
	public void ShadowCutoutRendersItsAlphaMapFromMonitorsWithDarknessByProximity()
	{
		Camera cam = null;
		SC_ShadowCutoutIE effect = null;
		SC_Monitor monitor = null;
		Texture2D mask = new Texture2D(8, 8) { name = "LightMask" };
		Resources.Register("AA_Image_Effect_Resources/IE_Quad_1x1", new Mesh { name = "IE_Quad_1x1" });
		Engine.Build(() =>
		{
			GameObject c = new GameObject("Main Camera");
			c.tag = "MainCamera";
			c.transform.position = new Vector3(0f, 0f, -10f);
			cam = c.AddComponent<Camera>();
			cam.orthographic = true;
			effect = c.AddComponent<SC_ShadowCutoutIE>();
			effect.shader = Shader.Find("Custom/ShadowCutout");
			monitor = new GameObject("Lamp").AddComponent<SC_Monitor>();
			monitor.m_AlphaMap = mask;
			monitor.m_SizeX = 4f; monitor.m_SizeY = 2f;
			monitor.animated = true;
			monitor.animationStyle = SC_Monitor.AnimationStyle.Sprite;
			monitor.spriteTileing = new Vector2(2f, 2f);
			monitor.spriteFramerate = 10f;
			monitor.gameObject.AddComponent<SpriteAnimTester>();
			ShadowCutoutProximity near = new GameObject("Torch").AddComponent<ShadowCutoutProximity>();
			near.transform.position = new Vector3(7f, 0f, 0f);
			near.maxDistance = 10f;
			near.gradientDistance = 5f;
		});
		Engine.RunFrames(1);
		// Distance 7 of 10 with a gradient of 5: darkness 0.4, used by the hidden cutout camera.
		Assert.Equal(0.4f, effect.m_BackgroundDarkness, 4);
		Camera cutout = GameObject.Find("ShadowCutoutCamera").camera;
		Assert.False(cutout.enabled);
		Assert.Equal(0.4f, cutout.backgroundColor.a, 4);
		Assert.Equal(1 << LayerMask.NameToLayer("ShadowCutoutLayer"), cutout.cullingMask);
		Assert.Same(effect._alphaMapRenderTex, cutout.targetTexture);
		Assert.Equal((int)cam.pixelWidth, effect._alphaMapRenderTex.width);

		// The monitor's quad sits on the cutout layer with the mask, sized and tiled to the sheet.
		Transform quad = monitor.transform.Find("EffectQuad");
		Assert.Equal(LayerMask.NameToLayer("ShadowCutoutLayer"), quad.gameObject.layer);
		Assert.Equal(new Vector3(4f, 2f, 1f), quad.localScale);
		Material m = quad.renderer.material;
		Assert.Equal("Custom/SCAlphaMap", m.shader.name);
		Assert.Same(mask, m.mainTexture);
		Assert.Equal(new Vector2(0.5f, 0.5f), m.mainTextureScale);
		Assert.Equal(new Vector2(0f, 0.5f), m.mainTextureOffset);
		Engine.RunSeconds(0.12f);
		Assert.Equal(new Vector2(0.5f, 0.5f), m.mainTextureOffset);
		Engine.RunSeconds(0.1f);
		Assert.Equal(new Vector2(0f, 0f), m.mainTextureOffset);

		// Turning the effect off hides the monitors' quads and stops their sprites; on again resumes.
		effect.enabled = false;
		Assert.False(quad.gameObject.activeSelf);
		Assert.False(monitor.spriteIsPlaying);
		effect.enabled = true;
		Assert.True(quad.gameObject.activeSelf);
		Assert.True(monitor.spriteIsPlaying);

		// SpriteAnimTester's Stop and Play buttons, at the right edge of the screen (GUI y 165 and 115 from the top).
		MenuTests.Click(Screen.width - 75, Screen.height - 165);
		Assert.False(monitor.spriteIsPlaying);
		MenuTests.Click(Screen.width - 75, Screen.height - 115);
		Assert.True(monitor.spriteIsPlaying);
		Assert.Empty(Debug.Errors);
	}

	// J27: the cutout keeps one alpha map across frames, the depth map has a depth buffer, and a
	// still (not animated) curve monitor is toggled with the effect without a clip to play.
	[Fact]
	public void CutoutKeepsItsAlphaMapDepthMapHasDepthAndStillMonitorsToggle()
	{
		SC_ShadowCutoutIE effect = null;
		SC_DrawDepthMap depth = null;
		SC_Monitor still = null;
		Resources.Register("AA_Image_Effect_Resources/IE_Quad_1x1", new Mesh());
		Engine.Build(() =>
		{
			GameObject c = new GameObject("Main Camera");
			c.tag = "MainCamera";
			c.AddComponent<Camera>();
			depth = c.AddComponent<SC_DrawDepthMap>();
			effect = c.AddComponent<SC_ShadowCutoutIE>();
			effect.shader = Shader.Find("Custom/ShadowCutout");
			still = new GameObject("Lamp").AddComponent<SC_Monitor>();
			still.animationStyle = SC_Monitor.AnimationStyle.Curve;
		});
		Engine.RunFrames(1);
		RenderTexture alpha = effect._alphaMapRenderTex;
		Engine.RunFrames(2);
		Assert.Same(alpha, effect._alphaMapRenderTex);
		Assert.NotEqual(0, depth.depthTex.depth);

		GameObject quad = still.transform.Find("EffectQuad").gameObject;
		effect.enabled = false;
		Assert.False(quad.activeSelf);
		effect.enabled = true;
		Assert.True(quad.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	// J25: loading that ends while time stands still (timeScale 0) still fades in and tells the level.
	[Fact]
	public void LevelArtLoadingFinishesWhileTimeScaleIsZero()
	{
		Aaru player = null;
		Listener listener = null;
		Engine.AddLevel(9, "Day2", () =>
		{
			player = LevelPlayer(Vector3.zero, out _);
			listener = new GameObject("Listener").AddComponent<Listener>();
			GameObject root = new GameObject("EMINEMTexturesParent");
			root.AddComponent<EMINEMFinishedLoading>().messageObjects = new[] { listener.gameObject };
			EMINEMTextures tex = new GameObject("EMINEMTextures1").AddComponent<EMINEMTextures>();
			tex.transform.parent = root.transform;
			tex.worldName = "Day";
			tex.levelName = "2";
			tex.rendererFG = Quad("FG", tex.transform);
		});
		Engine.LoadLevelNow(9);
		Engine.RunFrames(1);
		player.TurnOffAllInput();
		Time.timeScale = 0f;
		Engine.RunSeconds(1.5f);
		Assert.Equal(new[] { "FinishedLoading" }, listener.heard);
		Assert.True(player.CanMove);
	}

	// Who rendered an object: the camera drawing it and that camera's target, per OnWillRenderObject.
	class Seen : MonoBehaviour
	{
		public List<(Camera cam, RenderTexture target)> by = new List<(Camera, RenderTexture)>();
		void OnWillRenderObject() { by.Add((Camera.current, Camera.current.targetTexture)); }
	}

	// A value the script keeps to itself (it computes it for a material the stand-in cannot read back).
	static T Kept<T>(object script, string field)
	{
		return (T)script.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(script);
	}

	// J27: the camera stand-in runs OnPreRender and OnRenderImage each frame. SC_DrawDepthMap renders
	// everything into its depth texture through a hidden copy of the camera; SC_ShadowCutoutIE at
	// quality 1 draws the foreground layer into its stencil map first; the full-screen heat
	// distortion scales its maps with the zoom; the per-object ones give their renderer its own
	// material, and the scrolling one runs only while its renderer is in view.
	[Fact]
	public void DepthMapStencilAndHeatDistortionFollowTheCameraEachFrame()
	{
		Camera cam = null;
		SC_DrawDepthMap depth = null;
		SC_ShadowCutoutIE cutout = null;
		HD_FullScreen_EffectScript heat = null;
		Seen front = null;
		Renderer wobble = null, still = null;
		Material wobbleShared = new Material(Shader.Find("Custom/HeatDistortion")), stillShared = new Material(Shader.Find("Custom/HeatDistortionII"));
		Engine.Build(() =>
		{
			GameObject c = new GameObject("Main Camera");
			c.tag = "MainCamera";
			c.transform.position = new Vector3(0f, 0f, -10f);
			cam = c.AddComponent<Camera>();
			cam.orthographic = true;
			cam.cullingMask = 1;
			depth = c.AddComponent<SC_DrawDepthMap>();
			cutout = c.AddComponent<SC_ShadowCutoutIE>();
			cutout.shader = Shader.Find("Custom/ShadowCutout");
			cutout.qualityLevel = 1;
			cutout.foregroundLayerName = "Foreground";
			heat = c.AddComponent<HD_FullScreen_EffectScript>();
			GameObject fg = new GameObject("ForegroundArt");
			fg.layer = LayerMask.NameToLayer("Foreground");
			fg.AddComponent<MeshRenderer>();
			front = fg.AddComponent<Seen>();
			wobble = Quad("Heat", null);
			wobble.sharedMaterial = wobbleShared;
			wobble.gameObject.AddComponent<HD_Object_EffectScript>();
			still = Quad("HeatStill", null);
			still.sharedMaterial = stillShared;
			still.gameObject.AddComponent<HD_Object_EffectScriptII>();
		});
		Engine.RunFrames(1);
		cam.orthographicSize = 10f;
		Engine.RunFrames(1);

		Camera depthCam = Object.FindObjectsOfType<Camera>().Single(k => k.targetTexture == depth.depthTex);
		Assert.Equal(Screen.width, depth.depthTex.width);
		Assert.Equal(10f, depthCam.orthographicSize);
		Assert.Equal(-1, depthCam.cullingMask);
		Assert.Equal(HideFlags.HideAndDontSave, depthCam.gameObject.hideFlags);
		Camera cutoutCam = GameObject.Find("ShadowCutoutCamera").camera;
		Assert.Contains((depthCam, depth.depthTex), front.by);
		Assert.Contains((cutoutCam, cutout._foregroundStencilMap), front.by);
		Assert.DoesNotContain(front.by, seen => seen.cam == cutoutCam && seen.target != cutout._foregroundStencilMap);

		// Size 5 at Start, 10 now: the maps are scaled by 2 and scrolled by the origin's screen point.
		Assert.Equal("Custom/HeatDistortionFullScreen", Kept<Material>(heat, "mat").shader.name);
		Assert.Equal(2f, Kept<float>(heat, "camScale"));
		Assert.Equal(-1f, Kept<Vector3>(heat, "offset").x, 4);

		Material own = wobble.sharedMaterial;
		Assert.NotSame(wobbleShared, own);
		Assert.Equal(0.0125f, own.GetFloat("scale"));
		Assert.Equal(0f, wobbleShared.GetFloat("scale"));
		HD_Object_EffectScript wobbleScript = wobble.GetComponent<HD_Object_EffectScript>();
		Assert.True(Kept<bool>(wobbleScript, "isRunning"));
		wobble.transform.position = new Vector3(100f, 0f, 0f);
		Engine.RunFrames(1);
		Assert.False(Kept<bool>(wobbleScript, "isRunning"));

		Material stillOwn = still.sharedMaterial;
		Assert.NotSame(stillShared, stillOwn);
		// Its own copy goes with the object; the shared material stays.
		Object.Destroy(still.gameObject);
		Engine.RunFrames(2);
		Assert.True(stillOwn == null);
		Assert.False(stillShared == null);
		Assert.Empty(Debug.Errors);
	}

	// J27: the home tangle's end sequence (on FinishedLoadingTeleport) turns the camera's bloom on
	// and sets its threshold from the tangle's curve for five seconds, then leaves the last value.
	[Fact]
	public void HomeTangleDrivesTheBloomThresholdAlongItsCurveForFiveSeconds()
	{
		BloomAndLensFlares bloom = null;
		GameObject home = null;
		Engine.Build(() =>
		{
			Aaru player = LevelPlayer(Vector3.zero, out _);
			AaruAnimationState anim = player.gameObject.AddComponent<AaruAnimationState>();
			anim.graphicsParent = new GameObject("Graphics").transform;
			anim.graphicsParent.parent = player.transform;
			Quad("Graphics_Body", anim.graphicsParent);
			anim.enabled = false;
			GameObject cam = GameObject.Find("Main Camera");
			cam.transform.parent = new GameObject("Cameras").transform;
			bloom = cam.AddComponent<BloomAndLensFlares>();
			bloom.enabled = false;
			new GameObject("Cursor");
			home = new GameObject("HomeTangle");
			home.AddComponent<AudioSource>();
			HomeTangle tangle = home.AddComponent<HomeTangle>();
			Set(tangle, "mainCamera", cam);
			Set(tangle, "myCurve", AnimationCurve.Linear(0f, 0f, 10f, 2f));
			Set(tangle, "teleportToLocationT", new GameObject("HomeSpot").transform);
			Set(tangle, "killBossFrameRenderer", Quad("KillBossFrame", null));
			Set(tangle, "timeUntilLevelExit", 20f);
		});
		Engine.RunFrames(1);
		home.SendMessage("FinishedLoadingTeleport");
		Engine.RunSeconds(1.2f);
		Assert.False(bloom.enabled);
		Engine.RunSeconds(0.2f);
		Assert.True(bloom.enabled);
		float first = bloom.bloomThreshhold;
		Engine.RunSeconds(2f);
		Assert.Equal(first + 0.4f, bloom.bloomThreshhold, 3);
		Engine.RunSeconds(3f);
		float last = bloom.bloomThreshhold;
		Assert.InRange(last, 1f, 1.01f);
		Engine.RunSeconds(1f);
		Assert.Equal(last, bloom.bloomThreshhold);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	// ---- J29: tile map build ----

	[Fact]
	public void TileMapWithTwoTilesBuildsAChunkMeshAndACollider()
	{
		tk2dTileMap map = null;
		Material ground = new Material(Shader.Find("Unlit")) { name = "Ground" };
		Engine.Build(() =>
		{
			map = new GameObject("TileMap").AddComponent<tk2dTileMap>();
			map.width = map.height = 4;
			map.partitionSizeX = map.partitionSizeY = 4;
			map.spriteCollection = new tk2dSpriteCollectionData
			{
				materials = new[] { ground },
				spriteDefinitions = new[]
				{
					new tk2dSpriteDefinition { name = "Rock", colliderType = tk2dSpriteDefinition.ColliderType.Box, colliderVertices = new[] { Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f) } },
					new tk2dSpriteDefinition { name = "Grass", colliderType = tk2dSpriteDefinition.ColliderType.None },
				}
			};
		});
		map.SetTile(0, 0, 0, 0);
		map.SetTile(2, 1, 0, 1);
		map.Build();

		GameObject chunk = map.transform.GetChild(0).GetChild(0).gameObject;
		Mesh mesh = chunk.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(8, mesh.vertices.Length);
		Assert.Equal(12, mesh.triangles.Length);
		Assert.Contains(new Vector3(2.5f, 1.5f, 0f), mesh.vertices);
		Assert.Same(ground, chunk.renderer.sharedMaterial);
		// Only the rock has a collider shape: a box around tile (0, 0).
		MeshCollider col = chunk.GetComponent<MeshCollider>();
		Assert.Equal(8, col.sharedMesh.vertices.Length);
		Assert.Equal(new Vector3(0f, 0f, 0f), col.sharedMesh.bounds.center);
		Assert.True(Physics.Raycast(new Vector3(0f, 5f, 0f), Vector3.down, 10f));
		Assert.False(Physics.Raycast(new Vector3(2f, 5f, 0f), Vector3.down, 10f));

		// A tile cleared and rebuilt: the chunk keeps only the rock's quad.
		map.SetTile(2, 1, 0, -1);
		map.Build();
		Assert.Equal(4, chunk.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
	}

	// ---- J30: debug tools ----

	[Fact]
	public void DebugKeysTeleportWithTheEffectAndDestroyChosenTangles()
	{
		GameObject debug = null, ghost = null;
		MeshRenderer body = null, ghostRenderer = null;
		Listener[] phase1 = new Listener[6], phase2 = new Listener[6];
		GUIText fps = null;
		SC_ShadowCutoutIE cutout = null;
		Shader standard = Shader.Find("Standard"), scanline = Shader.Find("Scanline");
		Engine.Build(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				GameObject point = new GameObject("TeleportPoint" + i);
				point.tag = "TeleportPoint";
				point.transform.position = new Vector3(20f, 5f, 0f);
			}
			GameObject burst = Engine.Asset(() =>
			{
				GameObject b = new GameObject("Burst");
				b.AddComponent<ParticleSystem>().duration = 0.5f;
				return b;
			});
			debug = new GameObject("DebugPlayer");
			debug.AddComponent<Teleport>();
			TeleportEffect effect = debug.AddComponent<TeleportEffect>();
			body = Quad("Body", debug.transform);
			body.gameObject.AddComponent<tk2dAnimatedSprite>();
			body.sharedMaterial = new Material(standard);
			ghost = new GameObject("Ghost");
			ghost.transform.parent = debug.transform;
			ghost.AddComponent<tk2dAnimatedSprite>();
			ghostRenderer = ghost.GetComponent<MeshRenderer>();
			effect.AaruBody = body.transform;
			effect.forEverAlone = ghost.transform;
			Set(effect, "_renderer_AaruCurrent", body);
			Set(effect, "_renderer_AaruForeverAlone", ghostRenderer);
			Set(effect, "ScanlineShader", scanline);
			effect.StandardShader = standard;
			effect.teleportEffectPre = effect.teleportEffectPost = burst;

			TestingScript tester = new GameObject("Tester").AddComponent<TestingScript>();
			for (int i = 0; i < 6; i++)
			{
				phase1[i] = new GameObject("Tangle1_" + i).AddComponent<Listener>();
				phase2[i] = new GameObject("Tangle2_" + i).AddComponent<Listener>();
			}
			tester.tanglesPhase1 = phase1.Select(l => l.gameObject).ToArray();
			tester.tanglesPhase2 = phase2.Select(l => l.gameObject).ToArray();

			fps = new GameObject("FPS").AddComponent<GUIText>();
			fps.gameObject.AddComponent<HUDFPS>();
			GameObject c = new GameObject("Main Camera");
			c.tag = "MainCamera";
			c.AddComponent<Camera>();
			cutout = c.AddComponent<SC_ShadowCutoutIE>();
			cutout.shader = Shader.Find("Custom/ShadowCutout");
		});
		Engine.RunFrames(2);
		Assert.False(ghostRenderer.enabled);

		// Fire2: the ghost stays where the body was, the body goes to a teleport point, both scanned.
		Input.PressButton("Fire2");
		Engine.RunFrames(1);
		Assert.Equal(new Vector3(20f, 5f, 0f), debug.transform.position);
		Assert.True(ghostRenderer.enabled);
		Assert.Equal(Vector3.zero, ghost.transform.position);
		Assert.Null(ghost.transform.parent);
		Assert.Same(scanline, ghostRenderer.material.shader);
		Assert.Same(scanline, body.sharedMaterial.shader);
		Assert.Empty(Debug.Errors);
		Engine.RunSeconds(2.1f);
		Assert.False(ghostRenderer.enabled);
		Assert.Same(standard, body.sharedMaterial.shader);

		// T, Y, U destroy tangles 0, 2, 4 of phase one; after three, T goes to phase two; B the next one.
		foreach (KeyCode key in new[] { KeyCode.T, KeyCode.Y, KeyCode.U, KeyCode.T })
		{
			Input.PressKey(key);
			Engine.RunFrames(1);
		}
		Assert.Single(phase1[0].heard);
		Assert.Single(phase1[2].heard);
		Assert.Single(phase1[4].heard);
		Assert.Single(phase2[0].heard);
		Input.PressKey(KeyCode.B);
		Engine.RunFrames(1);
		Assert.Single(phase2[1].heard);

		// The frame counter shows the loop's 60 frames a second.
		Assert.StartsWith("60.00 FPS", fps.text);

		// HUDFPS's quality grid (first cell) and darkness slider (held a quarter of the way, 1 to 0).
		Assert.Equal(1, cutout.qualityLevel);
		MenuTests.Click(50, Screen.height - 110);
		Assert.Equal(0, cutout.qualityLevel);
		Input.SetMousePosition(new Vector3(50f, Screen.height - 190f, 0f));
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.RunFrames(1);
		Input.SetKey(KeyCode.Mouse0, false);
		Assert.Equal(0.75f, cutout.m_BackgroundDarkness, 4);
		Assert.True(cutout.enabled);

		// Teleport saves a screenshot at twice the screen size into the working folder.
		string folder = System.IO.Directory.GetCurrentDirectory();
		System.IO.Directory.CreateDirectory(dataDir);
		System.IO.Directory.SetCurrentDirectory(dataDir);
		try
		{
			Engine.Build(() => new GameObject("Screenshots").AddComponent<PlayOnRightClick_Temp>());
			Input.PressButton("Teleport");
			Engine.RunFrames(1);
			byte[] png = System.IO.File.ReadAllBytes("Screenshot.png");
			Assert.Equal(Screen.width * 2, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		}
		finally { System.IO.Directory.SetCurrentDirectory(folder); }
	}
}
