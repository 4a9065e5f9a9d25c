// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): reading an int with a default and deleting a key, on the same stored preferences.
namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}
	}
}
