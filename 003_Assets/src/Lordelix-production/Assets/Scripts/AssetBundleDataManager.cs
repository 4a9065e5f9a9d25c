/*
 * Keeps an in-memory list of asset bundle records (id, file type, dir, file name, version, start
 * and end dates) and persists it. AssetBundleDbDataUpdate fills the list from server JSON and then
 * saves it. LoadAssetbundleData refills it from the zipped save file through
 * AssetBundleUpdateForBinData. _SaveAssetbundleData writes the same length-prefixed binary layout
 * that the decoder reads, so the two must change together. Lookups by dir and file name give
 * version 1 for unknown files, and separate coroutines lock touch input per file and show an
 * indicator after half a second.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ICSharpCode.SharpZipLib.Zip;
using AssetBundleManagerCS;

public class AssetBundleDataManager : Singleton<AssetBundleDataManager>
{
	// data
	private int assetbundle_length;
	private LinkedList<AssetBundleData> assetbundle_list = new LinkedList<AssetBundleData>();
	/// <summary>
	/// Set true when a fill completes; the binary decoder clears it first, so it stays false if
	/// decoding throws partway.
	/// </summary>
	public bool isUpdated = false;

	public LinkedList<AssetBundleData> GetAssetBundleData()
	{
		return assetbundle_list;
	}

	public int GetAssetBundleDataLength()
	{
		return assetbundle_length;
	}

	/// <summary>
	/// Matches by substring, so "ui" selects dirs "ui/icons" and "gui" alike. Returns null rather
	/// than an empty array when nothing matches.
	/// </summary>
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
		// Unknown files get a fresh record with version 1, so callers never receive null; a found
		// record is returned by reference, so changes to it alter the list entry.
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
	public System.Collections.IEnumerator AssetBundleDbDataUpdate(JSONObject json){
		// A null payload, or a first element that prints as "null", ends the coroutine before
		// clearing, so the current list and isUpdated are kept.
		if(json == null || json.list[0].ToString().Equals("null")){
			yield break;
		}
		
		this.assetbundle_list.Clear();
		
		// リスト数取得
		int listCount = json.list.Count;
		int parseCount = 0;
		// リスト数ループ
		for(int i = 0; i < listCount; i++){
			// データ取得
			JSONObject this_data = (JSONObject)json.list[i];
			AssetBundleData asdata = new AssetBundleData();
			asdata.id           = int.Parse(this_data.GetField("id").ToString());
			asdata.file_type    = int.Parse(this_data.GetField("file_type").ToString());
			asdata.dir          = this_data.GetField("dir").ToString();
			asdata.file_name    = this_data.GetField("file_name").ToString();
			asdata.version      = int.Parse(this_data.GetField("version").ToString());
			asdata.start_date   = this_data.GetField("date_start").ToString();
			asdata.end_date     = this_data.GetField("date_end").ToString();
			
			// リストにアサイン
			this.assetbundle_list.AddLast(asdata);
			
			parseCount++;
			// Yields one frame after every 10 records: with 25 records it pauses after the 10th
			// and 20th, and the last 5 finish in the final frame, so readers meanwhile see a
			// partial list.
			if(parseCount >= 10){
				parseCount = 0;
				yield return null;
			}
		}
		this.assetbundle_length = this.assetbundle_list.Count;

		isUpdated = true;

		this.SaveAssetbundleData();
	}

	/// <summary>
	/// Layout: an int32 count, then per record the int32 id and file type, dir as int32 byte length
	/// plus UTF-16LE bytes, file name likewise, int32 version, then start and end date each as
	/// length plus bytes. Lengths count bytes, not characters, so "abc" is stored as 6 and 6 bytes.
	/// A record takes 28 bytes of integers plus its string bytes: dir "ab", name "c" and empty
	/// dates give 34 bytes.
	/// </summary>
	private void AssetBundleUpdateForBinData(byte[] bin_data){
		isUpdated = false;
		this.assetbundle_list.Clear();
		this.assetbundle_length = 0;

		int tmp_next_start = 0;
		// Data shorter than the stated count implies makes BitConverter or GetString throw,
		// leaving a partial list.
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

	/// <summary>
	/// Scratch state for _SaveAssetbundleData: chunks in write order and their summed length, reset
	/// at the start of each save.
	/// </summary>
	private int bin_total_data_size = 0;
	private LinkedList<byte[]> bin_list = new LinkedList<byte[]>();

	private void AddBinData(byte[] bin){
		if(bin != null){
			bin_list.AddLast(bin);
			bin_total_data_size += bin.Length;
		} else {
		}
	}

	/// <summary>
	/// The public load always reads the zipped file and returns true only when the file exists and
	/// bytes came back.
	/// </summary>
	public bool LoadAssetbundleData(){
		return _LoadAssetbundleData (true);
	}

	private bool _LoadAssetbundleData(bool zipSave = false){
		bool result_flag = false;
		string saveFilePath = string.Empty;
		string data_name = "assetbundle";

		if (!zipSave) {
			// Json保存
			saveFilePath = PlayerDataManager.GetSaveDataFilePath (data_name, false);
		} else {
			// Zip保存
			saveFilePath = PlayerDataManager.GetSaveDataFilePath (data_name, true);
		}

		if (File.Exists (saveFilePath)) {
			byte[] ret_bin = null;
			if (!zipSave) {
				// json
				ret_bin = PlayerDataManager.LoadFromBinaryFileToBytes(saveFilePath);
			} else {
				// zip
				int ret_zip = Singleton<SaveDataManager>.Instance.DataLoadWithZip (data_name, saveFilePath, out ret_bin);
#region 怪しかったらロードしない
				// A result of -1 or 0 marks the save as broken. It records the asset bundle column
				// as the damaged one, turns off save-data serialization and switches at once to
				// the FILE_BROKEN scene; any other value is taken as success.
				switch(ret_zip)
				{
				case -1:
				case 0:
					// 失敗したら怪しいので、ロードしない！
					Singleton<GlobalDataManager>.Instance.saveDataMember = SAVEDATACOLUMN.ASSETBUNDLE;
					Singleton<GlobalDataManager>.Instance.IsSaveDataSerialize = false;
					Singleton<SceneManager>.Instance.nextSceneId = MAINSCENE.FILE_BROKEN;
					Singleton<SceneManager>.Instance.LoadSceneImmediate(MAINSCENE.FILE_BROKEN);
					break;
				default:
					break;
				}
#endregion
			}
			
			if(ret_bin != null){
				AssetBundleUpdateForBinData(ret_bin);
				result_flag = true;
			}
		} else {
		}

		return result_flag;
	}

	public void SaveAssetbundleData(){
		_SaveAssetbundleData (true);
	}

	private void _SaveAssetbundleData(bool zipSave = false){
		this.bin_list.Clear ();
		this.bin_total_data_size = 0;

		// リスト数
		AddBinData (System.BitConverter.GetBytes (assetbundle_length));
		// Fields are appended in exactly the order AssetBundleUpdateForBinData reads them;
		// reordering one side alone shifts every later field.
		for (LinkedListNode<AssetBundleData> abd = assetbundle_list.First; abd != null; abd = abd.Next) {
			AssetBundleData abd_value = abd.Value;
			if(abd_value != null){
				// ID
				AddBinData(BitConverter.GetBytes (abd_value.id));
				// ファイルタイプ
				AddBinData(BitConverter.GetBytes (abd_value.file_type));
				// ダイレクトリ名の長さ
				int dir_length = Encoding.Unicode.GetByteCount(abd_value.dir);
				byte[] dir_byte = Encoding.Unicode.GetBytes(abd_value.dir);
				AddBinData(BitConverter.GetBytes (dir_length));
				// ダイレクトリバイナリ
				AddBinData(dir_byte);

				// ファイル名の長さ
				int file_name_length = Encoding.Unicode.GetByteCount(abd_value.file_name);
				byte[] file_name_byte = Encoding.Unicode.GetBytes(abd_value.file_name);
				AddBinData(BitConverter.GetBytes (file_name_length));
				// ファイル名バイナリ
				AddBinData(file_name_byte);

				// バージョン
				AddBinData(BitConverter.GetBytes (abd_value.version));

				// 開始日の長さ
				int date_start_length = Encoding.Unicode.GetByteCount(abd_value.start_date);
				byte[] date_start_byte = Encoding.Unicode.GetBytes(abd_value.start_date);
				AddBinData(BitConverter.GetBytes (date_start_length));
				// 開始日バイナリ
				AddBinData(date_start_byte);

				// 終了日の長さ
				int date_end_length = Encoding.Unicode.GetByteCount(abd_value.end_date);
				byte[] date_end_byte = Encoding.Unicode.GetBytes(abd_value.end_date);
				AddBinData(BitConverter.GetBytes (date_end_length));
				// 終了日バイナリ
				AddBinData(date_end_byte);
			}
		}

		// 合体
		byte[] sumlize_bin = new byte[bin_total_data_size];
		int bin_tmp_next_start = 0;
		for (LinkedListNode<byte[]> bin_data = bin_list.First; bin_data != null; bin_data = bin_data.Next) {
			byte[] bin_value = bin_data.Value;
			if(bin_value != null)
			{
				for(int i = 0; i < bin_value.Length; i++)
				{
					sumlize_bin[bin_tmp_next_start+i] = bin_value[i];
				}
				bin_tmp_next_start += bin_value.Length;
			}
		}

		// SAVE
		string saveFilePath = string.Empty;
		string fName = "assetbundle";
		if (!zipSave) {
			// Json保存
			saveFilePath = PlayerDataManager.GetSaveDataFilePath (fName, false);
		} else {
			// Zip保存
			saveFilePath = PlayerDataManager.GetSaveDataFilePath (fName, true);
		}

		if (!zipSave) {
			// Json
			PlayerDataManager.SaveToBinaryFile (sumlize_bin, saveFilePath);
		} else {
			// Zip
			Singleton<SaveDataManager>.Instance.DataSaveWithZip (sumlize_bin, fName, saveFilePath);
		}
	}

	/// <summary>
	/// 引数で指定したファイルがキャッシュに存在するか判定
	/// </summary>
	/// <returns><c>true</c>, if version is cached was ised, <c>false</c> otherwise.</returns>
	public bool IsVersionCached(string dir, string file_name, int ver) {
		int version_value = ver;
		// One version both builds the request URL and queries Unity's cache, so a file cached
		// under another version reports false.
		string url = AssetBundleManager.GetRequestUrl(dir, file_name, ver);
		bool ret = Caching.IsVersionCached (url, version_value);
		return ret;
	}
	
	/// <summary>
	/// Numbers the record fields 0 to 6 in the same order the binary layout writes and reads them.
	/// </summary>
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
	private const float kIndicatorWaitTime = 0.5f;

	// アクティブなインジケーター対象ファイル名リスト
	private List<string> activeIndicatorFileList = new List<string>();

	public void StartIndicator ( string fileName ) {
		StartCoroutine(StartIndicatorCoroutine(fileName));
	}
	public void StopIndicator ( string fileName ) {
		StartCoroutine(StopIndicatorCoroutine(fileName));
	}
	/// <summary>
	/// Keys are "AssetBundleManager_" plus the file name, so start and stop must pass the same
	/// string. Touch is locked at once, then the list is checked every frame. If StopIndicator
	/// removed the name first, the coroutine exits without showing the indicator; otherwise it
	/// shows it after 0.5 s of real time. Two starts for one name add two entries, and one stop
	/// removes only one.
	/// </summary>
	private IEnumerator StartIndicatorCoroutine ( string fileName ) {
		activeIndicatorFileList.Add(fileName);

		// タッチ操作ロック
		ScreenColliderManager.SetCollider(true, "AssetBundleManager_" + fileName);
		
		float startTime = Time.realtimeSinceStartup;
		while (true) {
			yield return null;
			// 終了フラグを立てていたら終了
			if (activeIndicatorFileList.IndexOf(fileName) < 0) {
				yield break;
			}
			// ウエイト
			if (kIndicatorWaitTime < (Time.realtimeSinceStartup - startTime)) {
				break;
			}
		}
		// ロックとインジケーター
		ScreenColliderManager.SetIndicator(true, "AssetBundleManager_" + fileName, 0.4f);
	}
	/// <summary>
	/// The name is removed first so a running start coroutine quits at its next frame check;
	/// unlocking and hiding follow two frames later.
	/// </summary>
	private IEnumerator StopIndicatorCoroutine ( string fileName ) {
		activeIndicatorFileList.Remove(fileName);
		
		// インジケーター終了
		yield return null;

		// ロック解除
		yield return null;
		ScreenColliderManager.SetCollider(false, "AssetBundleManager_" + fileName);
		ScreenColliderManager.SetIndicator(false, "AssetBundleManager_" + fileName, 0.4f);
	}

}
