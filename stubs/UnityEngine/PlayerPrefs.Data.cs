// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not rebuilt): the preferences persist for real, in the file PlayerPrefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;
		static string s_path;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// reads the file of the current persistentDataPath (again when that folder changes)
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (s_store == null || s_path != path)
				{
					s_path = path;
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return s_store;
			}
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static void SetString(string key, string value)
		{
			Data.ints.Remove(key);
			Data.strings[key] = value;
		}

		public static string GetString(string key)
		{
			string value;
			return Data.strings.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetInt(string key, int value)
		{
			Data.strings.Remove(key);
			Data.ints[key] = value;
		}

		public static int GetInt(string key)
		{
			int value;
			return Data.ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.strings.Clear();
			Save();
		}

		// writes the preferences to the file
		public static void Save()
		{
			Store data = Data;
			Directory.CreateDirectory(Path.GetDirectoryName(s_path));
			File.WriteAllText(s_path, JsonSerializer.Serialize(data));
		}
	}
}
