// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): a new run of the player starts from what the preferences file holds; what was never saved is gone.
namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		/// <summary>What a restart of the player does to the preferences: drops the ones in memory, so that the next read takes them from the file.</summary>
		public static void Reload()
		{
			s_store = null;
		}
	}
}
