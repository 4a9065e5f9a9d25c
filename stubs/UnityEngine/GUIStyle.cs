// Stand-in for Unity's immediate-mode GUI skin and buttons (Unity engine, not rebuilt): styles keep their settings;
// nothing is drawn, so a button at a rect (GUI.Button) is never pressed; GUILayout's buttons are pressed by the host (GUI.Press.cs).
namespace UnityEngine
{
	public partial class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public partial class GUIStyle
	{
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public int fontSize;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			normal.textColor = other.normal.textColor;
			hover.textColor = other.hover.textColor;
			active.textColor = other.active.textColor;
		}
	}

	public partial class GUISkin
	{
		public GUIStyle button = new GUIStyle();
	}

	public static partial class GUI
	{
		public static GUISkin skin { get; } = new GUISkin();

		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool RepeatButton(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
	}
}
