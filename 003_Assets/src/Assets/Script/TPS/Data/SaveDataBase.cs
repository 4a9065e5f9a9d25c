/*
 * Defines the plain model classes for local save data, all deriving from an abstract base that
 * SaveDataManager's generic save and load methods require. SaveDataMedal keeps two parallel lists,
 * where status[i] holds bit flags for ids[i]. Each of its mutators adds to or removes from both
 * lists together so the indices stay aligned. SaveDataPayment treats "init", "reset" and the empty
 * string as meaning no value has been set.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ロードに失敗しても、初期値なのかロードミスなのかの判断が付かないため、JsonUtuleityでの変換は行わない。
/// </summary>
public abstract class SaveDataBase
{
	protected SaveDataBase()
	{
	}
}

/// <summary>
/// ロードに失敗しても、初期値なのかロードミスなのかの判断が付かないため、JsonUtuleityでの変換は行わない。
/// </summary>
public class SaveDataChatStampHistory : SaveDataBase
{
	public List<int> stampIDList;
}

/// <summary>
/// お気に入りモンスターデータ
/// </summary>
public class SaveDataFavoriteMonsters : SaveDataBase
{
	public List<string> saveFavoriteMonsters = new List<string>();
}

/// <summary>
/// 実績データ
/// </summary>
public class SaveDataMedal : SaveDataBase
{
	/// <summary>
	/// Bit flags OR-ed into each status entry, so a medal that is both checked and received holds
	/// 0x1 | 0x2 = 3.
	/// </summary>
	public enum STATUSBIT : uint
	{
		CHECKED = 0x1,
		RECEIVED = 0x2,
	}

	public bool first = true;
	public List<int> ids = new List<int>();
	/// <summary>
	/// Same length and order as ids; status[i] describes ids[i].
	/// </summary>
	public List<uint> status = new List<uint>();

	public bool IsContain(int id)
	{
		return ( ids.Contains( id ) );
	}

	/// <summary>
	/// Calls IsChecked for each id, and each call does its own IndexOf search. For example, ids {5,
	/// 7} with status {1, 0} gives a count of 1.
	/// </summary>
	public int GetNonCheckCount()
	{
		int count = 0;
		for( int i = 0, max = ids.Count; i < max; i++ )
		{
			if( IsChecked( ids[i] ) == false )
				count++;
		}
		return ( count );
	}

	/// <summary>
	/// An id that is not in the list reports false, the same as a known id that has not been
	/// checked.
	/// </summary>
	public bool IsChecked( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
			return ( false );
		return ( ( status[index] & (uint)STATUSBIT.CHECKED ) != 0 );
	}

	public bool IsReceived( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
			return ( false );
		return ( ( status[index] & (uint)STATUSBIT.RECEIVED ) != 0 );
	}

	/// <summary>
	/// Only an id not yet present is added, with no flags set; an existing entry keeps the flags it
	/// has.
	/// </summary>
	public void Add( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
		{
			ids.Add( id );
			status.Add( 0 );
		}
	}

	/// <summary>
	/// Sets CHECKED without touching RECEIVED, so a status of 2 becomes 3; an unknown id is added
	/// with only CHECKED set.
	/// </summary>
	public void Check( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
		{
			ids.Add( id );
			status.Add( (uint)STATUSBIT.CHECKED );
		}
		else
		{
			status[index] |= (uint)STATUSBIT.CHECKED;
		}
	}

	public void Receive( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
		{
			ids.Add( id );
			status.Add( (uint)STATUSBIT.RECEIVED );
		}
		else
		{
			status[index] |= (uint)STATUSBIT.RECEIVED;
		}
	}

	/// <summary>
	/// Removes the same index from both lists to keep them aligned; an unknown id is ignored.
	/// </summary>
	public void Remove( int id )
	{
		int index = ids.IndexOf( id );
		if( index < 0 )
			return;
		ids.RemoveAt( index );
		status.RemoveAt( index );
	}
}

/// <summary>
/// The save data option.
/// ロードに失敗しても、初期値なのかロードミスなのかの判断が付かないため、JsonUtuleityでの変換は行わない。
/// </summary>
public class SaveDataOption : SaveDataBase
{
	//　BGM値
	public float bgmVolume = 1;

	//　SE値
	public float seVolume = 1;

	//　VOICE値
	public float voiceVolume = 1;
}

/// <summary>
/// The save data payment.
/// ロードに失敗しても、初期値なのかロードミスなのかの判断が付かないため、JsonUtuleityでの変換は行わない。
/// </summary>
public class SaveDataPayment : SaveDataBase
{
	// プロダクトID
	public string productId = "init";
	// レシート
	public string receipt = "init";
	// サイン
	public string signature = "init";
	// 購入中か
	public bool isPurchaseNow = false;
	// レシート送信中か
	public bool isSendReceiptNow = false;
	// 過去に購入成功しているか（未送信対策）
	public bool isPurchaseSuccessPast = false;
	// 購入に失敗しているか
	public bool isPurchaseFailed = false;
	// 不正レシートのチケット数
	public int failedItemNum = 0;
	// 購入前の持ちチケット数
	public int purchasePrevItemNum = 0;
	// 不正レシート送信リトライ回数
	public int illegalReceiptSendRetryNum = 0;

	public bool IsActiveProductId()
	{
		return IsActiveString( productId );
	}

	public bool IsActiveReceipt()
	{
		return IsActiveString( receipt );
	}

	public bool IsActiveSignature()
	{
		return IsActiveString( signature );
	}

	/// <summary>
	/// チェックする文字列が有効かどうか
	/// true:有効				false:無効
	/// </summary>
	private bool IsActiveString( string check )
	{
		// "init" is the field default, so a new payment record reports all three strings as
		// inactive, and so does "reset".
		return check != string.Empty && check != "init" && check != "reset";
	}
}

[Serializable]
public class SaveDataPrevRank : SaveDataBase
{
	public int exp = 0;
	public int rank = 0;
}

/// <summary>
/// ロードに失敗しても、初期値なのかロードミスなのかの判断が付かないため、JsonUtuleityでの変換は行わない。
/// </summary>
public class SaveDataRaidClearAPI : SaveDataBase
{
	public int status = 0;
}

public class SaveDataTutorialFirstMission : SaveDataBase
{
	public bool isActiveData = false; // 値があるかどうか

	public string preBattleAdvScriptId		= string.Empty;
	public string postBattleAdvScriptId		= string.Empty;
	public int supportCharacterId			= 0;
	public int playedMissionId				= 0;
	public string scenarioAreaId			= string.Empty;
	public string scenarioAreaName			= string.Empty;
	public int battleId						= 0;
	public string scenarioMissionName		= string.Empty;
	public int scenarioAreaStressLevel		= 0;
}
