/*
 * Serializable player profile covering progress and currencies, login counters, stamina and
 * raid-point recovery, capacity limits, medal counts, and account and slot-play data. Most numeric
 * fields default to 0, the upper_limit_* fields default to fixed caps, and several string dates
 * have DateTime counterparts.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData
{
    #region JsonField

    #region ML
    public string name;
    public int rank = 0;
    public int stamina = 0;
    public int exp = 0;
    public int sp_medal = 0;
    public int medal = 0;
    public string login_date;
    public int total_login = 0;
    public int serial_login = 0;
    public int team_cost = 0;
    public int friend_max = 0;
    public int monster_box_max = 0;
    public int active_team_id = 0;
    public string update_date;
    public int now_stamina = 0;
    public int stamina_charge_sec = 0;
    public int stamina_rest_time = 0;
    public int gacha_point = 0;
    public int friend_expand = 0;
    public int daily_login = 0;
    public int bring_cnt = 0;
    public int bring_total = 0;
    public int tutorial = 0;
    public int age_verification = 0;
    public int lamp = 0;
    public string date_created;
    public int game_total = 0;
    public int monster_get_total = 0;
    public int accumu_rank1 = 0;
    public int accumu_rank2 = 0;
    public int bonus_big = 0;
    public int bonus_reg = 0;
    public int player_attr = 0;
    public int quest_id = 0;
    public int area_id = 0;
    public int toll_point = 0;
    public int service_point = 0;
    public string game_transaction_id;
    public int ma_purchased = 0;
    public int ma_purchased_mix = 0;
    public int team_cost_expand = 0;				//拡張分のコスト

    /// <summary>
    /// The caps default to 999999999 for gold and sp medals and 500 for the monster box. 999999999
    /// is below int.MaxValue (2147483647), so the value fits in an int.
    /// </summary>
    public int upper_limit_of_gold = 999999999;       // ゴールド上限
    public int upper_limit_of_sp_medal = 999999999;   // メダルメダル
    public int upper_limit_of_monster_box = 500;      // モンスター預かり所上限
    public int raid_point = 0;                      // レイド討伐ポイント
    public int raid_point_max = 0;                  // レイド討伐ポイント最大値
    public int raid_point_rest_sec = 0;             // レイド討伐ポイント、次回回復
    public int raid_point_charge_sec = 0;           // レイド討伐ポイント、回復時間（秒）
    /// <summary>
    /// This string date has a DateTime counterpart below, as login_date has dt_login_date and
    /// date_created has dt_date_created. No conversion between them happens in this class.
    /// </summary>
    public string raid_point_base_date;             // レイド討伐ポイント、算出基準日時
    public DateTime raid_point_standard_date; // ↑上記の変換 
    public int next_exp = 0;		                  //次のランクへの必要経験値
    public DateTime stamina_standard_date;
    public DateTime dt_date_created;
    public DateTime dt_login_date;
    public int total_days = 0;		                //ログイン日数
    //進化メダル
    public int evo_medal1 = 0;		                //進化メダルの数（アイテムタイプ:1010）
    public int evo_medal2 = 0;		                //進化メダルの数（アイテムタイプ:1011）
    public int evo_medal3 = 0;		                //進化メダルの数（アイテムタイプ:1012）
    public int evo_medal4 = 0;		                //進化メダルの数（アイテムタイプ:1013）
    public int evo_medal5 = 0;                      //進化メダルの数（アイテムタイプ:1014）
    #endregion
    #region DM
    /// <summary>
    /// Account ids, passwords and the slot play and system data are all kept as plain strings.
    /// </summary>
    public string userid;						// ユーザーid     
    public string uipw;						// 端末パスワード
    public string dmpw;						// DMPW
    public string slotPlayData;               // スロット遊技データ
    public string slotSystemData;
    #endregion

    #endregion
}
