using System;

/// <summary>
/// TPSの敵パラメータ. ミッションの敵マスタ（MissionEnemyMaster）で上書きされる.
/// </summary>
[Serializable]
public class BCR_List_TPS_Enemy
{
	public int enemyId;					//!< 敵ID
	public string unitName;				//!< 名前
	public string modelId;				//!< モデルID（アセット名 BD_ENEMY_modelId）
	public string AI;					//!< AI名
	public int mainWeaponId;			//!< メイン武器
	public int subWeaponId;				//!< サブ武器（0なら無し）
	public int life;					//!< 体力
	public int initCrimeCoefficient;	//!< 犯罪係数の初期値
	public int maxCrimeCoefficient;		//!< 犯罪係数の上限
	public int minCrimeCoefficient;		//!< 犯罪係数の下限
	public int character;				//!< 性格
	public int attack;					//!< 攻撃
	public int defense;					//!< 防御
	public int sprit;					//!< 精神力
	public int hit;						//!< 命中
	public int dodge;					//!< 回避
	public int decomposerFlag;			//!< デコンポーザー対象（1:対象）
	public int negotiation;				//!< 説得の上限
}
