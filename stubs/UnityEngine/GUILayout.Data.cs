// Stand-in for UnityEngine.GUILayout (Unity engine, not rebuilt): the toolbar of the user data debug view; nothing is drawn and nothing is clicked, so the selection stays.
namespace UnityEngine
{
	public static partial class GUILayout
	{
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
	}
}
