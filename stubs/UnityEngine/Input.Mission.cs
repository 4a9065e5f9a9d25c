// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): the virtual button "Fire1", which Unity's default input settings bind to the left mouse button (the host's taps).
namespace UnityEngine
{
	public static partial class Input
	{
		/// <summary>
		/// Any other name gives false in this stub, unlike Unity, which throws for a button not set
		/// up.
		/// </summary>
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }
	}
}
