// Stand-in for the engine's text and immediate-mode GUI (Font, TextMesh, GUIText, GUI): state only, nothing is drawn and no one clicks (a plain replacement, see README).
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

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
		public static string TextField(Rect position, string text, int maxLength = -1) { return text; }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}
}
