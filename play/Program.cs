// The start: plays the engine's part. Fills the level table, loads level 0, runs the loop and
// reads typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Real-time limit in seconds for the run that follows the end of input.
	/// </summary>
	const float TimeLimit = 600f;

	public static void Main(string[] args)
	{
		Levels.Fill();
		Engine.LoadLevelNow(0);
		Console.WriteLine("Commands: wait S, frames N, key K, hold K, release K, axis NAME V, button NAME, mouse X Y, click, type TEXT, show, quit");
		string line;
		// Commands run while input lasts. Once ReadLine returns null, the loop after this one
		// keeps the game going 60 frames at a time until a quit or until 600 s of real time have
		// passed since start.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Run(line.Trim());
		while (!Engine.QuitRequested && Time.realtimeSinceStartup < TimeLimit) Engine.RunFrames(60);
		Console.WriteLine("Stopped at " + Time.realtimeSinceStartup.ToString("F1", CultureInfo.InvariantCulture) + " s in level " + Application.loadedLevel + " " + Application.loadedLevelName);
	}

	static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped and not echoed.
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		Console.WriteLine("> " + line);
		// Numbers are parsed with the invariant culture, so "0.5" reads the same in every locale.
		// Key names are matched ignoring case, so "space" gives KeyCode.Space.
		float F(int i) { return float.Parse(w[i], CultureInfo.InvariantCulture); }
		KeyCode K(int i) { return (KeyCode)Enum.Parse(typeof(KeyCode), w[i], true); }
		switch (w[0])
		{
			case "wait": Engine.RunSeconds(F(1)); break;
			case "frames": Engine.RunFrames(int.Parse(w[1])); break;
			case "key": Input.PressKey(K(1)); Engine.RunFrames(2); break;
			case "hold": Input.SetKey(K(1), true); Engine.RunFrames(1); break;
			case "release": Input.SetKey(K(1), false); Engine.RunFrames(1); break;
			case "axis": Input.SetAxis(w[1], F(2)); Engine.RunFrames(1); break;
			case "button": Input.PressButton(w[1]); Engine.RunFrames(2); break;
			case "mouse": Input.SetMousePosition(new Vector3(F(1), F(2), 0f)); Engine.RunFrames(1); break;
			case "click": Input.PressKey(KeyCode.Mouse0); Engine.RunFrames(2); break;
			// The words are rejoined with single spaces, so runs of spaces in the typed text
			// collapse to one.
			case "type": Input.Type(string.Join(" ", w.Skip(1))); Engine.RunFrames(1); break;
			case "show": Show(); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Unknown command: " + w[0]); break;
		}
	}

	// Prints the active objects with their position, text and current sprite clip.
	static void Show()
	{
		Console.WriteLine("Level " + Application.loadedLevel + " " + Application.loadedLevelName + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			Vector3 p = go.transform.position;
			// Objects without a TextMesh get no text part; the same holds for clip when no sprite
			// or no current clip.
			string text = go.GetComponent<TextMesh>() != null ? " text \"" + go.GetComponent<TextMesh>().text + "\"" : "";
			tk2dAnimatedSprite sprite = go.GetComponent<tk2dAnimatedSprite>();
			string clip = sprite != null && sprite.CurrentClip != null ? " clip " + sprite.CurrentClip.name : "";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:F2}, {2:F2}, {3:F2}){4}{5}", Path(go.transform), p.x, p.y, p.z, text, clip));
		}
	}
	/// <summary>
	/// Builds the name path from the root down by recursing through parents, e.g.
	/// "Root/Child/Leaf".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
