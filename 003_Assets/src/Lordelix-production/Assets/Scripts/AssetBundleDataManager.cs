using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;

public partial class AssetBundleDataManager : Singleton<AssetBundleDataManager>
{
	// data
	private int assetbundle_length;
	private LinkedList<AssetBundleData> assetbundle_list = new LinkedList<AssetBundleData>();
	public bool isUpdated = false;

	public LinkedList<AssetBundleData> GetAssetBundleData()
	{
		return assetbundle_list;
	}

	public int GetAssetBundleDataLength()
	{
		return assetbundle_length;
	}

	public AssetBundleData[] SelectAssetBundleDataFromDir(string dir)
	{
		LinkedList<AssetBundleData> temp_list = new LinkedList<AssetBundleData> ();
		for (LinkedListNode<AssetBundleData> asdata_node = assetbundle_list.First; asdata_node != null; asdata_node = asdata_node.Next) {
			AssetBundleData asdata = asdata_node.Value;
			if(asdata != null && asdata.dir.Contains(dir)) {
				temp_list.AddLast (asdata);
			}
		}
		
		AssetBundleData[] result = null;
		if (temp_list != null && temp_list.Count > 0) {
			result = new AssetBundleData[temp_list.Count];
			temp_list.CopyTo (result, 0);
		} 
		return result;
	}
	
	public AssetBundleData SelectAssetBundleData(string dir, string file_name){
		// 該当有無で分岐
		AssetBundleData assetdata = null;
		for(LinkedListNode<AssetBundleData> asdata = assetbundle_list.First; asdata != null; asdata = asdata.Next){
			if( (asdata.Value != null) &&
			   (asdata.Value.dir.CompareTo(dir) == 0) &&
			   (asdata.Value.file_name.CompareTo(file_name) == 0)){
				
				assetdata = asdata.Value;
				break;
			}
		}
		AssetBundleData reti_data = new AssetBundleData();
		
		if(assetdata == null){
			reti_data.version = 1;        // バージョン
		} else {
			reti_data = assetdata;
		}
		return reti_data;
	}

	public int GetAssetBundleVersion(string dir, string file_name){
		AssetBundleData result = SelectAssetBundleData (dir, file_name);

		return result.version;
	}

	// サーバから来たデータを使う
	private void AssetBundleUpdateForBinData(byte[] bin_data){
		isUpdated = false;
		this.assetbundle_list.Clear();
		this.assetbundle_length = 0;

		int tmp_next_start = 0;
		int bin_data_cnt = BitConverter.ToInt32(bin_data, tmp_next_start);
		tmp_next_start += 4;
		for (int i=0; i<bin_data_cnt; i++) {
			AssetBundleData asdata = new AssetBundleData();
			
			asdata.id = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;

			asdata.file_type = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;

			int dir_length = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;
			asdata.dir = Encoding.Unicode.GetString (bin_data, tmp_next_start, dir_length);
			tmp_next_start += dir_length;

			int file_name_length = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;
			asdata.file_name = Encoding.Unicode.GetString (bin_data, tmp_next_start, file_name_length);
			tmp_next_start += file_name_length;

			asdata.version = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;

			int start_date_length = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;
			asdata.start_date = Encoding.Unicode.GetString (bin_data, tmp_next_start, start_date_length);
			tmp_next_start += start_date_length;

			int end_date_length = BitConverter.ToInt32(bin_data, tmp_next_start);
			tmp_next_start += 4;
			asdata.end_date = Encoding.Unicode.GetString (bin_data, tmp_next_start, end_date_length);
			tmp_next_start += end_date_length;

			assetbundle_list.AddLast(asdata);
		}
		
		assetbundle_length = assetbundle_list.Count;
		
		isUpdated = true;
	}

	private int bin_total_data_size = 0;
	private LinkedList<byte[]> bin_list = new LinkedList<byte[]>();

	private void AddBinData(byte[] bin){
		if(bin != null){
			bin_list.AddLast(bin);
			bin_total_data_size += bin.Length;
		} else {
		}
	}

	public enum ASSETBUNDLEDATACOLUMN
	{
		ID = 0,
		FILE_TYPE,
		DIR,
		FILE_NAME,
		VERSION,
		START_DATE,
		END_DATE,
	}

	// assetbundle Indicator
}
