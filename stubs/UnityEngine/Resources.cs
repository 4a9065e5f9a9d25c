// Stand-in for Unity's Resources and TextAsset (Unity engine, not rebuilt): reads the Resources/ folder beside the binaries.
// Text files load as TextAsset; "<path>.prefab.json" loads as a prefab GameObject (see PrefabReader).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		private readonly byte[] m_Bytes;
		public TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public byte[] bytes { get { return m_Bytes; } }
	}

	public partial class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static partial class Resources
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html" };
		private static readonly Type[] s_ArtTypes = { typeof(Texture), typeof(AudioClip), typeof(Material), typeof(Sprite) };
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Object asset;
			string key = path + "|" + type.Name;
			if (s_Loaded.TryGetValue(key, out asset) && asset != null) return asset;
			asset = Read(Path.Combine(Root, path), type);
			if (asset != null) s_Loaded[key] = asset;
			return asset;
		}

		private static Object Read(string file, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab.json"))
				return PrefabReader.Read(File.ReadAllText(file + ".prefab.json"), Path.GetFileName(file));
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in s_TextExtensions)
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(file) };
			if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav")) return ReadWav(file + ".wav");
			// Art (pictures, sounds, materials) is made in the Unity editor: a blank placeholder stands for it.
			foreach (Type art in s_ArtTypes)
				if (art.IsAssignableFrom(type) && !type.IsAbstract)
				{
					Object placeholder = (Object)Activator.CreateInstance(type, true);
					placeholder.name = Path.GetFileName(file);
					return placeholder;
				}
			return null;
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The asset is loaded at once, so the request is already done when it is returned,
			// unlike Unity, where it completes over later frames.
			ResourceRequest r = new ResourceRequest { asset = Load(path, type), progress = 1f, isDone = true };
			return r;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

		/// <summary>
		/// Frees nothing here, unlike Unity, which unloads assets that nothing refers to; every
		/// asset stays in the loaded-asset cache.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}
