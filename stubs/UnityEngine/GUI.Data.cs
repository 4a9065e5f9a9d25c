// Stand-in for UnityEngine.GUI (Unity engine, not rebuilt): the immediate-mode calls of the screen fader and the user data debug view; nothing is drawn.
namespace UnityEngine
{
	public static partial class GUI
	{
		public static int depth { get; set; }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
	}
}
