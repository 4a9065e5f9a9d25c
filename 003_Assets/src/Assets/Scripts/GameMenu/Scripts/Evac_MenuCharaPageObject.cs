/// <summary>
/// キャラクターページの共通処理：キャラクターマスターのパラメータ取得とスプライト名の生成.
/// </summary>
public static class Evac_MenuCharaPageObject
{
	/// <summary>
	/// 支援キャラクターのパラメータ（キャラクターマスターの項目）
	/// </summary>
	public enum SUPPORTCHAR_DATA
	{
		/// <summary>
		/// Member order is not used for lookups; GetParam maps each member to its master field by
		/// name.
		/// </summary>
		crime_coef_upper_limit,		// 犯罪係数上限
		crime_coef_lower_limit,		// 犯罪係数下限
		body_coef_corr,				// 肉体係数補正
		body_coef_def,				// 肉体係数初期値
		intelli_coef_corr,			// 知力係数補正
		intelli_coef_def,			// 知力係数初期値
		mental_coef_corr,			// 精神係数補正
		mental_coef_def,			// 精神係数初期値
	}

	/// <summary>
	/// プレイヤーの顔画像スプライト名（性別 1:男性 2:女性）
	/// </summary>
	private static readonly string[] PLAYER_PHOT_SPRITE_NAME =
	{
		string.Empty,
		"CharacterFace_KOMISSATARO_M",
		"CharacterFace_KOMISSAHANAKO_M",
	};

	/// <summary>
	/// キャラクターマスターからパラメータを取得（マスターがなければ0）
	/// </summary>
	public static int GetParam( SUPPORTCHAR_DATA type, int characterId )
	{
		// Every type returns 0 when the character has no master entry, so a missing character
		// looks the same as a real zero value.
		CharacterMaster master = Singleton<MasterDataManager>.Instance.GetCharacterMaster( characterId );
		if ( master == null ) {
			return 0;
		}
		switch ( type ) {
		case SUPPORTCHAR_DATA.crime_coef_upper_limit:	return master.crime_coef_upper_limit;
		case SUPPORTCHAR_DATA.crime_coef_lower_limit:	return master.crime_coef_lower_limit;
		case SUPPORTCHAR_DATA.body_coef_corr:			return master.body_coef_corr;
		case SUPPORTCHAR_DATA.body_coef_def:			return master.body_coef_def;
		case SUPPORTCHAR_DATA.intelli_coef_corr:		return master.intelli_coef_corr;
		case SUPPORTCHAR_DATA.intelli_coef_def:			return master.intelli_coef_def;
		case SUPPORTCHAR_DATA.mental_coef_corr:			return master.mental_coef_corr;
		case SUPPORTCHAR_DATA.mental_coef_def:			return master.mental_coef_def;
		}
		// Reached only for a value outside the named members, such as a cast int.
		return 0;
	}

	/// <summary>
	/// ネームプレートのスプライト名
	/// </summary>
	public static string MakeNameSprite( int characterId )
	{
		// Delegates straight to PSY_CommonUtility; no validation happens here.
		return PSY_CommonUtility.GetCharacterNameSpriteName( characterId );
	}

	/// <summary>
	/// 支援キャラクターの顔画像スプライト名
	/// </summary>
	public static string MakeCharPhotSprite( int characterId )
	{
		return PSY_CommonUtility.GetCharacterFaceSpriteNameM( characterId );
	}

	/// <summary>
	/// プレイヤーの顔画像スプライト名
	/// </summary>
	public static string MakePlayerPhotSprite( int gender )
	{
		// Index 0 holds an empty name, so gender 0 and any value outside 0..2 both give an empty
		// string.
		if ( gender < 0 || gender >= PLAYER_PHOT_SPRITE_NAME.Length ) {
			return string.Empty;
		}
		return PLAYER_PHOT_SPRITE_NAME[gender];
	}
}
