//============================================================
//
//  TPS 報酬データ
//
//============================================================
public class BCR_TPS_Reward
{
    // 報酬種類
    public enum OBJ_CATEGORY
    {
        CARD     = 0, // 子犬カード
        ITEM     = 1, // アイテム
        CASH     = 2, // 現金
        WEAPON_DESIGN    = 3, // デザインカード
        GACHA_POINT      = 4, // ガチャポイント
        MB_BONUSBOX      = 5, // MBルーレット箱
        NEWCARD    = 6, // 新カード
        GACHA_TICKET = 7, // 課金ガチャチケット
        WEAPON      = 8, // 武器
        GOLD = 9, //ゴールド
    };

	//============================================================
	//  メンバ変数
	//============================================================
    public int reward_id;           // 報酬配列のインデックス
    public int category;            // カテゴリ
    public int id;                  // 報酬ID
    public int count;               // 報酬個数
    public int score;               // スコア
    public int rare;                // レア度
}
