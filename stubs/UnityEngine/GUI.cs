// Stand-in for the engine's text and immediate-mode GUI (Font, TextMesh, GUIText, GUI): state only, nothing is drawn and no one clicks (a plain replacement, see README).
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft }
	public enum FontStyle { Normal, Italic }

	public class Font : Object
	{
		Material mat;
		Font() { }
		// A font always comes with its own material.
		public Material material { get { return mat ?? (mat = new Material(name)); } set { mat = value; } }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public float characterSize = 1f, lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public Color color = Color.white;

		// The local box the text covers: a character is half as wide as a line is high, a line is a tenth of
		// the size (0 = the font's default 13) times characterSize; rich-text tags take no room; placed by anchor.
		internal Bounds LocalBounds()
		{
			string[] lines = System.Text.RegularExpressions.Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = System.Math.Max(longest, l.Length);
			float line = 0.1f * (fontSize == 0 ? 13 : System.Math.Max(fontSize, 0)) * characterSize;
			float w = longest * line * 0.5f, h = lines.Length * line * lineSpacing;
			int a = (int)anchor;
			return new Bounds(new Vector3((1 - a % 3) * w / 2f, (a / 3 - 1) * h / 2f, 0f), new Vector3(w, h, 0f));
		}
	}

	public class GUIText : Behaviour
	{
		Material mat;
		public string text = "";
		public Material material { get { return mat ?? (mat = new Material("GUIText Material")); } set { mat = value; } }
	}

	// Immediate-mode controls: no one clicks or types in the stand-in, so each returns the value it was given.
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}
}
