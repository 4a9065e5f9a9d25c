// Stand-in for UnityEngine.Input (Unity engine, not rebuilt): anyKeyDown, which is true on the frame a key or mouse button goes down (here the host's taps).
namespace UnityEngine
{
	public static partial class Input
	{
		/// <summary>
		/// Unity also counts keyboard keys and other mouse buttons; this stub reads only button 0.
		/// </summary>
		public static bool anyKeyDown { get { return GetMouseButtonDown(0); } }
	}
}
