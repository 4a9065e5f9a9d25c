/// <summary>
/// Psychopass共通のユーティリティ
/// </summary>
public class PSY_CommonUtility 
{
	#region public メソッド
	/// <summary>
	/// キャラクター採番の文字列データ構造体
	/// </summary>
	public struct CharacterStringData
	{
		public string m_NameRoma;
		public string m_NameKanji;
		public string m_NameKatakana;
		public string m_FaceSpriteSS;
		public string m_FaceSpriteS;
		public string m_FaceSpriteM;
		public string m_FaceSpriteL;
		public string m_FaceSpriteLL;
		public string m_NameSprite;

		public CharacterStringData(string i_NameRoma, string i_NameKanji, string i_NameKatakana, string i_FaceSpriteSS, string i_FaceSpriteS, string i_FaceSpriteM, string i_FaceSpriteL, string i_FaceSpriteLL, string i_NameSprite)
		{
			m_NameRoma = i_NameRoma;
			m_NameKanji = i_NameKanji;
			m_NameKatakana = i_NameKatakana;
			m_FaceSpriteSS = i_FaceSpriteSS;
			m_FaceSpriteS = i_FaceSpriteS;
			m_FaceSpriteM = i_FaceSpriteM;
			m_FaceSpriteL = i_FaceSpriteL;
			m_FaceSpriteLL = i_FaceSpriteLL;
			m_NameSprite = i_NameSprite;
		}
	};

	/// <summary>
	/// キャラクター採番の文字列データ
	/// </summary>
	public static readonly CharacterStringData[] CharacterStringDataList =
	{
		new CharacterStringData("AKANE TSUNEMORI", "常守 朱", "ツネモリ アカネ", "TSUNEMORI", "TSUNEMORI", "TSUNEMORI", "TSUNEMORI", "TSUNEMORI", "Tsunemori"),
		new CharacterStringData("NOBUCHIKA GINOZA", "宜野座 伸元", "ギノザ ノブチカ", "GINOZA", "GINOZA", "GINOZA", "GINOZA", "GINOZA", "Ginoza"),
		new CharacterStringData("TOMOMI MASAOKA", "征陸 智己", "マサオカ トモミ", "MASAOKA", "MASAOKA", "MASAOKA", "MASAOKA", "MASAOKA", "Masaoka"),
		new CharacterStringData("SHUSEI KAGARI", "縢 秀星", "カガリ シュウセイ", "KAGARI", "KAGARI", "KAGARI", "KAGARI", "KAGARI", "Kagari"),
		new CharacterStringData("YAYOI KUNIZUKA", "六合塚 弥生", "クニヅカ ヤヨイ", "KUNIZUKA", "KUNIZUKA", "KUNIZUKA", "KUNIZUKA", "KUNIZUKA", "Kunizuka"),
		new CharacterStringData("SHINYA KOGAMI", "狡噛 慎也", "コウガミ シンヤ", "KOGAMI", "KOGAMI", "KOGAMI", "KOGAMI", "KOGAMI", "Kogami"),
	};

	/// <summary>
	/// キャラクター採番からテーブルのIndexへ変換
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static int CharacterIdToIndex(int i_Id)
	{
		// The returned index selects a row of CharacterStringDataList, so these cases must stay in
		// the table's row order: 1001 maps to row 0 and 2004 to row 5.
		switch(i_Id)
		{
		case 1001:
            return 0;
        case 1002:
            return 1;
        case 2001:
            return 2;
        case 2002:
            return 3;
        case 2003:
            return 4;
        case 2004:
            return 5;
        default:
            // Any other ID, including 0 or negative values, yields -1. The getters below treat -1
            // as "unknown" and SafeCharacterIdToIndex replaces it.
            return -1;
		}
	}

	/// <summary>
	/// キャラクター採番からテーブルのIndexへ変換
	/// 不正なIDの場合は先頭のIndexに安全に変換
	/// </summary>
	/// <returns>The character identifier to index.</returns>
	/// <param name="id">Identifier.</param>
	public static int SafeCharacterIdToIndex(int id)
	{
		int index = PSY_CommonUtility.CharacterIdToIndex(id);
		if (index < 0) 
		{
			// An unknown ID falls back to row 0. For example, 3001 gives -1 from
			// CharacterIdToIndex and becomes 0 here, so it reads the first table entry.
			index = 0;
		}
		return index;
	}

	/// <summary>
	/// キャラクター名（ローマ字）を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterNameRoma(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		// Rejects both the -1 from an unknown ID and any switch result past the table end; in
		// either case the caller gets an empty string rather than an exception.
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		return CharacterStringDataList[index].m_NameRoma;
	}

	/// <summary>
	/// キャラクター名（漢字）を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterNameKanji(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		return CharacterStringDataList[index].m_NameKanji;
	}

	/// <summary>
	/// キャラクター名（カタカナ）を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterNameKatakana(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		return CharacterStringDataList[index].m_NameKatakana;
	}

	/// <summary>
	/// キャラクターの顔画像スプライト名(SS)を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterFaceSpriteNameSS(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		// The name is built from a prefix, the table field and a size suffix. For example, ID 1002
		// gives row 1 and "CharacterFace_GINOZA_SS".
		string faceSpriteName = "CharacterFace_" + CharacterStringDataList[index].m_FaceSpriteSS + "_SS";
		// 特殊アイテム時はファイル名を変更する
		if (Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI){
			// GlobalDataManager is read on every call, so the suffix follows the current
			// extraType. Only the SS and S variants add "_EX"; M, L and LL never do.
			faceSpriteName += "_EX";			// 特殊アイテム情報
		}
		return faceSpriteName;
	}

	/// <summary>
	/// キャラクターの顔画像スプライト名(S)を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterFaceSpriteNameS(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		string faceSpriteName = "CharacterFace_" + CharacterStringDataList[index].m_FaceSpriteS + "_S";
		// 特殊アイテム時はファイル名を変更する
		if (Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI){
			faceSpriteName += "_EX";			// 特殊アイテム情報
		}
		return faceSpriteName;
	}

	/// <summary>
	/// キャラクターの顔画像スプライト名(M)を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterFaceSpriteNameM(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		// Unlike SS and S, this size has no "_EX" variant and ignores extraType.
		return "CharacterFace_" + CharacterStringDataList[index].m_FaceSpriteM + "_M";
	}

	/// <summary>
	/// キャラクターの顔画像スプライト名(L)を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterFaceSpriteNameL(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		return "CharacterFace_" + CharacterStringDataList[index].m_FaceSpriteL + "_L";
	}

	/// <summary>
	/// キャラクターの顔画像スプライト名(LL)を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterFaceSpriteNameLL(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		return "CharacterFace_" + CharacterStringDataList[index].m_FaceSpriteLL + "_LL";
	}

	/// <summary>
	/// キャラクターの名前画像スプライト名を取得
	/// </summary>
	/// <param name="i_Id"></param>
	/// <returns></returns>
	public static string GetCharacterNameSpriteName(int i_Id)
	{
		int index = CharacterIdToIndex(i_Id);
		if (index < 0 || index >= CharacterStringDataList.Length)
		{
			return string.Empty;
		}
		// Uses the mixed-case field with a fixed suffix. For example, ID 2004 gives row 5 and
		// "KogamiName@sprite".
		return CharacterStringDataList[index].m_NameSprite + "Name@sprite";
	}

	/// <summary>
	/// サポートキャラの画像情報を取得.
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="spriteName">スプライト名</param>
	/// <param name="charaName">キャラ名</param>
	/// <returns>true:正<br />false:範囲外なので、0番目の情報が設定された</returns>
	/// <remarks>
	///  範囲外の場合は、falseで0番目のデフォルト情報が返る
	/// </remarks>
	public static bool GetSupportCharacterSpriteName(int index, ref string spriteName, ref string charaName)
	{
		// The argument is a row index into CharacterStringDataList, not a character ID such as
		// 1001.
		bool result = true;
		// For example, index 7 is past the six rows, so the method falls back to row 0 and returns
		// false.
		if (index < 0 || index >= CharacterStringDataList.Length) {
			result = false;
			index  = 0;
		}
		// Both outputs are always assigned, even on fallback. For index 7 they are
		// "SupportmenberFace_Tsunemori" and "AKANE TSUNEMORI".
		spriteName = "SupportmenberFace_" + CharacterStringDataList[index].m_NameSprite;
		charaName = CharacterStringDataList[index].m_NameRoma;
		return result;
	}
	#endregion
}
