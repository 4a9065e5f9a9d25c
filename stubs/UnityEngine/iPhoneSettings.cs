// Stand-in for UnityEngine.iPhoneSettings (Unity engine, not rebuilt): the version of the system the game runs on, here this machine's.
namespace UnityEngine
{
	public static partial class iPhoneSettings
	{
		public static string systemVersion { get { return System.Environment.OSVersion.Version.ToString(); } }
	}
}
