/*
 * Gathers static helpers for the mission screens. It holds enums for clear situations, area types
 * and stage-change direction, a table mapping stress to color, and thin wrappers around the
 * MissionDataManager, PlayerDataManager, CharacterDataManager, MasterDataManager and SoundManager
 * singletons. Several helpers build on each other: GetLatestStageData scans GetAllStageData,
 * GetLastPlayedStageId falls back to GetLatestStageData for event areas, and
 * GetPsychoHazardStageData walks the same sorted stage list. The area-type predicates compare raw
 * integer types against values from MasterDataDefine or UIMissionEventTop.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionCommon
{
    /// <summary>
    /// クリア状況の種類.
    /// </summary>
    public enum eClearSituation
    {
        FAIL = 0,       // FAIL条件達成.
        NORMAL,         // NORMAL条件達成.
        BEST            // BEST条件達成.
    }

    /// <summary>
    /// エリアの種類.
    /// </summary>
    public enum eAreaType
    {
        NORMAL = 0, // 通常エリア.
        SPECIAL,    // 特別エリア.
        KARANOMORI,	// 殻の森エリア.
        EVENT,      // イベントエリア.
        MAX
    };

    /// <summary>
    /// ステージ切り替えの方向.
    /// </summary>
    public enum eStageChangeDirection
    {
        NEXT = 0,   // 次のステージへ.
        BACK        // 前のステージへ.
    }

    /// <summary>
    /// エリアストレス値に対応する色リスト.
    /// </summary>
    public static readonly Color[] AreaStressColor =
    {
        new Color(1.0f, 1.0f, 1.0f) , // STRESS_0
		new Color(0.003921569f, 0.827451f, 0.9568628f), // STRESS_1
		new Color(0.1882353f, 0.9450981f, 0.1568628f), // STRESS_2
		new Color(1f, 0.9647059f, 0.003921569f), // STRESS_3
		new Color(1f, 0.5411765f, 0f), // STRESS_4
		new Color(0.94117647f, 0.06666667f, 0.25098039f) // STRESS_5
    };

    /// <summary>
    /// エリアストレス値に応じた色取得.
    /// </summary>
    public static Color GetAreaStressColor( float i_AreaStress )
    {
        // Clamp keeps the value in 0..5 and the int cast truncates, so 2.7 gives index 2, -1 gives
        // 0 and 9.5 gives 5; the table has six entries to cover exactly that range.
        int index = (int)Mathf.Clamp( i_AreaStress, 0, 5 );
        return AreaStressColor[index];
    }
    
    /// <summary>
    /// ステージデータ取得.
    /// </summary>
    public static StageData GetStageData( int i_StageId )
    {
        StageData data = null;
        // Passes the manager's result straight through with no check here, so whatever the manager
        // returns for an unknown id reaches the caller.
        data = Singleton<MissionDataManager>.Instance.GetStageData( i_StageId );

        return data;
    }

    /// <summary>
    /// 全ステージデータ取得.
    /// </summary>
    public static List<StageData> GetAllStageData()
    {
        List<StageData> datas = null;
        // Asks the manager to sort its stage data before AllStageData is read, so every caller of
        // this helper walks the stages in the manager's sort order.
        Singleton<MissionDataManager>.Instance.SortStageData();
        datas = Singleton<MissionDataManager>.Instance.AllStageData;

        return datas;
    }

    /// <summary>
    /// 解放済みで最もIDの大きいステージデータ取得.
    /// </summary>
    public static StageData GetLatestStageData()
    {
        List<StageData> datas = GetAllStageData();

        // Because max starts at 0, only stages with a positive id can be chosen. The result is
        // null when no such stage is unlocked, and for equal ids the first one seen wins because
        // the test is strictly greater.
        int max = 0;
        StageData latest = null;
        foreach ( StageData data in datas )
        {
            if ( data.StageId > max && data.IsUnlocked == true )
            {
                max = data.StageId;
                latest = data;
            }
        }

        return latest;
    }

    /// <summary>
    /// 最後に進行していたステージIDを取得.
    /// </summary>
    public static int GetLastPlayedStageId()
    {
        int id = 0;
        int missionId = Singleton<PlayerDataManager>.Instance.Player.MissionId;
        // Resolves the player's mission id to an area id and then to area data; if that data is
        // null the method returns 0.
        AreaData areaData =  Singleton<MissionDataManager>.Instance.GetAreaDataFromAreaId( Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId( missionId ) );
        
        if ( areaData != null )
        {
            // A non-event area maps straight to its stage id. For event areas the id comes from
            // GetLatestStageData instead, and stays 0 when that returns null.
            if ( IsEventAreaType( areaData.AreaType ) == false )
            {
                id = Singleton<MissionDataManager>.Instance.GetStageIdFromAreaId( areaData.AreaId );
            }
            else
            {
                StageData latest = GetLatestStageData();
                if ( latest != null )
                {
                    id = latest.StageId;
                }
            }
        }
        
        return id;
    }

    /// <summary>
    /// サイコハザードエリアを含むステージデータ取得.
    /// </summary>
    public static StageData GetPsychoHazardStageData()
    {
        List<StageData> stages = GetAllStageData();
        foreach ( StageData stage in stages )
        {
            // Returns the first stage in sorted order that has any psycho-hazard area in its
            // sorted area list, and null when no stage has one.
            foreach ( AreaData area in stage.GetSortedAreaList() )
            {
                if ( area.IsPsychoHazard )
                {
                    // とりあえずみつけたら返却.
                    return stage;
                }
            }
        }

        // なければnull.
        return null;
    }

    /// <summary>
    /// 全イベントエリアデータ取得.
    /// </summary>
    public static List<AreaData> GetAllEventAreaData()
    {
        List<AreaData> datas = null;
        datas = Singleton<MissionDataManager>.Instance.AllEventAreaData;

        return datas;
    }

    /// <summary>
    /// サポートキャラ情報の取得.
    /// </summary>
    public static SupportCharacter GetSupportCharacter( int i_CharaId )
    {
        SupportCharacter result = null;

        result = Singleton<CharacterDataManager>.Instance.GetSupportChara( i_CharaId );
        
        return result;
    }

    /// <summary>
    /// ノーマルエリアかどうか.
    /// </summary>
    public static bool IsNormalAreaType( int i_AreaType )
    {
        return i_AreaType == ( int )MasterDataDefine.AreaType.NORMAL;
    }
    
    /// <summary>
    /// スペシャルエリアかどうか.
    /// </summary>
    public static bool IsSpecialAreaType( int i_AreaType )
    {
        return i_AreaType == ( int )MasterDataDefine.AreaType.SPECIAL;
    }

    /// <summary>
    /// カラノモリエリアかどうか.
    /// </summary>
    public static bool IsKaranomoriAreaType( int i_AreaType )
    {
        return ( i_AreaType == ( int )MasterDataDefine.AreaType.KARANOMORI );
    }
    
    /// <summary>
    /// イベントエリアかどうか.
    /// </summary>
    public static bool IsEventAreaType( int i_AreaType )
    {
        // Every integer from EVENT_1 to EVENT_8 inclusive counts, plus CATHERINE and VERY_HARD.
        // These values come from UIMissionEventTop.AreaType, not from MasterDataDefine as in the
        // other predicates.
        if ( ( i_AreaType >= ( int )UIMissionEventTop.AreaType.EVENT_1 && i_AreaType <= ( int )UIMissionEventTop.AreaType.EVENT_8 ) ||
			i_AreaType == ( int )UIMissionEventTop.AreaType.CATHERINE ||
			i_AreaType == ( int )UIMissionEventTop.AreaType.VERY_HARD )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SE再生.
    /// </summary>
    public static void PlaySE( Evac_SoundDefine.Se.TYPE i_Type )
    {
        // Does nothing when there is no SoundManager instance, or when SE output is muted.
        if ( Singleton<SoundManager>.Instance == null )
        {
            return;
        }

        if ( Singleton<SoundManager>.Instance.IsMute( Evac_SoundDefine.SOUND_TYPE.SE ) == false )
        {
            // The enum value is used as an index into fileName, so the Se.TYPE order must match
            // that array.
            Singleton<SoundManager>.Instance.PlaySE( Evac_SoundDefine.Se.fileName[ (int)i_Type ] );
        }
    }

    /// <summary>
    /// エリアマスターデータ取得.
    /// </summary>
    public static AreaMaster GetAreaMaster( int i_AreaID )
    {
        AreaMaster result = null;
        result = Singleton<MasterDataManager>.Instance.GetAreaMaster( i_AreaID );

        return result;
    }

    /// <summary>
    /// エリアマスターデータ一覧取得.
    /// </summary>
    public static List<AreaMaster> GetAreaMasters( int i_StageId )
    {
        List<AreaMaster> result = null;
        result = Singleton<MasterDataManager>.Instance.GetAreaMasters( i_StageId );

        return result;
    }

    /// <summary>
    /// ステージマスター取得.
    /// </summary>
    public static StageMaster GetStageMaster( int i_StageID )
    {
        StageMaster result = null;
        result = Singleton<MasterDataManager>.Instance.GetStageMaster( i_StageID );

        return result;
    }

    /// <summary>
    /// ステージマスター一覧取得.
    /// </summary>
    public static List<StageMaster> GetStageMasters( int i_Type )
    {
        List<StageMaster> result = null;
        result = Singleton<MasterDataManager>.Instance.GetStageMasters( i_Type );

        return result;
    }
}
