/*
 * Shows one bonus by setting the same frame index on two UV frame animations, an icon and a
 * caption. Enum values are those frame indices, and the gaps start new groups: HandGunMaster is
 * frame 16 and EnemyKilled is frame 32.
 */
using UnityEngine;

// BCR_TPS_UIBonusIcon

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIBonusIcon")]
public class BCR_TPS_UIBonusIcon : MonoBehaviour
{
	// 列挙

	public enum BonusType
	{
		/// <summary>
		/// None passes -1 straight to SetFrame.
		/// </summary>
		None = -1,
		HeadShot = 0,
		Explosion,
		LongShot,
		Dive,
		Fireman,
		Headcase,
		FallOff,
		GrenadeKill,
		BreakShot,
		Stealth,
		Bomb,
		DangerOverhead,

		HandGunMaster = 16,
		AssaultRifleMaster,
		MachineGunMaster,
		SubMachineGunMaster,
		SniperRifleMaster,
		ShotGunMaster,
		RocketLauncherMaster,
		GrenadeMaster,

		NoDamageClear,
		SkullFullComplete,

		DemolitionMan,
		Terminator,
		ComboMaster,
		Assassin,

		EnemyKilled = 32,
		DoubleKill,
		TripleKill,
		MultiKill,
		GoldSkull,
		SilverSkull,
		Reward,
		Reward_R,
		Reward_sp,
		Demolition,
	};

	// メンバ

	public OBMEREX_UVFrameAnimation m_icon;
	public OBMEREX_UVFrameAnimation m_caption;

	// 関数

	// セットボーナスタイプ
	public void SetBonusType( BonusType a_bonusType )
	{
		m_icon.SetFrame( (int)a_bonusType );
		m_caption.SetFrame( (int)a_bonusType );
	}
}
