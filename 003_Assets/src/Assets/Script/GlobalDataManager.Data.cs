/*
 * Holds save-breakage details, server time and versions, and an input debounce timer for
 * GlobalDataManager. Server versions arrive as JSON values parsed with int.Parse and are read back
 * through getters; enableInputWithStartInput tests and arms the debounce in one call.
 */
using System;
using UnityEngine;

/// <summary>
/// ゲーム全体で共有するデータのうち、セーブデータとサーバから受け取った値に関わるもの
/// （壊れたセーブファイル、サーバ時間・バージョン、入力の連打防止）
/// </summary>
public partial class GlobalDataManager
{
	/// <summary>壊れていたセーブデータの項目（FileBrokenシーンで使う）</summary>
	public SAVEDATACOLUMN saveDataMember;

	/// <summary>壊れていたのがシリアライズ化されたセーブデータか</summary>
	public bool IsSaveDataSerialize { get; set; }

	/// <summary>壊れていたシリアライズ化セーブデータのパス</summary>
	public string SerializeSaveDataPath { get; set; }

	/// <summary>サーバ時間（最後のレスポンス）</summary>
	public DateTime serverTime;

	/// <summary>端末の時間とサーバ時間の差（DateTime.Now に足すとサーバ時間）</summary>
	public TimeSpan serverTs;

	/// <summary>サイコハザードの出現を見たか（ポップアップを出したらtrue）</summary>
	public bool LookPsychoHazard { get; set; }

	/// <summary>入力の受付を再開する時間（Time.realtimeSinceStartup）</summary>
	private float inputEnableTime;

	/// <summary>サーバのアプリバージョン（レスポンスの app_ver）</summary>
	private int serverAppVer;

	/// <summary>サーバのマスターリソースバージョン（レスポンスの res_ver）</summary>
	private int serverResVer;

	/// <summary>
	/// 暗号キーを作る。isDeviceUnique が true なら端末固有の値を混ぜる
	/// </summary>
	public static string Angle(bool isDeviceUnique, string key)
	{
		if (!isDeviceUnique)
		{
			return key;
		}
		// With isDeviceUnique the device identifier is appended to key, so the result differs per
		// device.
		return key + SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// レスポンスのJSONに値が入っているか
	/// </summary>
	public bool JsonDataCheck(JSONObject json)
	{
		if (json == null)
		{
			return false;
		}
		return json.type != JSONObject.Type.NULL;
	}

	/// <summary>
	/// 入力を受け付けてよいか。受け付けたらwaitTime秒の間は次の入力を受け付けない（連打防止）
	/// </summary>
	public bool enableInputWithStartInput(float waitTime = 0.3f)
	{
		float now = Time.realtimeSinceStartup;
		if (now < inputEnableTime)
		{
			return false;
		}
		// Accepting arms the block: with the default 0.3 s, an input at 10.0 s blocks until 10.3
		// s; rejected inputs do not extend it.
		inputEnableTime = now + waitTime;
		return true;
	}

	/// <summary>レスポンスのリソースバージョンを保持</summary>
	public void SetServerResVer(JSONObject json)
	{
		// int.Parse throws FormatException if the JSON's text form is not an integer.
		serverResVer = int.Parse(json.ToString());
	}

	/// <summary>レスポンスのアプリバージョンを保持</summary>
	public void SetServerAppVer(JSONObject json)
	{
		serverAppVer = int.Parse(json.ToString());
	}

	/// <summary>サーバのアプリバージョン</summary>
	public int GetServerAppVersion()
	{
		return serverAppVer;
	}

	/// <summary>サーバのマスターリソースバージョン</summary>
	public int GetServerMasterResVersion()
	{
		return serverResVer;
	}
}
