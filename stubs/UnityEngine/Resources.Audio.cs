// Part of the stand-in for UnityEngine.Resources (Unity engine, not rebuilt): unloading a loaded asset drops it from the loaded assets;
// a sound file (<path>.wav) loads as a silent AudioClip of its length, channels and frequency (nothing is played here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> e in s_Loaded.Where(e => ReferenceEquals(e.Value, assetToUnload)).ToList())
				s_Loaded.Remove(e.Key);
		}

		private static AudioClip ReadWav(string file)
		{
			byte[] d = File.ReadAllBytes(file);
			int channels = BitConverter.ToInt16(d, 22), frequency = BitConverter.ToInt32(d, 24), bytes = BitConverter.ToInt16(d, 34) / 8;
			int at = 12;
			while (at + 8 <= d.Length && Encoding.ASCII.GetString(d, at, 4) != "data") at += 8 + BitConverter.ToInt32(d, at + 4);
			int size = at + 8 <= d.Length ? BitConverter.ToInt32(d, at + 4) : 0;
			return AudioClip.Create(Path.GetFileNameWithoutExtension(file), size / (channels * bytes), channels, frequency, false);
		}
	}
}
