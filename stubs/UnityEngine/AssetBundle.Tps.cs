// Part of the stand-in for UnityEngine.AssetBundle (Unity engine, not rebuilt): a bundle in the stand-in's plain form is a zip whose
// entries are laid out as Resources/ is: "<name>.unity.json" a scene (its objects in the prefab format, one root), "<name>.prefab.json" a prefab, "<name>.asset.json" a ScriptableObject (its serialized fields
// in the prefab format), "<name>.bytes"/".txt"/".json" a TextAsset, any other "<name>.<ext>" a blank placeholder of the art asked for.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public partial class AssetBundle
	{
		private ZipArchive m_Zip;

		// The bundles loaded and not unloaded: Application loads the scenes they hold by name.
		private static readonly System.Collections.Generic.List<AssetBundle> s_Loaded = new System.Collections.Generic.List<AssetBundle>();

		/// <summary>The scene of that name in a loaded bundle, as a prefab of its objects; null if no loaded bundle holds it.</summary>
		internal static GameObject LoadedScene(string name)
		{
			foreach (AssetBundle b in s_Loaded.ToArray().Reverse())
			{
				ZipArchiveEntry e = b.Entry(name);
				if (e != null && e.FullName.EndsWith(".unity.json"))
					using (StreamReader r = new StreamReader(e.Open())) return PrefabReader.Read(r.ReadToEnd(), name);
			}
			return null;
		}

		internal static void UnloadAll() { s_Loaded.Clear(); }

		private ZipArchiveEntry Entry(string name)
		{
			if (m_Zip == null && m_Bytes != null && m_Bytes.Length > 0)
				try { m_Zip = new ZipArchive(new MemoryStream(m_Bytes), ZipArchiveMode.Read); } catch (InvalidDataException) { }
			return m_Zip == null ? null : m_Zip.Entries.FirstOrDefault(e => e.FullName.Split('.')[0] == name);
		}

		private Object Read(string name, Type type)
		{
			ZipArchiveEntry e = Entry(name);
			if (e == null) return null;
			byte[] bytes;
			using (Stream s = e.Open()) using (MemoryStream m = new MemoryStream()) { s.CopyTo(m); bytes = m.ToArray(); }
			string text = System.Text.Encoding.UTF8.GetString(bytes);
			Object asset;
			if (e.FullName.EndsWith(".prefab.json")) asset = PrefabReader.Read(text, name);
			else if (e.FullName.EndsWith(".asset.json")) asset = PrefabReader.ReadAsset(text, type);
			else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(bytes);
			else asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}

	internal static partial class PrefabReader
	{
		internal static Object ReadAsset(string json, Type type)
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json)) SetFields(asset, doc.RootElement, null);
			Cloner.InitSerialized(asset);
			return asset;
		}
	}
}
