// Stand-in for the engine's static services (Time, Input, Application, Debug, Resources, PlayerPrefs, Screen, QualitySettings): a plain replacement, see README.
// Members marked "stand-in only" are driven by play/ and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedDeltaTime = DefaultFixedDeltaTime;
		const float DefaultFixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static int frameCount { get; private set; }
		static float levelStart;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = levelStart = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = DefaultFixedDeltaTime; }
		internal static void BeginFrame(float step) { frameCount++; realtimeSinceStartup += step; deltaTime = step * timeScale; time += deltaTime; }
		internal static void LevelLoaded() { levelStart = time; }
		// Inside FixedUpdate deltaTime reads the fixed step, as in the engine.
		internal static void SetDeltaTime(float step) { deltaTime = step; }
	}

	public enum KeyCode
	{
		None = 0, Escape = 27, Space = 32, Alpha2 = 50, B = 98, T = 116, U = 117, Y = 121,
		Mouse0 = 323, JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton6 = 336
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>(), releaseAfterFrame = new HashSet<string>();
		static string typed = "", typedNext = "";
		public static Vector3 mousePosition { get; private set; }
		// Where the pointer is clipped to (set by the game's cursor clipping), stand-in only: null when free.
		public static Rect? mouseClip;

		internal static void Reset() { axes.Clear(); held.Clear(); down.Clear(); up.Clear(); releaseAfterFrame.Clear(); typed = typedNext = ""; mousePosition = Vector3.zero; mouseClip = null; }
		internal static void EndFrame()
		{
			down.Clear(); up.Clear();
			foreach (string k in releaseAfterFrame) { held.Remove(k); up.Add(k); }
			releaseAfterFrame.Clear();
			typed = typedNext; typedNext = "";
		}

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
		public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static string inputString { get { return typed; } }

		// ---- stand-in only: the device side ----
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetKey(KeyCode key, bool pressed) { Set(key.ToString(), pressed); }
		public static void SetButton(string name, bool pressed) { Set("button:" + name, pressed); }
		// Presses for one frame: down this frame, up the next.
		public static void PressKey(KeyCode key) { SetKey(key, true); releaseAfterFrame.Add(key.ToString()); }
		public static void PressButton(string name) { SetButton(name, true); releaseAfterFrame.Add("button:" + name); }
		public static void Type(string text) { typed = text; }
		public static void SetMousePosition(Vector3 position)
		{
			if (mouseClip.HasValue)
			{
				Rect r = mouseClip.Value;
				position.x = Mathf.Clamp(position.x, r.xMin, r.xMax);
				position.y = Mathf.Clamp(position.y, r.yMin, r.yMax);
			}
			mousePosition = position;
		}
		static void Set(string key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
	}

	public enum SystemLanguage { Danish, English, French, German, Portuguese, Russian, Spanish }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Always false in this stub, unlike Unity, which gives true when running inside the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; }

		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.LevelIndex(name)); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// This stub only logs the address; Unity opens it with the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int scale = Math.Max(1, superSize);
			// This stub writes a blank image of the screen size times the scale, where Unity
			// captures the rendered frame.
			Texture2D blank = new Texture2D(Screen.width * scale, Screen.height * scale);
			File.WriteAllBytes(filename, blank.EncodeToPNG());
		}

		// The data folder; GAME_DATA_DIR points it elsewhere (stand-in only).
		static string DataFolder(string sub)
		{
			string root = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Environment.CurrentDirectory, "gamedata");
			string path = Path.Combine(root, sub);
			Directory.CreateDirectory(path);
			return path;
		}
		public static string persistentDataPath { get { return DataFolder("persistent"); } }
		public static string streamingAssetsPath { get { return DataFolder("StreamingAssets"); } }
	}

	public static class Debug
	{
		// Stand-in only: the errors logged since the last Reset, for tests.
		public static List<string> Errors = new List<string>();
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Errors.Add(message + ""); Console.WriteLine("Error: " + message); }
		/// <summary>
		/// The context object is dropped here; Unity uses it to point at that object in the editor.
		/// </summary>
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Errors.Add(e.ToString()); Console.WriteLine("Exception: " + e); }
	}

	public static class Resources
	{
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static void Reset() { registered.Clear(); }
		// Stand-in only: what a resource name stands for (a prefab made with Engine.Asset, a TextAsset...).
		public static void Register(string path, Object asset) { registered[path] = asset; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
			// In this stub an unregistered path or a mismatched type still gives a blank
			// placeholder, or null for some types; Unity gives null whenever no asset is found.
			return Placeholder(path, type);
		}
		// A blank asset of the asked type, as a missing piece of art or text would be.
		internal static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			return o;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// Does nothing in this stub; Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		internal static void Reset() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return values;
			}
		}
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static bool showCursor = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			// Gives a fixed pair of modes here; Unity lists the resolutions the display supports.
			get { return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } }; }
		}
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class QualitySettings { public static int vSyncCount = 1; }
}
