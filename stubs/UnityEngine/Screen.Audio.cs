// Part of the stand-in for UnityEngine.Screen (Unity engine, not rebuilt): the sleep setting keeps what the code sets (no screen dims here).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
