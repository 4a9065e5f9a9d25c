// Stand-in for UnityEngine.Application (Unity engine, not rebuilt): the frame rate and loading priority settings that the menus set, kept as set; the host ends the run, so a quit request does nothing.
namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static partial class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

		public static void Quit() { }
	}
}
