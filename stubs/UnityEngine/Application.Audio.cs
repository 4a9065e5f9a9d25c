// Part of the stand-in for UnityEngine.Application (Unity engine, not rebuilt): there is no browser or store app here to open a URL with.
namespace UnityEngine
{
	public static partial class Application
	{
		public static void OpenURL(string url) { }
	}
}
