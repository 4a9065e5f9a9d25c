// Stand-in for UnityEngine.GUILayout (Unity engine, not rebuilt): the layout calls of the TPS debug menu; nothing is drawn.
namespace UnityEngine
{
	public static partial class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static void EndScrollView() { }
	}
}
