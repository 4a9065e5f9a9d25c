// Stand-in for UnityEngine.SleepTimeout (Unity engine, not rebuilt): the values for Screen.sleepTimeout.
namespace UnityEngine
{
	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
