/*
 * Battle sound names grouped by kind: each static class holds a read-only list of file names, and
 * a sibling enum gives each name's position, read as an int index. Type.Name follows
 * WWICE_BATTLE_SOUND, Bgm.eType follows Bgm.fileName, Id.Se follows Se.fileName, and SeIndex
 * reuses the three enemy-death entries of Id.Se. Lists and enums are tied only by order, so a new
 * name needs its enum member at the same position.
 */
using System.Collections.ObjectModel;

/// <summary>
/// バトルのサウンド定義(オーディオID). ID は BCR_List_PSY_Sound.audio_id と同じもの.
/// </summary>
namespace BattleSoundDefine
{
	/// <summary>
	/// サウンドの種類(Type.Name の番号).
	/// </summary>
	public enum WWICE_BATTLE_SOUND
	{
		BGM,
		SE,
		VOICE,
	}

	/// <summary>
	/// サウンドの種類ごとのカテゴリ名.
	/// </summary>
	public static class Type
	{
		public static readonly ReadOnlyCollection<string>
		Name = new ReadOnlyCollection<string>(new[]
		{
			"BGM",
			"SE",
			"VOICE",
		} );
	}

	public static class Bgm
	{
		public static readonly ReadOnlyCollection<string>
		fileName = new ReadOnlyCollection<string>(new[]
		{
			"bgm_battle_001",
			"bgm_battle_002",
			"bgm_battle_003",
			"bgm_battle_boss",
			"bgm_battle_lose",
			"bgm_battle_win",
		} );

		public enum eType
		{
			BATTLE_1,
			BATTLE_2,
			BATTLE_3,
			BOSS,
			LOSE,
			WIN,
		}

		public const string	BGM_LOOP	= "LoopSubItem";	// BCR_List_PSY_Sound.loop
		public const int	BGM_VOLUME	= 100;				// BCR_List_PSY_Sound.volume(%)
	}

	public static class Se
	{
		public static readonly ReadOnlyCollection<string>
		fileName = new ReadOnlyCollection<string>(new[]
		{
			"se_battle_damage_paralyzer_little",
			"se_battle_damage_eliminator",
			"se_battle_damage_decomposer",
			"se_battle_get_hit_knuckle",
			"se_battle_get_hit_knife",
			"se_battle_melee_success",
			"se_battle_melee_success_critical",
			"se_battle_dead_enforcer",
			"se_battle_dead_svmanager",
			"se_battle_dead_decomposer",
			"se_battle_full_battery",
			"se_battle_avoid",
		} );
	}

	/// <summary>
	/// Se.fileName の番号.
	/// </summary>
	public static class Id
	{
		public enum Se
		{
			SE_DAMAGE_PARALIZER_LITTLE,
			SE_DAMAGE_ELIMINATOR,
			SE_DAMAGE_DECOMPOSER,
			SE_GET_HIT_BY_KNUCKLE,
			SE_GET_HIT_BY_KNIFE,
			SE_MELEE_SUCCESS,
			SE_MELEE_SUCCESS_CRITICAL,
			SE_DEAD_ENFORCER,
			SE_DEAD_SVMANAGER,
			SE_DEAD_DECOMPOSER,
			SE_FULL_BATTERY,
			SE_AVOID,
		}
	}

	/// <summary>
	/// Se.fileName の番号(敵の死亡).
	/// </summary>
	public enum SeIndex
	{
		/// <summary>
		/// These take Id.Se's values, 7, 8 and 9, and follow any reordering of that enum.
		/// </summary>
		dead_enforcer	= (int)Id.Se.SE_DEAD_ENFORCER,
		dead_svmanager	= (int)Id.Se.SE_DEAD_SVMANAGER,
		dead_decomposer	= (int)Id.Se.SE_DEAD_DECOMPOSER,
	}

	public static class Voice
	{
		/// <summary>
		/// SoundDominator reads this list by fixed positions: 0 for start-up and 1 to 3 for the
		/// three modes.
		/// </summary>
		public static readonly ReadOnlyCollection<string>
		fileName = new ReadOnlyCollection<string>(new[]
		{
			"vo_battle_dominator_001",		// 起動
			"vo_battle_dominator_002",		// パラライザー
			"vo_battle_dominator_003",		// エリミネーター
			"vo_battle_dominator_004",		// デコンポーザー
		} );
	}
}
