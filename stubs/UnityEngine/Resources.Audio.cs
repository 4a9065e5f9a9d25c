// Part of the stand-in for UnityEngine.Resources (Unity engine, not rebuilt): unloading a loaded asset drops it from the loaded assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Resources
	{
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> e in s_Loaded.Where(e => ReferenceEquals(e.Value, assetToUnload)).ToList())
				s_Loaded.Remove(e.Key);
		}
	}
}
