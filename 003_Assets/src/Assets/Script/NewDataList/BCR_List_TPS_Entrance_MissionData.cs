/*
 * Unity asset listing mission rows with area, difficulty, time limit, script, ban, scene and audio
 * settings, plus extension methods that turn a mission's Name_Key and Help_Key into text. Both
 * extensions look the key up on the BD sheet of the BCR_ParamMessageManager singleton, so that
 * manager must exist before either is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BCR_List_TPS_Entrance_Mission
{
	public int id;							//!< ミッションID
	public string Name_Key;
	public int AreaID;						//!< ステージ
	public int MissionNumber;				//!< ミッション番号
	public int Difficalt;					//!< 難易度
	public int TimeLimit;					//!< 制限時間
	/// <summary>
	/// Night is held as an int, not a bool.
	/// </summary>
	public int Night;						//!< 夜のミッションかどうか 
	public int Rule;						//!< ルールID
	public string Before_Script;			//!< 初期会話
	public string After_Script;				//!< 勝利後会話
	public string Help_Key;					//!< ミッションのヘルプ文章
	public string Ban_Arms_Category;		//!< BAN対象武器
	public string Ban_Arms_Id;				//!< BAN対象武器ID
	public string Need_Arms_Category;		//!< 使用推奨装備武器カテゴリID
	public string Recommend_Category;		//!< 	推奨装備レオーネ
	public string Scene_Main;				//!< コルnティニューするときの初期化情報【未
	public string Scene_BG;					//!< BG用シーン
	public string Area_Name;				//!< ミッション演出用
	public string Area_Time;				//!< ミッション演出用
	public string audio_bgm;				//!< BGM
	/// <summary>
	/// There is one field per category index 0 to 7, so another category needs another field here.
	/// </summary>
	public string audio_category_0;			//!< 0 : 特別か（未設定）
	public string audio_category_1;			//!< 1 : 般（範囲攻撃 爆発攻撃 毒・石化攻撃 いない＝通常攻撃０）
	public string audio_category_2;			//!< 2 : センチネル（機関銃 熱く 爆発、手榴弾）
	public string audio_category_3;			//!< 3 : デストロイヤー【未実装】
	public string audio_category_4;			//!< 4 : アンデッド【未実装】
	public string audio_category_5;			//!< 5 : ゴーレム（城一種 ボマー型）
	public string audio_category_6;			//!< 6 : 機獣（実体弾 虫型）
	public string audio_category_7;			//!< 7 : メカ（実体弾 ロボット ドローン）
}

public class BCR_List_TPS_Entrance_MissionData : ScriptableObject
{
	public List<BCR_List_TPS_Entrance_Mission> list;
}

public static class BCR_List_TPS_Entrance_MissionEx
{
	public static string GetName( this BCR_List_TPS_Entrance_Mission a_mission )
	{
		// Reads Name_Key from the mission before the lookup, so a null mission fails here rather
		// than in the message manager.
		return OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BD, a_mission.Name_Key );
	}

	public static string GetHelp( this BCR_List_TPS_Entrance_Mission a_mission )
	{
		// Same lookup as GetName, using Help_Key instead.
		return OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BD, a_mission.Help_Key );
	}
}
