/*
 * Holds the master data tables as in-memory lists and looks entries up by ID. LoadMasterData goes
 * through every MasterDataType in order, one coroutine at a time, asks ResourceManager to load the
 * matching bundle file, and records whether that load succeeded. UpdateMasterData replaces one
 * type's list with the objects parsed from a JSON array. The getters then search those lists
 * linearly. Types that loaded successfully are skipped by later loads until ResetSuccessMaster
 * clears the flags.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// マスターデータマネージャ
/// アセットバンドルのJSON（種別ごとに１ファイル）から読み込み、IDで引く.
/// </summary>
public class MasterDataManager : Singleton<MasterDataManager>
{
	/// <summary>
	/// マスターデータの種別
	/// </summary>
	public enum MasterDataType
	{
		/// <summary>
		/// The enum values are also the indexes into MASTER_FILE_NAME and isSuccessMaster. MAX is
		/// the count, so a new type needs a file name at the same position.
		/// </summary>
		AREA,
		CHARACTER,
		ENEMY_AI,
		ITEM,
		MISSION,
		MISSION_ENEMY,
		PHOTO,
		SPEECH,
		STAGE,
		MAX
	}

	// マスターデータのアセットバンドルのディレクトリ
	private const string MASTER_DIR = "others";

	// 種別ごとのアセットバンドル名（MasterDataTypeの順）
	private static readonly string[] MASTER_FILE_NAME = new string[]{
		"jm_m_area",
		"jm_m_character",
		"jm_m_enemy_ai",
		"jm_m_item",
		"jm_m_mission",
		"jm_m_mission_enemy",
		"jm_m_photo",
		"jm_m_speech",
		"jm_m_stage",
	};

	// 種別ごとに読み込みが成功したか
	private bool[] isSuccessMaster = new bool[(int)MasterDataType.MAX];

	/// <summary>
	/// Every list starts empty, so lookups made before any load return null or an empty list rather
	/// than throwing.
	/// </summary>
	private List<AreaMaster>			areaMasterList			= new List<AreaMaster>();
	private List<CharacterMaster>		characterMasterList		= new List<CharacterMaster>();
	private List<EnemyAiMaster>			enemyAiMasterList		= new List<EnemyAiMaster>();
	private List<ItemMaster>			itemMasterList			= new List<ItemMaster>();
	private List<MissionMaster>			missionMasterList		= new List<MissionMaster>();
	private List<MissionEnemyMaster>	missionEnemyMasterList	= new List<MissionEnemyMaster>();
	private List<PhotoMaster>			photoMasterList			= new List<PhotoMaster>();
	private List<SpeechMaster>			speechMasterList		= new List<SpeechMaster>();
	private List<StageMaster>			stageMasterList			= new List<StageMaster>();

	/// <summary>
	/// These properties return the live lists, so callers see any replacement made later only if
	/// they read the property again.
	/// </summary>
	public List<AreaMaster>			AreaMaster		{ get { return areaMasterList; } }
	public List<CharacterMaster>	CharacterMaster	{ get { return characterMasterList; } }
	public List<MissionMaster>		MissionMaster	{ get { return missionMasterList; } }
	public List<PhotoMaster>		PhotoMaster		{ get { return photoMasterList; } }
	public List<SpeechMaster>		SpeechMaster	{ get { return speechMasterList; } }
	public List<StageMaster>		StageMaster		{ get { return stageMasterList; } }

	/// <summary>
	/// まだ読み込めていないマスターデータをアセットバンドルから読み込む
	/// </summary>
	public IEnumerator LoadMasterData()
	{
		for( int i = 0; i < (int)MasterDataType.MAX; i++ )
		{
			if( isSuccessMaster[i] )
			{
				continue;
			}
			ResourceManager resource = Singleton<ResourceManager>.Instance;
			// Loads run one after another, because each load is awaited before the next type
			// starts.
			yield return StartCoroutine( resource.LoadAssetBundleMasterData( MASTER_DIR, MASTER_FILE_NAME[i], (MasterDataType)i ) );
			// The success flag is read right after this type's coroutine ends. A failed type stays
			// false and is the only one retried on the next call.
			isSuccessMaster[i] = resource.IsLoadMasterSuccess;
		}
	}

	/// <summary>
	/// 読み込み済みの印を消す（次のLoadMasterDataで全て読み直す）
	/// </summary>
	public void ResetSuccessMaster()
	{
		// Clears the flags only. The lists keep their data until a reload replaces them.
		for( int i = 0; i < isSuccessMaster.Length; i++ )
		{
			isSuccessMaster[i] = false;
		}
	}

	/// <summary>
	/// JSON（マスターの配列）から種別のマスターデータを更新する
	/// </summary>
	public void UpdateMasterData( string masterData, MasterDataType type )
	{
		// Each case swaps in a freshly parsed list rather than merging into the old one. MAX or an
		// unlisted value leaves every list unchanged. If LitJson cannot parse the text it throws,
		// and the old list stays in place.
		switch( type )
		{
		case MasterDataType.AREA:			areaMasterList			= JsonMapper.ToObject<List<AreaMaster>>( masterData );			break;
		case MasterDataType.CHARACTER:		characterMasterList		= JsonMapper.ToObject<List<CharacterMaster>>( masterData );		break;
		case MasterDataType.ENEMY_AI:		enemyAiMasterList		= JsonMapper.ToObject<List<EnemyAiMaster>>( masterData );		break;
		case MasterDataType.ITEM:			itemMasterList			= JsonMapper.ToObject<List<ItemMaster>>( masterData );			break;
		case MasterDataType.MISSION:		missionMasterList		= JsonMapper.ToObject<List<MissionMaster>>( masterData );		break;
		case MasterDataType.MISSION_ENEMY:	missionEnemyMasterList	= JsonMapper.ToObject<List<MissionEnemyMaster>>( masterData );	break;
		case MasterDataType.PHOTO:			photoMasterList			= JsonMapper.ToObject<List<PhotoMaster>>( masterData );			break;
		case MasterDataType.SPEECH:			speechMasterList		= JsonMapper.ToObject<List<SpeechMaster>>( masterData );		break;
		case MasterDataType.STAGE:			stageMasterList			= JsonMapper.ToObject<List<StageMaster>>( masterData );			break;
		}
	}

	public AreaMaster GetAreaMaster( int areaId )
	{
		// List.Find returns the first matching entry, or null when none matches.
		return areaMasterList.Find( m => m.area_id == areaId );
	}

	/// <summary>
	/// ステージのエリア一覧
	/// </summary>
	public List<AreaMaster> GetAreaMasters( int stageId )
	{
		// FindAll returns an empty list, not null, when the stage has no areas.
		return areaMasterList.FindAll( m => m.stage_id == stageId );
	}

	public CharacterMaster GetCharacterMaster( int characterId )
	{
		return characterMasterList.Find( m => m.character_id == characterId );
	}

	public EnemyAiMaster GetEnemyAiMaster( string aiId )
	{
		// The AI ID is compared as a string.
		return enemyAiMasterList.Find( m => m.ai_id == aiId );
	}

	public ItemMaster GetItemMaster( int itemId )
	{
		return itemMasterList.Find( m => m.item_id == itemId );
	}

	public MissionMaster GetMissionMaster( int missionId )
	{
		return missionMasterList.Find( m => m.mission_id == missionId );
	}

	public MissionEnemyMaster GetMissionEnemyMaster( int euId )
	{
		return missionEnemyMasterList.Find( m => m.eu_id == euId );
	}

	public PhotoMaster GetPhotoMaster( long photoId )
	{
		return photoMasterList.Find( m => m.photo_id == photoId );
	}

	/// <summary>
	/// ミッション専用のセリフ（mission_idsにミッションIDを含むもの）
	/// </summary>
	public SpeechMaster GetSpeechMaster( int situation, int missionId )
	{
		// mission_ids is split on commas and each piece is trimmed, so "101, 205" matches 205,
		// while "1205" does not match 205. Entries with empty mission_ids never match, and the
		// first match in list order wins.
		string id = missionId.ToString();
		return speechMasterList.Find( m =>
			m.situation == situation &&
			!string.IsNullOrEmpty( m.mission_ids ) &&
			System.Array.Exists( m.mission_ids.Split( ',' ), s => s.Trim() == id ) );
	}

	public StageMaster GetStageMaster( int stageId )
	{
		return stageMasterList.Find( m => m.stage_id == stageId );
	}

	/// <summary>
	/// 種類のステージ一覧
	/// </summary>
	public List<StageMaster> GetStageMasters( int type )
	{
		// Compares against the raw int; a StageType value has to be cast to int by the caller.
		return stageMasterList.FindAll( m => m.type == type );
	}
}
