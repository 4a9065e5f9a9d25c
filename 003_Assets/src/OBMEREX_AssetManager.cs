/*
 * Holds the lookup tables that map names to bundle, asset and scene records, and moves them to and
 * from one binary layout. Read and Write use the same order: bundles, then assets, then scenes.
 * Each section is an Int32 count followed by a key and the record's fields, with strings
 * length-prefixed by BinaryReader and BinaryWriter. Any change to one method's field order has to
 * be mirrored in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using OBMEREX.Network;

/** @ingroup Core_Asset
 *
 */
public class OBMEREX_AssetManagementInfo
{
	[Serializable]
	public class BundleInfo
	{
		public int version;
		public string requiredBundleName;
		public string tag;
	}

	[Serializable]
	public class AssetInfo
	{
		public string bundleName;
		public string path;
	}

	[Serializable]
	public class SceneInfo
	{
		public string bundleName;
		public string path;
	}

	public Dictionary<string, BundleInfo> bundleTable;
	public Dictionary<string, AssetInfo> assetTable;
	public Dictionary<string, SceneInfo> sceneTable;

	public OBMEREX_AssetManagementInfo()
	{
		bundleTable = new Dictionary<string, BundleInfo>();
		assetTable = new Dictionary<string, AssetInfo>();
		sceneTable = new Dictionary<string, SceneInfo>();
	}

	public void Read(byte[] a_bytes)
	{
		using(BinaryReader r = new BinaryReader(new MemoryStream(a_bytes))){
			int count = r.ReadInt32();
			for(int i = 0; i < count; ++i){
				string key = r.ReadString();
				BundleInfo bundleInfo = new BundleInfo();
				bundleInfo.version = r.ReadInt32();
				bundleInfo.requiredBundleName = r.ReadString();
				bundleInfo.tag = r.ReadString();
				// Entries are added to whatever the tables already hold, and Dictionary.Add throws
				// on a key that is already present, so reading twice into the same instance, or
				// reading data with duplicate keys, fails.
				bundleTable.Add(key, bundleInfo);
			}
			
			count = r.ReadInt32();
			for(int i = 0; i < count; ++i){
				string key = r.ReadString();
				AssetInfo assetInfo = new AssetInfo();
				assetInfo.bundleName = r.ReadString();
				assetInfo.path = r.ReadString();
				assetTable.Add(key, assetInfo);
			}
			
			count = r.ReadInt32();
			for(int i = 0; i < count; ++i){
				string key = r.ReadString();
				SceneInfo sceneInfo = new SceneInfo();
				sceneInfo.bundleName = r.ReadString();
				sceneInfo.path = r.ReadString();
				sceneTable.Add(key, sceneInfo);
			}
		}
	}

	public void Write(string a_path)
	{
		using(BinaryWriter w = new BinaryWriter(File.OpenWrite(a_path))){
			w.Write(bundleTable.Count);
			foreach( var kvp in bundleTable ){
				w.Write(kvp.Key);

				w.Write(kvp.Value.version);
				// BinaryWriter cannot write a null string, so a missing required bundle name is
				// stored as empty and comes back from Read as empty rather than null.
				string requiredBundleNameForWrite = kvp.Value.requiredBundleName != null ? kvp.Value.requiredBundleName : string.Empty;
				w.Write(requiredBundleNameForWrite);
				w.Write(kvp.Value.tag);
			}
			
			w.Write(assetTable.Count);
			foreach( var kvp in assetTable ){
				w.Write(kvp.Key);

				w.Write(kvp.Value.bundleName);
				w.Write(kvp.Value.path);
			}

			w.Write(sceneTable.Count);
			foreach( var kvp in sceneTable ){
				w.Write(kvp.Key);

				w.Write(kvp.Value.bundleName);
				w.Write(kvp.Value.path);
			}
		}
	}
}
