// Part of the stand-in for UnityEngine.Caching (Unity engine, not rebuilt): the asset bundle cache is on and holds nothing.
namespace UnityEngine
{
	public static partial class Caching
	{
		public static bool enabled { get { return true; } }

		/// <summary>Empties the cache (it is always empty here).</summary>
		public static bool CleanCache() { return true; }
	}
}
