// Stand-in for the engine's text and immediate-mode GUI (Font, TextMesh, GUIText, GUI): state only, nothing is drawn; GUI's controls answer the stand-in's mouse and typed input (a plain replacement, see README).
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

	// Immediate-mode controls, called in the engine's OnGUI pass: each computes from the stand-in's mouse and
	// typed input, rects in pixels from the top-left of the screen. Nothing is drawn.
	public static class GUI
	{
		static Rect? focus;
		internal static void Reset() { focus = null; }

		// True for the frame in which a left click ends inside the rect.
		public static bool Button(Rect position, string text) { return Input.GetMouseButtonUp(0) && Inside(position); }

		// Once clicked, the field takes the typed characters up to maxLength.
		public static string TextField(Rect position, string text, int maxLength)
		{
			// A click inside takes the focus; a click outside drops it from this field.
			if (Input.GetMouseButtonUp(0))
			{
				if (Inside(position)) focus = position;
				else if (focus.Equals(position)) focus = null;
			}
			if (!focus.Equals(position)) return text;
			text += Input.inputString;
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		// The cell clicked inside the rect (xCount columns), else the one handed in.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			if (!Button(position, null)) return selected;
			int rows = (texts.Length + xCount - 1) / xCount;
			Vector2 p = Pointer();
			int column = System.Math.Min((int)((p.x - position.x) / position.width * xCount), xCount - 1);
			int row = System.Math.Min((int)((p.y - position.y) / position.height * rows), rows - 1);
			int cell = row * xCount + column;
			return cell < texts.Length ? cell : selected;
		}

		// While the left button is held inside the rect, the value at the pointer's x.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Input.GetMouseButton(0) || !Inside(position)) return value;
			return Mathf.Lerp(leftValue, rightValue, (Pointer().x - position.x) / position.width);
		}

		static Vector2 Pointer() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }
		static bool Inside(Rect r)
		{
			Vector2 p = Pointer();
			return p.x >= r.xMin && p.x < r.xMax && p.y >= r.yMin && p.y < r.yMax;
		}
	}
}
