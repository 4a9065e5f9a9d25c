/*
 * Keeps a process-wide registry of loaded asset bundles keyed by directory, name and version, so
 * AssetBundleManager can reuse a bundle instead of downloading it. SetAssetBundle registers a
 * bundle, replacing and unloading any previous one under the same key. GetAssetBundle looks a
 * bundle up, while Unload and AllUnload unload bundles and drop their entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AssetBundleデータを保持する為のクラス.
/// </summary>
public static class AssetBundleHolder
{
	private class AssetBundleRef
	{
		public AssetBundle assetBundle;
		public int version;
		public string asset_bundle_name;

		public AssetBundleRef(string strNameIn, int intVersionIn)
		{
			asset_bundle_name = strNameIn;
            version = intVersionIn;
		}

		public AssetBundle AssetBundle
		{
			get{ return assetBundle; }
		}

		public int Version
		{
            get{ return version; }
		}

        public string AssetBundleName
        {
            get{ return asset_bundle_name; }
        }
	}
	
	/// <summary>
	/// Runs before any member is first used, so dictAssetBundleRefs is set before any lookup.
	/// </summary>
	static AssetBundleHolder()
	{
		dictAssetBundleRefs = new Dictionary<string, AssetBundleRef>();
	}
	
	static public ArrayList GetAssetBundleKeys()
	{
		// Returns a copy of the keys, so callers can Unload entries while walking the list.
		ArrayList al = new ArrayList();

		foreach(string key in dictAssetBundleRefs.Keys)
		{
			al.Add(key);
		}

		return al;
	}

	static public string GetKeyName(string dir, string name, int version = 1)
	{
		// For example, dir ui, name icons and version 3 give the key ui/icons.3; a lookup only
		// finds an entry when all three values match those used in SetAssetBundle.
		return dir + "/" + name + "." + version;
	}
	
	static public AssetBundle GetAssetBundle(string dir, string name, int version = 1)
	{
		string key = GetKeyName (dir, name, version);
		
		AssetBundleRef abRef;
		if (!dictAssetBundleRefs.TryGetValue(key, out abRef))
		{
			return null;
		}
		
		if (version != 1)
		{
			if (abRef.Version != version)
                return null;
		}
		
		return abRef.assetBundle;
	}
	
	static public void SetAssetBundle(string dir, string name, int version, AssetBundle set_asset_bundle)
	{
		string key = GetKeyName (dir, name, version);

		if (dictAssetBundleRefs.ContainsKey (key))
		{
			// An existing entry's bundle is unloaded with allObjects false before the new one is
			// added, so Dictionary.Add never meets a duplicate key.
			Unload (dir, name, version);
		}

		AssetBundleRef abRef = new AssetBundleRef(key, version);
		abRef.assetBundle = set_asset_bundle;
		dictAssetBundleRefs.Add(key, abRef);
	}
	
	static public void Unload(string dir, string name, int version, bool allObjects = false)
	{
		string key = GetKeyName (dir, name, version);

		AssetBundleRef abRef;
		if (dictAssetBundleRefs.TryGetValue(key, out abRef))
		{
            if (abRef.assetBundle != null)
            {
            	abRef.assetBundle.Unload (allObjects);
            	abRef.assetBundle = null;
            }

            dictAssetBundleRefs.Remove(key);
		}
	}
	
	static public void AllUnload(bool allObjects = false)
	{
		AssetBundleHolder.AssetBundleRef abRef;
		
		// Keys are copied first because removing entries from a Dictionary while enumerating its
		// Keys throws InvalidOperationException.
		System.Collections.Generic.LinkedList<string> keys = new System.Collections.Generic.LinkedList<string>();

		foreach(string key in dictAssetBundleRefs.Keys)
		{
			keys.AddLast(key);
		}
		
		if (keys != null)
		{
			for (System.Collections.Generic.LinkedListNode<string> now = keys.First; now != null; now = now.Next)
			{
				if (now.Value != null)
				{
					if (dictAssetBundleRefs.TryGetValue(now.Value, out abRef))
					{
						if (abRef.assetBundle != null)
						{
							abRef.assetBundle.Unload(allObjects);
							abRef.assetBundle = null;
						}
						
						dictAssetBundleRefs.Remove(now.Value);
					}
				}
			}
		}
	}
	
	private static Dictionary<string, AssetBundleRef> dictAssetBundleRefs;
}
