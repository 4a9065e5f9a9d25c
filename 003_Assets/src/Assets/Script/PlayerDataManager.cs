//======================================
// セーブ、ロード管理クラス.
// Singletonを継承しているため
// 以下のようにクラス外部から呼び出す事ができ、唯一のインスタンスを操作。
// PlayerDataManager.func_name( ... )のように呼び出す。
// プレヤーのデータはすべてここに記録。?
//======================================
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System;

using System.Reflection;
using System.Security;
using System.Text;
using LitJson;

using UnityEngine;
using System.IO;

/// <summary>
/// Holds the player state that server JSON responses fill in, and stores single save columns as
/// separate encrypted files under the persistentDataPath "s" folder.
/// AccessSaveDataFromSaveDataColumn links each SAVEDATACOLUMN to a field of the in-memory SaveData
/// and to a logical file name. A field that still holds its sentinel ("init", 0, or -1 for the
/// retry status) is read from disk on the next DataLoad; any other field is answered from memory.
/// DataSave loads the column first, writes only a changed value through SaveDataManager to an "sz_"
/// file, and loading falls back to older "s_" files. SaveDataManagerInit, run from Start, must set
/// the sentinels before any load, and a coroutine loads the player-rank table used by the rank and
/// experience lookups.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
	//======================================
	// 列挙型定義.
	//======================================
	// データロードのタイプ.
	private enum GETTYPE
	{
		NONE = 0,
		INT32,
		INT64,
		STRING,
		SINGLE,
		DOUBLE,
		ALL
	}


	//======================================
	// デバッグ用フリー文字列データ.
	//======================================
	// セキュアストリング(レジストリ).
	public static string SAVEDATAFILE_KEY = "SAVEDATAFILE_KEY_PLACEHOLDER";
	// ファイルセーブ構成用文字列.
	private string temp_filename = string.Empty;

	// セーブするプレイヤーのデータ.
	PlayerData[] playerdatalist;

	//======================================
	//  メンバ変数.
	//======================================
	private bool isNeedUpdate = true;
	/// <summary>
	/// Profile filled by PlayerDataManagerUpdate, partly refreshed by ModifyUserBase,
	/// ModifyVerification, UpdatePurchaseData and UpdatePortalPoint, and exposed through the Player
	/// property.
	/// </summary>
	private PlayerBase player = new PlayerBase();
	/// <summary>
	/// In-memory cache of the save columns. Its sentinel values, set in SaveDataManagerInit, are
	/// how loads tell an unread column from a loaded one, so a new column needs both a sentinel
	/// there and a case in AccessSaveDataFromSaveDataColumn.
	/// </summary>
	private SaveData savedata = new SaveData();
	/// <summary>
	/// Hand-off slot for AccessSaveDataFromSaveDataColumn(member, true): callers put the value to
	/// store here first, and the save paths reset it to SAVE_OR_LOAD.NONE afterwards. That enum's
	/// type name matches no case in the conversion switch, so a later call with setflg true then
	/// stores nothing.
	/// </summary>
	private object temp_for_save;

	private ReceiveBonusData[] daily_bonus_datalist;
	private ReceiveBonusData[] weekly_bonus_datalist;
	private ReceiveBonusData[] monthly_bonus_datalist;
	/// <summary>
	/// Replaced or cleared by LoginBonusDataManagerUpdate; null until the first usable response,
	/// and null again after a response whose first element is "null".
	/// </summary>
	private LoginBonusData loginbonusdatalist;

	/// <summary>
	/// Filled by NewsDataManagerUpdate; it can hold null slots after an element whose text is "0".
	/// </summary>
	private NewsoData[] newsdatalist;

	private HomeBannerData[] homebannerdatalist;

	/// <summary>
	/// Account and password check results, parsed from the raw JSON text by the Set...CheckResult
	/// methods and returned unchanged by the getters; all are 0 until the first response.
	/// </summary>
	private int account_check_acount_ok;
	private int account_check_dmpw_ok;
	private int account_check_acount_ngtype;
	private int account_check_dmpw_ngtype;


	private int nickname_check_ok;
	private int nickname_check_ngtype;

	/// <summary>
	/// Parsed from the JSON text by SetInviteUserIdCheckResultType; its starting 0 equals
	/// INVITE_USERID_CHECK_TYPE.OK.
	/// </summary>
	private int invite_userid_check_type;

	public enum INVITE_USERID_CHECK_TYPE
	{
		OK = 0,		// OK
		USER_NOT_EXISTS,	// 存在しない
		FORMAT_NG	// フォーマット異常
	};

	private enum NICKNAME_CHECK_JUDGE
	{
		NG = 0,
		OK = 1
	};

	private enum NICKNAME_CHECK_NGTYPE
	{
		NOT_ERR = 0,
		LENGTH_OVER_ERR = 1,
		NG_CHARACTER_SYMBOL_ERR = 2,
		NG_WORD_ERR = 3,
		ALREADY_EXIST_ERR = 4
	};

	private int sellgold;

	private int account_create_check_acount_ok;
	private int account_create_check_dmpw_ok;

	// ユーザプレイヤーランク.
	// Jsonにより更新されるマスタデータ
	private PlayerRankData[] playerRankDataTable_;
	/// <summary>
	/// Row count of playerRankDataTable_, which the rank lookups use as their clamping bound; it is
	/// 0 until PlayerRankDataUpdate parses the table.
	/// </summary>
	private int playerRankDataTableNum_;
	/// <summary>
	/// Reset to false when a rank update starts and set true only at the end of a complete parse.
	/// </summary>
	private bool playerRankDataDataLoaded_;
	/// <summary>
	/// Highest rankID seen in the table, which can differ from the row count;
	/// GetPlayerRankExpNowFromExp uses it as its loop bound.
	/// </summary>
	private int playerRankMax;
	private int themeId;

	// Managerに強依存した手書き実装を排除する際に置いておく
	public PlayerDataManager ()
	{
	}

	public enum SAVE_OR_LOAD
	{
		NONE = 0,
		SAVE,
		LOAD,
		ALL
	};

	// DictionaryにenumをキーにしてDic登録が不可なため
	// ここで手動的に処理を行う
	public class SaveDataMember
	{
		/// <summary>
		/// data is the column's current cached value, systemType the runtime type of its SaveData
		/// field, and fileNmae the logical name that GetSaveDataFilePath turns into a path.
		/// SERIALIZED_SAVE_DATA sets only fileNmae, and a column with no case leaves all three
		/// null.
		/// </summary>
		public object data;
		public System.Type systemType;
		public string fileNmae;

		public SaveDataMember ()
		{
		}
	}

	public PlayerBase Player { get { return this.player; } }

	// インスタンスの初期化
	private void Start ()
	{
		// Resets the cache to its sentinels and makes sure the save folder exists; DataLoad and
		// DataSave rely on both.
		this.SaveDataManagerInit ();
	}

	// パスを取得する.
	// ファイル名をBlowFishで暗号化
	public static String GetSaveDataFilePath (string fileName, bool zipSave = false)
	{
		// Builds persistentDataPath + "/s/" + prefix + the BlowFish ECB encryption of the logical
		// name + ".obj". The flag only picks the prefix: false gives "s_" (single-value files
		// written by SaveToBinaryFile) and true gives "sz_" (files written through
		// SaveDataManager). The name "userid" therefore maps to two different paths, and changing
		// a logical name or the key puts every existing file out of reach.
		string filename;
		string str0 = string.Empty;

		str0 = UnityEngine.Application.persistentDataPath + "/s/";

		// s_は未暗号時、 sz_は暗号時.
		if (zipSave == false) {
			filename = "s_";
		} else {
			filename = "sz_";
		}

		string str1 = ".obj";
		// The cipher key comes from SAVEDATAFILE_KEY through GlobalDataManager.Angle; every read
		// and write helper below repeats this derivation, so all of them must agree.
		string key = GlobalDataManager.Angle (false, SAVEDATAFILE_KEY);
		BlowFishCS.BlowFish enc = new BlowFishCS.BlowFish (key);

		string filename_enc = enc.Encrypt_ECB (fileName);

		filename = str0 + filename + filename_enc + str1;

		return filename;
	}

	// ２文字ずつ抜き取り
	// 16進数にして変換
	// unicodeに変換
	// ->文字列を抽出
	public static String ToUnicodeExpression (string str)
	{
		byte[] chs = System.Text.Encoding.Unicode.GetBytes (str);
		StringBuilder stringBuilder = new StringBuilder ();
		for (int i = 0; i < chs.Length; i += 2) {
			stringBuilder.Append ("\\u");
			stringBuilder.Append (string.Format ("{0:X2}{1:X2}", chs [i + 1], chs [i]));
		}
		return stringBuilder.ToString();
	}

	// ２文字ずつ抜き取り
	// 16進数にして変換
	// unicodeに変換
	// ->文字列を抽出
	public static string ReverseToUniCode (string str)
	{
		IList list = new ArrayList ();
		System.Text.RegularExpressions.Regex re 
			=new System.Text.RegularExpressions.Regex(@"(\\u){1}[0-9a-fA-F]{4}");
		for (System.Text.RegularExpressions.Match var = re.Match(str);
		     var.Success;
		     var = var.NextMatch()) {
			list.Add (var.Groups [0].Value.Replace ("\\u", string.Empty));
		}
		
		StringBuilder strBuilder = new StringBuilder();
		foreach (string cn in list) {
			char[] cc = cn.ToCharArray();
			int hTmp = Convert.ToByte(cc[0].ToString(), 16) * 16
				+ Convert.ToByte(cc[1].ToString(), 16);
			int lTmp = Convert.ToByte(cc[2].ToString(), 16) * 16
				+ Convert.ToByte(cc[3].ToString(), 16);
			strBuilder.Append(
				Encoding.Unicode.GetString(
				new byte[] { (byte) lTmp, (byte) hTmp }));
			
		}
		return strBuilder.ToString ();
	}

	// プレイヤーデータにアクセスすると、
	// 上書きを行うのでプレイヤーデータを直接書き換えるのは禁止（書きかけ）.

	public void SetPlayerAttrOnPlayerDataManager (int val)
	{
		// These setters write element 0 of playerdatalist; when no list is assigned they throw
		// NullReferenceException, while the getters below return defaults in that case.
		this.playerdatalist[ 0 ].player_attr = val;
	}

	public void SetNameOnPlayerDataManager (string val)
	{
		this.playerdatalist[ 0 ].name = val;
	}

	public void SetGoldPlayerDataManager (int val)
	{
		this.playerdatalist[ 0 ].medal = val;
	}

	public void PlayerDataManagerUpdate (JSONObject json)
	{
		// Full profile refresh. Each field is read by turning the JSON node into text and parsing
		// it, so a value that does not parse throws midway and leaves the fields before it already
		// overwritten.
		if (!GlobalDataManager.Instance.JsonDataCheck (json)) {
			return;
		}

		// UserId 確定だとおもいますが・・。
		this.player.UserId = int.Parse (this.GetUserId ());
		this.player.Name = json.GetField ( "name" ) .ToString ();	// initialが無いんですけれども。
		this.player.Type = 1;
		this.player.CrimeCoef = int.Parse ( json.GetField ( "crime_coef" ) .ToString () );
		this.player.BodyCoef = int.Parse ( json.GetField ( "body_coef" ) .ToString () );
		this.player.IntelliCoef = int.Parse ( json.GetField ( "intelli_coef" ) .ToString () );
		this.player.MentalCoef = int.Parse ( json.GetField ( "mental_coef" ) .ToString () );
		this.player.LastSupportChara = int.Parse ( json.GetField ( "last_support_chara_id" ) .ToString () );
		this.player.NextStressCare = DateTime.Parse ( json.GetField ( "date_next_stress_care" ) .ToString () );
		this.player.RestNextStressCareSec = int.Parse ( json.GetField ( "rest_stress_care_sec" ) .ToString () );
		// The server's 1 means true; any other number gives false.
		this.player.IsViewInfo = int.Parse ( json.GetField ( "view_info" ) .ToString () ) == 1 ? true : false;
		this.player.AgeVerification = int.Parse ( json.GetField ( "age_verification" ) .ToString () );
		this.player.MissionId = int.Parse (json.GetField ( "mission_id" ) .ToString () );
		this.player.Purchased = int.Parse (json.GetField ( "ma_purchased" ) .ToString () );
		this.player.PurchasedMax = int.Parse (json.GetField ( "ma_purchased_max" ) .ToString () );
		this.player.Gender = int.Parse (json.GetField ( "gender" ) .ToString () );
		this.player.ExStressCareNum = int.Parse (json.GetField ( "ex_stress_care" ) .ToString () );

		// 最後のメンタルケアタイプを保存
		this.player.StressCareType = int.Parse( json.GetField ( "last_stress_care_index" ) .ToString () );

		// プレイヤーを入力.
		this.player.IsPlayer = true;
		// Runs after the coefficients are assigned, the same order that ModifyUserBase and
		// ExecPlayerStressCare keep.
		this.player.SetOverFlag ();

		// 基本的な部分を登録.
		this.player.BaseRealTimeSinceStartUp = Time.realtimeSinceStartup;			// 起動程からの経過時間.
		this.player.BaseStressCareTime = DateTime.UtcNow;					// メンタルケア判定した時間.

		// ローカルで正のメンタルケアローカルタイプを設定
		this.player.StressCareLocalType = this.player.StressCareType;
	}

	// 更新Json.
	public void ModifyUserBase (JSONObject json)
	{
		// Partial refresh of the four coefficients and the extra stress-care count only; the other
		// profile fields keep their values. The null check lets this run when no GameMenuManager
		// instance exists, and the main page is redrawn only when one does.
		if (!GlobalDataManager.Instance.JsonDataCheck (json)) {
			return;
		}

		this.player.CrimeCoef = int.Parse( json.GetField( "crime_coef" ).ToString() );
		this.player.BodyCoef = int.Parse( json.GetField( "body_coef" ).ToString() );
		this.player.IntelliCoef = int.Parse( json.GetField( "intelli_coef" ).ToString() );
		this.player.MentalCoef = int.Parse( json.GetField( "mental_coef" ).ToString() );
		this.player.ExStressCareNum =  int.Parse( json.GetField( "ex_stress_care" ).ToString() ) ;
		this.player.SetOverFlag ();

		if( GameMenuManager.Instance != null ) {
			GameMenuManager.Instance.RefreshPrimaryPage( MENUPRIMARYPAGE.MAIN );
		}
	}

	// 年齢確認Json
	public void ModifyVerification ( JSONObject json ) {
		// Same parse-or-throw pattern as the full refresh, limited to the age verification value
		// and the purchase cap.
		if (!GlobalDataManager.Instance.JsonDataCheck (json)) {
			return;
		}
		this.player.AgeVerification = int.Parse( json.GetField( "age_verification" ).ToString() );
		this.player.PurchasedMax = int.Parse( json.GetField( "ma_purchase_max" ).ToString() );
	}

	// 購入金額情報Json
	public void UpdatePurchaseData ( JSONObject json ) {
		if (!GlobalDataManager.Instance.JsonDataCheck (json)) {
			return;
		}
		this.player.Purchased = int.Parse( json.GetField( "ma_purchased" ).ToString() );
	}
	
	// プレイヤーのデータをダウンロード出来ていない場合は、nullを返却
	public PlayerData GetPlayerData()
	{
		// playerdatalist stays null until it is assigned, so callers must handle a null result;
		// the two getters below return 0 in the same case.
		if( this.playerdatalist == null ) {
			return null;
		}

		return playerdatalist [0];
	}

	// プレイヤー所持モンスターMAX数を返却
	public int GetPlayerDataMonsterBoxMaxNum()
	{
		if( this.playerdatalist == null){
			return 0;
		}
		return playerdatalist[ 0 ].monster_box_max;
	}
	
	// プレイヤー所持SPメダルを返却
	public int GetPlayerDataSPMedalNum()
	{
		if( this.playerdatalist == null){
			return 0;
		}
		return playerdatalist[ 0 ].sp_medal;
	}


	// メンタルケア実行
	public void ExecAllCharacterStressCare()
	{
		// ---------- プレイヤーデータ ----------
		this.ExecPlayerStressCare();

		// ---------- 所持キャラクターデータ ----------
		CharacterDataManager.Instance.ExecStressCare();
	}

	// プレイヤーメンタルケア実行
	public void ExecPlayerStressCare()
	{
		// データベースのマスターを取得.
		CharacterMaster stress_care_master = MasterDataManager.Instance.GetCharacterMaster ( 11001 );
		// Character master 11001 supplies the target value, and when it is absent the player is
		// left unchanged. Otherwise CrimeCoef is set to that master's crime_coef_lower_limit,
		// whatever its current value.
		if( stress_care_master == null ) {
			return;
		}
		this.player.CrimeCoef = stress_care_master.crime_coef_lower_limit;
		this.player.SetOverFlag ();
	}
	// アプリ起動からの経過時間取得
	public float GetBaseSecFromAppStart()
	{
		// Seconds since the baseline taken in PlayerDataManagerUpdate, measured on
		// Time.realtimeSinceStartup, which time scaling does not affect. Example: baseline 12.5
		// and now 72.5 give 60.
		return Time.realtimeSinceStartup - this.player.BaseRealTimeSinceStartUp;
	}

	// 基準時間からの経過時間取得
	public float GetBaseSecFromBaseTime ()
	{
		// Uses UTC wall-clock time, so the result follows changes to the device clock. Example:
		// baseline 10:00:00 and now 10:01:30 give 90.
		TimeSpan time = DateTime.UtcNow - this.player.BaseStressCareTime;
		return (float)time.TotalSeconds;
	}

	// 現在のメンタルケアタイムタイプ取得
	public int GetStressCareTimeType ()
	{
		// Local copy seeded from the server's last type on each full refresh; no other code in
		// this class assigns it.
		return this.player.StressCareLocalType;
	}


	// ユーザーID.
	public void SaveUserId (string uid)
	{
		// Each Save* wrapper forwards to DataSave, which writes only when the value differs from
		// the loaded one. The value's runtime type must match the column's SaveData field for the
		// cached copy to update.
		this.DataSave (SAVEDATACOLUMN.USER_ID, uid);
	}

	// パスワード.
	public void SaveUipw (string uipw)
	{
		this.DataSave (SAVEDATACOLUMN.UIPW, uipw);
	}

	// 初期ストーリー進行.
	public void SaveAcProg (int	ac_prog)
	{
		// ac_prog's sentinel is 0, so DataSave loads the file first. Saving 0 while the file holds
		// 3 therefore still writes, because 3 and 0 differ.
		this.DataSave (SAVEDATACOLUMN.AC_PROG, ac_prog);
	}

	// Pik.
	public void SavePid (string pid)
	{
		this.DataSave (SAVEDATACOLUMN.PID, pid);
	}

	// json文章.
	public void SaveSjson (string sjson)
	{
		this.DataSave (SAVEDATACOLUMN.SJSON, sjson);
	}

	// Mastar Res デバージョン.
	public void SaveMas_ResVer (int mas_resver)
	{
		this.DataSave (SAVEDATACOLUMN.MAS_RESVER, mas_resver);
	}

	// モンスターデバージョン.
	public void SaveMonData_Ver (int mondata_ver)
	{
		this.DataSave (SAVEDATACOLUMN.MONDATA_VER, mondata_ver);
	}

	// スキルデバージョン.
	public void SaveSklData_Ver (int skldata_ver)
	{
		this.DataSave (SAVEDATACOLUMN.SKLDATA_VER, skldata_ver);
	}
	
	// スキルエフェクトデバージョン.
	public void SaveSklEfct_Ver (int sklefct_ver)
	{
		this.DataSave (SAVEDATACOLUMN.SKLEFCT_VER, sklefct_ver);
	}
	
	// サウンドデバージョン.
	public void SaveSnd_ResVer (int snd_resver)
	{
		this.DataSave (SAVEDATACOLUMN.SND_RESVER, snd_resver);
	}

	// マップデータバージョン.
	public void SaveMap_ResVer (int map_resver)
	{
		this.DataSave (SAVEDATACOLUMN.MAP_RESVER, map_resver);
	}

	// ワールドマップデータバージョン.
	public void SaveWorldMap_ResVer (int worldmap_resver)
	{
		this.DataSave (SAVEDATACOLUMN.WORLDMAP_RESVER, worldmap_resver);
	}

	// 戦績データバージョン.
	public void SaveMap_AchVer( int ach_resver )
	{
		this.DataSave( SAVEDATACOLUMN.ACH_RESVER, ach_resver );
	}
	
	public void SaveMonsterAction_AchVer (int monster_action_resver)
	{
		this.DataSave (SAVEDATACOLUMN.MONSTER_ACTION_RESVER, monster_action_resver);
	}
	
	public void SaveBoost_ResVer (int boost_resver)
	{
		this.DataSave (SAVEDATACOLUMN.BOOST_RESVER, boost_resver);
	}

	public void SaveReceiveVersionData (int app_ver, int mas_resver)
	{
		// APPVER's cached field is a string, so this int reaches the file but not the cache:
		// AccessSaveDataFromSaveDataColumn copies only values whose type name matches the field's
		// type name.
		this.DataSave (SAVEDATACOLUMN.APPVER, app_ver);
		this.DataSave (SAVEDATACOLUMN.MAS_RESVER, mas_resver);
	}

	// 戦績データバージョンQ.
	public void SaveBadge_ResVer (int badge_resver)
	{
		this.DataSave (SAVEDATACOLUMN.M_BADGE_RESVER, badge_resver);
	}
	
	// 戦績素材名データバージョン.
	public void SaveBadgeMaterial_ResVer (int badge_material_resver)
	{
		this.DataSave (SAVEDATACOLUMN.M_BADGE_MATERIAL_RESVER, badge_material_resver);
	}
	
	// 戦績スキルデータバージョン.
	public void SaveBadgeSkill_ResVer (int badge_skill_resver)
	{
		this.DataSave (SAVEDATACOLUMN.M_BADGE_SKILL_RESVER, badge_skill_resver);
	}

	// 引き継ぎパスワードPW.
	public void SaveInstallPw (string ipw)
	{
		this.DataSave (SAVEDATACOLUMN.INSTALL_PW, ipw);
	}

	// 引き継ぎID.
	public void SaveMigrateId (string mid)
	{
		this.DataSave (SAVEDATACOLUMN.MIGRATE_ID, mid);
	}
	
	// 引き継ぎPW.
	public void SaveMigratePw (string mpw)
	{
		this.DataSave (SAVEDATACOLUMN.MIGRATE_PW, mpw);
	}
	
	// チュートリアル.
	public void SaveTutorial (long tutoFlag)
	{
		// The tutorial column is a long; an int would not match System.Int64 and would leave the
		// cache unchanged, and the long parameter prevents that.
		this.DataSave (SAVEDATACOLUMN.TUTORIAL, tutoFlag);
	}

	public string GetUserId ()
	{
		// Each getter unboxes DataLoad's result with a direct cast, which must name the field's
		// exact type, because unboxing does not convert and a mismatch throws
		// InvalidCastException. When no file exists, the sentinel comes back, for example "init"
		// for the user id.
		return (string)this.DataLoad (SAVEDATACOLUMN.USER_ID);
	}
	
	public string GetUserPw ()
	{
		return (string)this.DataLoad (SAVEDATACOLUMN.UIPW);
	}

	public int GetAcProg ()
	{
		return (int)this.DataLoad (SAVEDATACOLUMN.AC_PROG);
	}

	public string GetPid ()
	{
		return (string)this.DataLoad (SAVEDATACOLUMN.PID);
	}
	
	public string GetSjson ()
	{ 
		return (string)this.DataLoad (SAVEDATACOLUMN.SJSON);
	}

	public int GetMas_ResVer ()
	{
		return (int)this.DataLoad (SAVEDATACOLUMN.MAS_RESVER);
	}
	
	public int GetMonData_Ver ()
	{
		return (int)this.DataLoad (SAVEDATACOLUMN.MONDATA_VER);
	}
	
	public int GetSklData_Ver ()
	{
		return (int)this.DataLoad (SAVEDATACOLUMN.SKLDATA_VER);
	}
	
	public int GetSklEfct_Ver ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.SKLEFCT_VER);
	}
	
	public int GetSnd_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.SND_RESVER);
	}
	
	public int GetMap_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.MAP_RESVER);
	}

	public int GetWorldMap_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.WORLDMAP_RESVER);
	}
	
	public int GetAch_ResVer ()
	{
		return (int)DataLoad( SAVEDATACOLUMN.ACH_RESVER);
	}
	
	public int GetMonsterAction_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.MONSTER_ACTION_RESVER);
	}
	
	public int GetBoost_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.BOOST_RESVER);
	}

	public string GetApp_Ver ()
	{
		// APPVER is cached as a string, so this getter returns text even though
		// SaveReceiveVersionData passes an int.
		return (string)DataLoad (SAVEDATACOLUMN.APPVER);
	}
	
	public int GetBadge_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.M_BADGE_RESVER);
	}
	
	public int GetBadgeMaterial_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.M_BADGE_MATERIAL_RESVER);
	}
	
	public int GetBadgeSkill_ResVer ()
	{
		return (int)DataLoad (SAVEDATACOLUMN.M_BADGE_SKILL_RESVER);
	}

	// チュートリアルデータ取得.
	public long GetTutorialData ()
	{
		return (long)DataLoad (SAVEDATACOLUMN.TUTORIAL);
	}

	// ゲーム初期化のためのデータ取得.
	public bool GetInitFlg ()
	{
		//オブジェクト保存では初期化
		if (File.Exists ( GetSaveDataFilePath ( "userid", true) ) ) {
			// An existing "sz_" user id file goes straight to the real check; otherwise
			// _GetInitFlg looks for an "s_" file. When neither file exists, the result is false
			// without looking at the cache.
			return this._getInitFlg ();
		} else {
			return this._GetInitFlg ();
		}
	}

	// ゲーム初期化のためのデータ取得.
	public bool _GetInitFlg ()
	{
		//ファイル名規約を守らないファイルでも初期化判定を取る
		if (File.Exists ( GetSaveDataFilePath ( "userid", false) ) ) {
			return this._getInitFlg ();
		} else {
			return false;
		}
	}

	//実際の初期化判定.
	private bool _getInitFlg ()
	{
		//sの中身が初期化
		if (this.savedata.userid != "init" ) {
			// True once the cached user id is anything but "init". Otherwise DataLoad reads the id
			// from disk and the result is true when that value is not "init", so a file that holds
			// "init" or fails to load gives false.
			return true;
		}
		//前のデータが残ってるかもしれないため、ロードしてみる
		if ((string)this.DataLoad (SAVEDATACOLUMN.USER_ID) != "init") {
			return true;
		}
		return false;
	}

	// クラスの初期化.
	public void SaveDataManagerInit ()
	{
		// データフォルダが存在しない場合は、
		// データフォルダを作る.
		if (System.IO.Directory.Exists ( UnityEngine.Application.persistentDataPath + "/s" ) == false) {
			// Creating the folder here lets the first save open files under /s/ without a
			// DirectoryNotFoundException.
			System.IO.Directory.CreateDirectory ( UnityEngine.Application.persistentDataPath + "/s" );
		}

		// セーブデータの構造体を初期化する.
		this.savedata = new SaveData ();
		
		//文字列を保持するものはinitial
		//数値が文字列を通してデータを保持しているものは0
		this.savedata.userid = "init";
		// Sentinels are "init" for strings, 0 for numbers and -1 for use_medal_retry_sts.
		// JudgeInitialValueForSaveData treats exactly these as not yet read, so a stored value
		// equal to its sentinel, such as a version of 0, is read from disk again on every load.
		this.savedata.uipw = "init";
		
		this.savedata.app_ver = "init";
		this.savedata.res = "init";
		this.savedata.ac_prog = 0;
		this.savedata.pid = "init";
		this.savedata.sjson = "init";
		this.savedata.mas_resver = 0;
		this.savedata.mondata_ver = 0;
		this.savedata.skldata_ver = 0;
		this.savedata.sklefct_ver = 0;
		this.savedata.snd_resver = 0;
		this.savedata.map_resver = 0;
		this.savedata.worldmap_resver = 0;
		this.savedata.mon_image_ver = 0;
		this.savedata.mon_exp_ver = 0;
		this.savedata.player_rank_ver = 0;
		// Only this column uses -1. JudgeInitialValueForSaveData treats its 0 as a real value, so
		// a saved 0 stays in memory instead of being read again.
		this.savedata.use_medal_retry_sts = -1;
		this.savedata.game_transacation_id = "init";
		this.savedata.initial_type = 0;
		this.savedata.ach_resver = 0;
		this.savedata.monster_action_resver = 0;
		this.savedata.boost_resver = 0;
		this.savedata.connect_option_type = 0;
		this.savedata.connect_option_ver = 0;
		this.savedata.connect_option_btf = 0;
		this.savedata.badge_ver = 0;
		this.savedata.badge_material_ver = 0;
		this.savedata.badge_skill_ver = 0;
		
		this.savedata.install_pw = "init";
		this.savedata.migrate_id = "init";
		this.savedata.migrate_pw = "init";
		
		this.savedata.tutorial = 0;

		this.savedata.guid = "init";
		this.savedata.api_transaction_id = "init";
	}

	// セーブの初期値を調べる.
	private bool JudgeInitialValueForSaveData<VAL>(VAL val, SAVEDATACOLUMN member)
	{
		// Returns true when the cached value is still the sentinel, which sends the loaders to
		// disk. Types are matched by full name: for USE_MEDAL_RETRY_STS only an Int32 of -1
		// counts, so 0 returns false; for the other columns "init", Int32 0 and Int64 0 count. Any
		// other type returns false and is never read again. A null value throws on GetType, so
		// this must not be reached for SERIALIZED_SAVE_DATA, whose data stays null.
		if (member == SAVEDATACOLUMN.USE_MEDAL_RETRY_STS) {
			// リトライ可能か否かのみ用。-1のみ初期値チェックで運用。
			if (val.GetType ().ToString () == "System.Int32") {
				if (int.Parse (val.ToString ()) == -1) {
					return true;
				} else {
					return false;
				}
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.String") {
			if (val.ToString () == "init") {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Int32") {
			if (int.Parse (val.ToString ()) == 0) {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Int64") {
			if (long.Parse (val.ToString ()) == 0) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	// 同一性を調べる.
	// 型チェック
	// こちらはwhereで実現不可能。
	private bool JudgeSameValueForSaveData<VAL>(VAL val, object obj)
	{
		// Compares by the cached value's type. obj is turned into text and parsed as that type, so
		// an obj that cannot parse, such as "abc" against an Int32 column, throws FormatException,
		// and a null obj throws. Example: a cached 5 and the new value 5 compare equal, and
		// DataSave skips the write. Strings compare by ToString, so the int 123 equals the string
		// "123".
		if (val.GetType ().ToString () == "System.String") {
			if (val.ToString () == obj.ToString ()) {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Int32") {
			if (int.Parse (val.ToString ()) == int.Parse (obj.ToString ())) {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Int64") {
			if (long.Parse (val.ToString ()) == long.Parse (obj.ToString ())) {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Single") {
			if (float.Parse (val.ToString ()) == float.Parse (obj.ToString ())) {
				return true;
			} else {
				return false;
			}
		} else if (val.GetType ().ToString () == "System.Double") {
			if (double.Parse (val.ToString ()) == double.Parse (obj.ToString ())) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	private int GetParsedValueFromObject (object obj, int type)
	{
		// In each overload the second argument only selects the overload by its static type; its
		// value is ignored.
		return int.Parse (obj.ToString ());
	}
	
	private long GetParsedValueFromObject (object obj, long type)
	{
		return long.Parse (obj.ToString ());
	}
	
	private string GetParsedValueFromObject (object obj, string type)
	{
		return obj.ToString ();
	}
	
	private float GetParsedValueFromObject (object obj, float type)
	{
		return float.Parse (obj.ToString ());
	}
	
	private double GetParsedValueFromObject (object obj, double type)
	{
		return double.Parse (obj.ToString ());
	}

	/// <summary>
	/// Central map from column to cached field and file name. Without setflg it only reads. With
	/// setflg it converts temp_for_save by its runtime type name and stores it into the column's
	/// field only when that name equals the field's own type name. Example: temp_for_save = 7
	/// (Int32) for MAS_RESVER stores 7, while the string "7" for the same column matches nothing
	/// and leaves the field as it was. The returned data is the field value after any store.
	/// </summary>
	public SaveDataMember AccessSaveDataFromSaveDataColumn (SAVEDATACOLUMN member, bool setflg = false)
	{
		object parsedObj;
		string fromType = string.Empty;
		SaveDataMember instance = new SaveDataMember ();
		
		if (setflg == true) {
			string t = this.temp_for_save.GetType ().ToString ();
			fromType = t;
			switch (t) {
			case "System.String":
				parsedObj = this.GetParsedValueFromObject (this.temp_for_save, string.Empty);
				break;
			case "System.Int32":
				parsedObj = this.GetParsedValueFromObject (this.temp_for_save, 0);
				break;
			case "System.Int64":
				parsedObj = this.GetParsedValueFromObject (this.temp_for_save, 0L);
				break;
			case "System.Single":
				float fl_i = 0f;
				parsedObj = this.GetParsedValueFromObject (this.temp_for_save, fl_i);
				break;
			case "System.Double":
				double fl_d = 0d;
				parsedObj = this.GetParsedValueFromObject (this.temp_for_save, fl_d);
				break;
			default:
				// An unsupported type leaves fromType empty, which equals no field's type name, so
				// nothing is stored.
				parsedObj = "init";
				fromType = string.Empty;
				break;
			}
		} else {
			// ここがスタートアップ.
			parsedObj = "init";
		}

		// On the read-only path fromType stays empty, so every "fromType ==" test below fails and
		// no field changes.
		switch (member) {
		// ユーザ.
		case SAVEDATACOLUMN.USER_ID:
			instance.systemType = this.savedata.userid.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.userid = parsedObj.ToString ();
			}
			// File names are part of the on-disk layout: GetSaveDataFilePath encrypts them into
			// the path, so changing one leaves files saved under the old name unreachable.
			instance.fileNmae = "userid";	// 固定.
			instance.data = this.savedata.userid;
			break;
			
		case SAVEDATACOLUMN.UIPW:
			instance.systemType = this.savedata.uipw.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.uipw = parsedObj.ToString ();
			}
			instance.fileNmae = "uipw";
			instance.data = this.savedata.uipw;
			break;

		// バージョン.
		case SAVEDATACOLUMN.APPVER:
			instance.systemType = this.savedata.app_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.app_ver = parsedObj.ToString ();
			}
			instance.fileNmae = "app_ver";
			instance.data = this.savedata.app_ver;
			break;

		// リリース実装不可の為、保留.
		case SAVEDATACOLUMN.RES:
			instance.systemType = this.savedata.res.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.res = parsedObj.ToString ();
			}
			instance.fileNmae = "res";
			instance.data = this.savedata.res;
			break;

		// ストーリー.
		case SAVEDATACOLUMN.AC_PROG:
			instance.systemType = this.savedata.ac_prog.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.ac_prog = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "ac_prog";
			instance.data = this.savedata.ac_prog;
			break;

		// APIへの接続
		case SAVEDATACOLUMN.PID:
			instance.systemType = this.savedata.pid.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.pid = parsedObj.ToString ();
			}
			instance.fileNmae = "pid";
			instance.data = this.savedata.pid;
			break;
			
		case SAVEDATACOLUMN.SJSON:
			instance.systemType = this.savedata.sjson.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.sjson = parsedObj.ToString ();
			}
			instance.fileNmae = "sjson";
			instance.data = this.savedata.sjson;
			break;

		// バージョン管理マスタデータ.
		case SAVEDATACOLUMN.MAS_RESVER:
			instance.systemType = this.savedata.mas_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.mas_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "mas_resver";
			instance.data = this.savedata.mas_resver;
			break;

		// バージョン管理モンスターデータ
		case SAVEDATACOLUMN.MONDATA_VER:
			instance.systemType = this.savedata.mondata_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.mondata_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "mondata_ver";
			instance.data = this.savedata.mondata_ver;
			break;

		// バージョン管理スキルデータ
		case SAVEDATACOLUMN.SKLDATA_VER:
			instance.systemType = this.savedata.skldata_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.skldata_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "skldata_ver";
			instance.data = this.savedata.skldata_ver;
			break;

		// バージョン管理スキルエフェクト.
		case SAVEDATACOLUMN.SKLEFCT_VER:
			instance.systemType = this.savedata.sklefct_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.sklefct_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "sklefct_ver";
			instance.data = this.savedata.sklefct_ver;
			break;

		// バージョン管理サウンド.
		case SAVEDATACOLUMN.SND_RESVER:
			instance.systemType = this.savedata.snd_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.snd_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "snd_resver";
			instance.data = this.savedata.snd_resver;
			break;
			
		// バージョン管理マップ.
		case SAVEDATACOLUMN.MAP_RESVER:
			instance.systemType = this.savedata.map_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.map_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "map_resver";
			instance.data = this.savedata.map_resver;
			break;

		// バージョン管理ワールドマップ.
		case SAVEDATACOLUMN.WORLDMAP_RESVER:
			instance.systemType = this.savedata.map_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.worldmap_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "worldmap_resver";
			instance.data = this.savedata.worldmap_resver;
			break;
			
		case SAVEDATACOLUMN.MON_IMAGEVER:
			instance.systemType = this.savedata.mon_image_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.mon_image_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "mon_image_ver";
			instance.data = this.savedata.mon_image_ver;
			break;
			
		case SAVEDATACOLUMN.MON_EXP_VER:
			instance.systemType = this.savedata.mon_exp_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.mon_exp_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "mon_exp_ver";
			instance.data = this.savedata.mon_exp_ver;
			break;
			
		case SAVEDATACOLUMN.PLAYER_RANK_VER:
			instance.systemType = this.savedata.player_rank_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.player_rank_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "player_rank_ver";
			instance.data = this.savedata.player_rank_ver;
			break;
		
		case SAVEDATACOLUMN.USE_MEDAL_RETRY_STS:
			instance.systemType = this.savedata.use_medal_retry_sts.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.use_medal_retry_sts = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "use_medal_retry_sts";
			instance.data = this.savedata.use_medal_retry_sts;
			break;

		// ゲーム開始時のトランザクションIDで、ゲーム途中には保存しない
		case SAVEDATACOLUMN.GAME_TRANSACTION_ID:
			instance.systemType = this.savedata.game_transacation_id.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.game_transacation_id = parsedObj.ToString ();
			}
			instance.fileNmae = "game_transacation_id";
			instance.data = this.savedata.game_transacation_id;
			break;

		// 作成時に何か個別の導入を必要とし、外部から選択した項目にセットするデータ
		case SAVEDATACOLUMN.INITIAL_TYPE:
			instance.systemType = this.savedata.initial_type.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.initial_type = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "initial_type";
			instance.data = this.savedata.initial_type;
			break;

		// 戦績データバージョン.
		case SAVEDATACOLUMN.ACH_RESVER:
			instance.systemType = this.savedata.ach_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.ach_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "ach_resver";
			instance.data = this.savedata.ach_resver;
			break;
		
		case SAVEDATACOLUMN.MONSTER_ACTION_RESVER:
			instance.systemType = this.savedata.monster_action_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.monster_action_resver = int.Parse (parsedObj.ToString ());
			}
			// The file name differs from the column name; existing files are found only under this
			// exact name.
			instance.fileNmae = "mon_act_ver";
			instance.data = this.savedata.monster_action_resver;
			break;

		// ブーストデータバージョン.
		case SAVEDATACOLUMN.BOOST_RESVER:
			instance.systemType = this.savedata.boost_resver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.boost_resver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "boost_resver";
			instance.data = this.savedata.boost_resver;
			break;
		
		// 外部接続タイプ.
		case SAVEDATACOLUMN.CONNECT_OPTION_TYPE:
			instance.systemType = this.savedata.connect_option_type.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.connect_option_type = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "connect_option_type";
			instance.data = this.savedata.connect_option_type;
			break;
			
		// サーバーバージョン.
		case SAVEDATACOLUMN.CONNECT_OPTION_VER:
			instance.systemType = this.savedata.connect_option_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.connect_option_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "connect_option_ver";
			instance.data = this.savedata.connect_option_ver;
			break;
			
		// 外部接続URL.
		case SAVEDATACOLUMN.CONNECT_OPTION_BTF:
			instance.systemType = this.savedata.connect_option_btf.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.connect_option_btf = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "connect_option_btf";
			instance.data = this.savedata.connect_option_btf;
			break;

		// 戦績マスタデータ
		case SAVEDATACOLUMN.M_BADGE_RESVER:
			instance.systemType = this.savedata.badge_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.badge_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "badge_ver";
			instance.data = this.savedata.badge_ver;
			break;
			
		// 戦績素材名マスターデータ
		case SAVEDATACOLUMN.M_BADGE_MATERIAL_RESVER:
			instance.systemType = this.savedata.badge_material_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.badge_material_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "badge_material_ver";
			instance.data = this.savedata.badge_material_ver;
			break;

		// 戦績スキルマスターデータ
		case SAVEDATACOLUMN.M_BADGE_SKILL_RESVER:
			instance.systemType = this.savedata.badge_skill_ver.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.badge_skill_ver = int.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "badge_skill_ver";
			instance.data = this.savedata.badge_skill_ver;
			break;

		case SAVEDATACOLUMN.GUID:
			instance.systemType = this.savedata.guid.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.guid = parsedObj.ToString ();
			}
			instance.fileNmae = "guid";
			instance.data = this.savedata.guid;
			break;

		// シリアライズ化されたセーブデータ
		case SAVEDATACOLUMN.SERIALIZED_SAVE_DATA:
			// Serialized objects are handled by SaveSerializeData and LoadSerializeData, which
			// take their file names from SaveFileInfo; this case only gives a name and leaves data
			// and systemType null.
			instance.fileNmae = "serialized_save_data";
			break;
		
		// 引き継ぎ.
		case SAVEDATACOLUMN.INSTALL_PW:
			instance.systemType = this.savedata.install_pw.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.install_pw = parsedObj.ToString ();
			}
			instance.fileNmae = "install_pw";
			instance.data = this.savedata.install_pw;
			break;
		
		// 引き継ぎ.
		case SAVEDATACOLUMN.MIGRATE_ID:
			instance.systemType = this.savedata.migrate_id.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.migrate_id = parsedObj.ToString ();
			}
			instance.fileNmae = "migrate_id";
			instance.data = this.savedata.migrate_id;
			break;
		
		// 引き継ぎ.
		case SAVEDATACOLUMN.MIGRATE_PW:
			instance.systemType = this.savedata.migrate_pw.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.migrate_pw = parsedObj.ToString ();
			}
			instance.fileNmae = "migrate_pw";
			instance.data = this.savedata.migrate_pw;
			break;
		
		// チュートリアルデータ.
		case SAVEDATACOLUMN.TUTORIAL:
			instance.systemType = this.savedata.tutorial.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.tutorial = long.Parse (parsedObj.ToString ());
			}
			instance.fileNmae = "tutorial";
			instance.data = this.savedata.tutorial;
			break;

		// トランザクションID.
		case SAVEDATACOLUMN.API_TRANSACTION_ID:
			instance.systemType = this.savedata.api_transaction_id.GetType ();
			if (fromType == instance.systemType.ToString ()) {
				this.savedata.api_transaction_id = parsedObj.ToString ();
			}
			instance.fileNmae = "api_transaction_id";
			instance.data = this.savedata.api_transaction_id;
			break;

		// A column with no case, such as ASSETBUNDLE, returns an instance whose fileNmae is null,
		// and ConvertSaveData skips such columns.
		default:
			break;
		}

		return instance;
	}

	
	// データセーブ関数　（セーブイテレータ無し）.
	public bool DataSave (SAVEDATACOLUMN member, object obj)
	{
		// Regular save path: it writes only changed values (forceSave false), in the "sz_" format.
		return this.DataSaveWithHeaderZip (member, obj, false );
	}
	
	// データセーブ関数　（セーブイテレータ無し）. 旧方式
	public bool DataSaveOld (SAVEDATACOLUMN member, object obj)
	{
		// Same compare-then-write steps as DataSaveWithHeaderZip, but writes the "s_" file with
		// SaveToBinaryFile. DataLoad runs first so the comparison sees the file's value rather
		// than a sentinel.
		string path = string.Empty;
		bool isInitialValue = false;

		object data = DataLoad (member);
		this.temp_filename = AccessSaveDataFromSaveDataColumn (member).fileNmae;
		path = GetSaveDataFilePath (this.temp_filename);
		
		// isInitialValue is true here when obj differs from the loaded value; an unchanged value
		// touches neither the file nor the cache.
		isInitialValue = !this.JudgeSameValueForSaveData<object> (data, obj);
		
		if (isInitialValue) {		
			SaveToBinaryFile (obj, path);
			this.temp_for_save = obj;
			this.AccessSaveDataFromSaveDataColumn (member, true);
		} else {
			// 初期値
			// 状態変化なし.
		}
		
		this.temp_for_save = SAVE_OR_LOAD.NONE;
		return true;
	}

	// シリアライズ化データセーブ関数　（セーブイテレータ無し）.
	public bool SaveSerializeData<T> ( T saveData ) where T : SaveDataBase
	{
		// Forces the write, because DataSaveWithHeaderZip<T> writes nothing unless forceSave is
		// set.
		return this.DataSaveWithHeaderZip ( saveData, true );
	}

	// データロード関数.
	public object DataLoad (SAVEDATACOLUMN member)
	{
		// Each load goes through the "sz_" reader, which itself falls back to the "s_" reader.
		return DataLoadWithHeaderZip (member);
	}

	// 旧方式.
	public object DataLoadOld (SAVEDATACOLUMN member)
	{
		// Reads the "s_" file only while the cached value is still a sentinel; the decoded value
		// is pushed into the cache through temp_for_save and returned. When there is no file, the
		// sentinel stays.
		string path = string.Empty;
		bool isInitialValue = false;
		
		// 派生型を調べる.
		SaveDataMember instance = AccessSaveDataFromSaveDataColumn (member);
		this.temp_filename = instance.fileNmae;
		path = GetSaveDataFilePath (this.temp_filename);
		isInitialValue = this.JudgeInitialValueForSaveData<object> (instance.data, member);
		
		if (isInitialValue) {
			// SaveData Path Fileが在るか.
			if (System.IO.File.Exists (path)) {
				// LoadFromBinaryFile swallows read errors and returns the cached value, so a
				// broken file in this format looks the same as a missing one.
				temp_for_save = LoadFromBinaryFile (path, member);
				instance.data = this.AccessSaveDataFromSaveDataColumn (member, true).data;
			}
		} else {
			this.temp_for_save = SAVE_OR_LOAD.NONE;
		}
		
		return instance.data;
	}

	// シリアライズ化データロード関数.
	public T LoadSerializeData<T> () where T : SaveDataBase, new()
	{
		// Returns a T filled from its file, or the default-constructed T when no file exists.
		return this.DataLoadWithHeaderZip<T>();
	}

	//　分割データセーブファイルをDeleteする.
	public bool DeleteSerializeData<T>() where T : SaveDataBase,new ()
	{
		// Removes the "sz_" file for T; returns false when there was none.
		return this.DataDeleteWithHeaderZip<T> ();
	}

	// データファイルを削除する.
	public bool SaveDataFileDelete (SAVEDATACOLUMN member, bool zipSave = false)
	{
		// zipSave picks the "s_" file (false) or the "sz_" file (true). The cached value is not
		// reset, so a later DataLoad still returns the old value from memory unless it is a
		// sentinel.
		string path = string.Empty;
		
		// 派生型を調べる.
		SaveDataMember	instance = AccessSaveDataFromSaveDataColumn ( member, false );
		this.temp_filename = instance.fileNmae;
		
		if (zipSave == false) {
			path = GetSaveDataFilePath ( temp_filename );
		} else {
			path = GetSaveDataFilePath ( temp_filename, true );
		}
		
		// Serialized手塗りSaveデータの場合.
		// SaveData Path Fileが在るか.
		if(File.Exists(path)) {
			System.IO.File.Delete (path);
			return true;
		}

		return false;
	}

	//セーブデータとは関係ない方法でデータをバイナリでセーブ.
	public bool DirectDataSave (string filepFullPath, object obj )
	{
		// Writes to a caller-given path in the encrypted single-string format, bypassing the cache
		// and the change check.
		SaveToBinaryFile ( obj, filepFullPath );
		return true;
	}

	//セーブデータとは関係ない方法でデータをバイナリからロード.
	public object DirectDataLoad (string filepFullPath )
	{
		// Reads the file as a BinaryFormatter object graph, limited by SaveValueBinder to int,
		// long, string, float and double.
		return LoadFromBinaryFile ( filepFullPath );
	}

	public int DirectParsedIntDataLoad (string filepFullPath )
	{
		// These are plain unboxing casts: the stored object must be exactly the named type, or
		// InvalidCastException is thrown.
		return (int)LoadFromBinaryFile ( filepFullPath );
	}

	public string DirectParsedStringDataLoad (string filepFullPath )
	{
		return (string)LoadFromBinaryFile ( filepFullPath );
	}
	
	public float DirectParsedFloatDataLoad (string filepFullPath )
	{
		return (float)LoadFromBinaryFile ( filepFullPath );
	}

	public double DirectParsedDoubleDataLoad ( string filepFullPath )
	{
		return (double)LoadFromBinaryFile ( filepFullPath );
	}

	// セーブシステムアップデート.
	public void SaveDataManagerUpdate ()
	{}

	// ====================
	//
	// ここからゾーン追加実装.
	//
	// ====================

	private bool DataSaveWithHeaderZip ( SAVEDATACOLUMN member, object obj, bool forceSave = false )
	{
		// Loads the column first so the cache holds the on-disk value, then compares. A changed
		// value, or forceSave, is written by SaveDataManager.DataSaveWithShaHeader to the "sz_"
		// path and copied into the cache, and the hand-off slot is cleared either way. Example:
		// the cache holds sentinel 0 and the file holds 4, so saving 4 loads 4, finds them equal
		// and writes nothing.
		string path = string.Empty;
		bool isInitialValue = false;

		object data = DataLoad (member);
		this.temp_filename = AccessSaveDataFromSaveDataColumn (member).fileNmae;
		path = GetSaveDataFilePath ( temp_filename, true );

		isInitialValue = !this.JudgeSameValueForSaveData<object>( data, obj );

		if (isInitialValue || forceSave) {
			SaveDataManager.Instance.DataSaveWithShaHeader ( obj, this.temp_filename, path );
			this.temp_for_save = obj;
			this.AccessSaveDataFromSaveDataColumn ( member, true );
		} else {
			// 初期値
			// 状態変化なし.
		}

		this.temp_for_save = SAVE_OR_LOAD.NONE;

		return true;
	}

	private bool DataSaveWithHeaderZip<T> ( T data, bool forceSave = false ) where T : SaveDataBase
	{
		// Only forceSave leads to a write here, since isSaveTargeted starts false and is never
		// changed.
		bool isSaveTargeted = false;	// まだ廃止しないので

		string serializedSaveDataFileName = SaveFileInfo.GetFileName<T>();
		string serializedSaveDataFilePath = GetSaveDataFilePath ( serializedSaveDataFileName, true );
		
		if (isSaveTargeted || forceSave) {
			SaveDataManager.Instance.DataSaveWithShaHeader<T>( data, serializedSaveDataFileName, serializedSaveDataFilePath );
		}
		
		return true;
	}

	private object DataLoadWithHeaderZip ( SAVEDATACOLUMN member )
	{
		// Reads disk only for a sentinel cache value. With an "sz_" file, the result from
		// SaveDataManager decides what happens: 1 stores the value in the cache, 0 marks an
		// older-format file and hands over to DataLoadOld, and -1 switches to the broken-file
		// scene. Without an "sz_" file, DataLoadOld tries the "s_" file.
		string path = string.Empty;
		bool isInitialValue = false;

		// 派生型を調べる
		SaveDataMember instance = AccessSaveDataFromSaveDataColumn (member);
		this.temp_filename = instance.fileNmae;
		isInitialValue = this.JudgeInitialValueForSaveData<object>( instance.data, member );
		
		if (isInitialValue) {
			path = GetSaveDataFilePath ( AccessSaveDataFromSaveDataColumn (member).fileNmae, true );
			
			if (System.IO.File.Exists ( path )) {
				object saveData;
				System.Exception error;

				// SHA-256ヘッダ付き、暗号化されているセーブファイルのロード
				SaveDataManager.DataLoadResult loadRes = (SaveDataManager.DataLoadResult)SaveDataManager.Instance.DataLoadWithShaHeader( path, member, this.temp_filename, out saveData, out error );

				// The result enum is switched on its integer value, so these three numbers must
				// stay in line with SaveDataManager.DataLoadResult.
				switch ( (int)loadRes ) {
				case 1:	// 正常にロードを完了した場合
					this.temp_for_save = saveData;
					instance.data = this.AccessSaveDataFromSaveDataColumn ( member, true ).data;
					break;
				case 0:	// 旧方式のファイルの場合
					return DataLoadOld ( member );
				case -1:	// ロード失敗
					// Atari 文字のロード失敗
					GlobalDataManager.Instance.saveDataMember = member;
					// 普通のセーブファイルの破損
					GlobalDataManager.Instance.IsSaveDataSerialize = false;
					
					// The failing column is recorded and IsSaveDataSerialize is set false before
					// the switch to FILE_BROKEN; the serialized-object path below sets it true and
					// also records the file path. instance.data still holds the sentinel and is
					// what gets returned.
					SceneManager.Instance.LoadSceneImmediate ( MAINSCENE.FILE_BROKEN );
					break;
				}
			} else {
				// バイナリフォルダ内にある旧方式のセーブファイルのロードを試みる.
				return DataLoadOld ( member );
			}
		} else {
			this.temp_for_save = SAVE_OR_LOAD.NONE;
		}

		return instance.data;
	}

	private T DataLoadWithHeaderZip<T> () where T : SaveDataBase, new()
	{
		// data starts as new T and is passed by ref; it is returned for results 1 and 0 alike, and
		// it stays a fresh T when no file exists.
		T data = new T();
		string serializedSaveDataFileName = SaveFileInfo.GetFileName<T>();
		string path = GetSaveDataFilePath ( serializedSaveDataFileName, true );
		
		if (System.IO.File.Exists ( path )) {
			
			// SHA-256ヘッダ付き、暗号化、Zip解凍されているセーブファイルのロード
			SaveDataManager.DataLoadResult loadRes = (SaveDataManager.DataLoadResult)SaveDataManager.Instance.DataLoadWithShaHeader<T>( path, ref data, serializedSaveDataFileName );
			
			switch ( (int)loadRes ) {
			case 1:	// 正しくロードできたときの処理
				break;
			case 0:	// 旧方式のファイルの場合
				break;
			case -1:	// ロード失敗
				// ここから先はシリアライズ化されたセーブデータを扱う場所だけで呼び出される所なので、必ずシリアライズのパラメータを入れる.
				GlobalDataManager.Instance.saveDataMember = SAVEDATACOLUMN.SERIALIZED_SAVE_DATA;
				GlobalDataManager.Instance.IsSaveDataSerialize = true;
				GlobalDataManager.Instance.SerializeSaveDataPath = path;
				
				SceneManager.Instance.LoadSceneImmediate ( MAINSCENE.FILE_BROKEN );
				break;
			}
		}

		return data;
	}

	private bool DataDeleteWithHeaderZip<T> () where T : SaveDataBase, new()
	{
		string serializedSaveDataFileName = SaveFileInfo.GetFileName<T>();
		string path = GetSaveDataFilePath ( serializedSaveDataFileName, true );

		if (System.IO.File.Exists ( path )) {
			System.IO.File.Delete( path );
			return true;
		}

		return false;
	}

	// =================
	//
	// ここまでゾーン追加実装
	//
	// =================
	// ログインボーナス用ゲットうぇえええい

	// デイリーボーナス
	public ReceiveBonusData[] GetDailyBonusData ()
	{
		return daily_bonus_datalist;
	}

	// ウィークリーボーナス
	public ReceiveBonusData[] GetWeeklyBonusData ()
	{
		return weekly_bonus_datalist;
	}

	// マンスリーボーナス
	public ReceiveBonusData[] GetMonthlyBonusData ()
	{
		return monthly_bonus_datalist;
	}

	// ログインスタンプボーナス
	public LoginBonusData GetLoginBonusData ()
	{
		return loginbonusdatalist;
	}

	public void LoginBonusDataManagerUpdate( JSONObject json )
	{
		// A JSON whose whole text is "null" keeps the previous bonus. A first element of "null"
		// clears it, so GetLoginBonusData then returns null.
		if ( json.ToString() == "null" ) {
			return;
		}
		
		if ( json[ 0 ].ToString() == "null" ) {
			// nullが送信.
			this.loginbonusdatalist = null;
			return;
		}

		this.loginbonusdatalist = new LoginBonusData();
		
		this.loginbonusdatalist.name = json.GetField ( "name" ).ToString ();
		this.loginbonusdatalist.date_start = json.GetField ( "date_start" ).ToString ();
		this.loginbonusdatalist.date_end = json.GetField ( "date_end" ).ToString ();
		this.loginbonusdatalist.cnt = int.Parse (json.GetField ( "cnt" ).ToString ());
		this.loginbonusdatalist.sheet = int.Parse ( json.GetField ( "sheet" ).ToString () );
		
		JSONObject item = json.GetField ( "item" );
		// The item array's length follows the JSON item list. DateTime.Parse throws on date text
		// it cannot read, after the earlier fields are already set.
		this.loginbonusdatalist.item = new BonusItemListData[ item.list.Count ];
		
		// 文字列からDatetimeに直視して計算する.
		this.loginbonusdatalist.dt_date_start = DateTime.Parse ( this.loginbonusdatalist.date_start );
		this.loginbonusdatalist.dt_date_end = DateTime.Parse ( this.loginbonusdatalist.date_end );

		for(int i=0; i<this.loginbonusdatalist.item.Length; i++){
			this.loginbonusdatalist.item[ i ] = new BonusItemListData();
			this.loginbonusdatalist.item[ i ].stamp = int.Parse( item[ i ].GetField( "stamp" ).ToString() );
			this.loginbonusdatalist.item[ i ].item_type = int.Parse( item[ i ].GetField( "item_type" ).ToString() );
			this.loginbonusdatalist.item[ i ].item_id = int.Parse( item[ i ].GetField( "item_id" ).ToString() );
		}
	}

	// ニュース
	public NewsoData[] GetNewsDataList ()
	{
		return this.newsdatalist;
	}

	public void NewsDataManagerUpdate (JSONObject json)
	{
		// Null input, a first element of "null" or "[null]", or a first element that is itself an
		// array all return early and keep the previous news list.
		if (json == null) {
			// 更新時のチェックとしてはじめ、同じデータの有無で今回は動作。継続させたい場合はアップデートスルーさせ、内部で判定。
			return;
		}

		if ( json [ 0 ].ToString () == "null") {
			return;
		}

		if ( json [ 0 ].ToString () == "null" ) {
			return;
		}

		if ( json [ 0 ].ToString () == "[null]") {
			return;
		}
		
		if ( json[ 0 ].ToString()[ 0 ].ToString() == "[" ) {
			// 二次元配列を取得しているとき
			return;
		}
			
		// The array is sized for every element, but an element whose text is "0" ends the loop,
		// leaving that slot and all later ones null. Example: with three elements where the second
		// is "0", the length is 3 and slots 1 and 2 are null.
		this.newsdatalist = new NewsoData[ json.list.Count ];
		
		for(int i=0; i<json.list.Count; i++){
			if ( json.list[ i ].ToString() == "0" ) {
				return;
			}
			JSONObject news = (JSONObject)json.list[ i ];
			this.newsdatalist[ i ] = new NewsoData();
			this.newsdatalist[ i ].news_id = int.Parse( news.GetField( "news_id" ).ToString() );
			this.newsdatalist[ i ].type = int.Parse( news.GetField( "type" ).ToString() );
			this.newsdatalist[ i ].url_ja_ios = news.GetField( "url_ja_ios" ).ToString();
			this.newsdatalist[ i ].url_ja_android = news.GetField( "url_ja_android" ).ToString();

			// 文字列の確定か・・。
			this.newsdatalist[ i ].date_start = news.GetField( "date_start" ).ToString();
			this.newsdatalist[ i ].date_end = news.GetField( "date_end" ).ToString();
			
			// 文字列をDataTimeに保存する。
			this.newsdatalist[ i ].dt_date_start = DateTime.Parse( this.newsdatalist[ i ].date_start );
			this.newsdatalist[ i ].dt_date_end = DateTime.Parse( this.newsdatalist[ i ].date_end );
		}
	}
	
	public void HomeBannerListManagerUpdate (JSONObject json)
	{
		if (!GlobalDataManager.Instance.JsonDataCheck (json)) {
			return;
		}
		
		// Each valid response replaces the whole banner list. type is cast straight to
		// WEB_BANNER_TYPE, so an unknown number passes through as an undefined enum value, and the
		// image URL is built from the server domain, img_id and APP_VER.
		this.homebannerdatalist = new HomeBannerData[ json.list.Count ];
		
		for(int i=0; i<json.list.Count; i++){
			this.homebannerdatalist[ i ] = new HomeBannerData();
			JSONObject banner = (JSONObject)json.list[ i ];
			this.homebannerdatalist[ i ].type = (WEB_BANNER_TYPE)int.Parse( banner.GetField( "type" ).ToString() );
			this.homebannerdatalist[ i ].url_ja = banner.GetField( "url_ja" ).ToString();
			this.homebannerdatalist[ i ].img_id = int.Parse( banner.GetField( "img_id" ).ToString() );
			this.homebannerdatalist[ i ].imgURL =
				GlobalDataManager.SERVER_DOMAIN +
				"psychopass_game/resource/homebanner?img_id=" + this.homebannerdatalist[ i ].img_id +
				"&appver=" + GlobalDataManager.APP_VER +
				"&_action=resource_homebanner";
		}
	}

	// ホームバナー
	public HomeBannerData[] GetHomeBannerDataList ()
	{
		if ( this.homebannerdatalist == null) {
			return null;
		}
		
		return this.homebannerdatalist;
	}


	public void SetAcountCheckResult(JSONObject account_ok)
	{
		// The JSON node's text must be an integer; int.Parse throws otherwise and the previous
		// result stays. The other check setters below follow the same rule.
		this.account_check_acount_ok = int.Parse(account_ok.ToString());
	}


	public void SetDmpwCheckResult(JSONObject dmpw_ok)
	{
		this.account_check_dmpw_ok = int.Parse(dmpw_ok.ToString());
	}


	public void SetAcountCheckResultNgType(JSONObject json)
	{
		this.account_check_acount_ngtype = int.Parse(json.ToString());
	}


	public void SetDmpwCheckResultNgType(JSONObject json)
	{
		this.account_check_dmpw_ngtype = int.Parse(json.ToString());
	}

	public int GetAcountCheckResult()
	{
		return this.account_check_acount_ok;
	}
	
	public int GetDmpwCheckResult()
	{
		return this.account_check_dmpw_ok;
	}
	
	public int GetAcountCheckResultNgType()
	{
		return this.account_check_acount_ngtype;
	}
	
	public int GetDmpwCheckResultNgType()
	{
		return this.account_check_dmpw_ngtype;
	}



	public void SetNickNameCheckResult(JSONObject ok)
	{
		this.nickname_check_ok = int.Parse(ok.ToString());
	}


	public void SetNickNameCheckResultNgType(JSONObject json)
	{
		this.nickname_check_ngtype = int.Parse(json.ToString());
	}


	public int GetNickNameCheckResult()
	{
		return this.nickname_check_ok;
	}
	
	public int GetNickNameCheckResultNgType()
	{
		return this.nickname_check_ngtype;
	}


	public void SetInviteUserIdCheckResultType(JSONObject json)
	{
		this.invite_userid_check_type = int.Parse(json.ToString());
	}


	public int GetInviteUserIdCheckResultType()
	{
		return this.invite_userid_check_type;
	}




	//SellGold数
	public void SetSellGold(JSONObject sell_gold)
	{
		this.sellgold = int.Parse(sell_gold.ToString());
	}
	
	
	//SellGold数
	public int GetSellGold()
	{
		return this.sellgold;
	}
	
	
	public void SetCreateAccountResult(int chk_account_ok,int chk_dmpw_ok)
	{
		// Stored as given and returned by GetCreateAccountResult as {account, dmpw}.
		this.account_create_check_acount_ok = chk_account_ok;
		this.account_create_check_dmpw_ok = chk_dmpw_ok;
	}

	public void SetCreateAccountResultNgType(int chk_account_ngtype,int chk_dmpw_ngtype)
	{
	}


	public int[] GetCreateAccountResult()
	{
		// Index 0 is the account check and index 1 the password check. A new array is built per
		// call, so callers may keep or change it.
		int[] judgeok = new int[2];
		
		judgeok[0] = this.account_create_check_acount_ok;
		judgeok[1] = this.account_create_check_dmpw_ok;
		
		return judgeok;
	}
	
	
	
	public int[] GetCreateAccountResultNgType()
	{
		int[] judgetype = new int[2];
		
		judgetype[0] = this.account_create_check_acount_ok;
		judgetype[1] = this.account_create_check_dmpw_ok;
		
		return judgetype;
	}


	public static void Main()
	{
	}

	// セーブ値として扱う型のみ逆シリアル化を許可する.
	private sealed class SaveValueBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves the serialized type name and admits only int, long, string, float and double.
		/// Any other type, or one that cannot be resolved, throws SerializationException, which
		/// aborts Deserialize.
		/// </summary>
		public override Type BindToType (string assemblyName, string typeName)
		{
			Type type = Type.GetType (typeName + ", " + assemblyName);
			if (type == typeof(int) || type == typeof(long) || type == typeof(string) || type == typeof(float) || type == typeof(double)) {
				return type;
			}
			throw new SerializationException ("Type not allowed in save data: " + typeName);
		}
	}

	public static object LoadFromBinaryFile(string path)
	{
		// Single-object read used by the Direct* loaders; errors from opening or deserializing
		// reach the caller.
		FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Binder = new SaveValueBinder();
		//オブジェクトグラフを逆シリアル化してみる.
		object obj = formatter.Deserialize(stream);
		stream.Close();
		
		return obj;
	}
	
	// LoadFromBinaryFileは、オブジェクトとして読み出すのでそのままでは使用できない（キャストできない）.
	public static object LoadFromBinaryFile(string path, SAVEDATACOLUMN member)
	{
		SaveDataMember instance = PlayerDataManager.Instance.AccessSaveDataFromSaveDataColumn ( member ) ;
		
		try {
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				using (BinaryReader reader = new BinaryReader(stream)) {
					string key = GlobalDataManager.Angle( false, SAVEDATAFILE_KEY );
					BlowFishCS.BlowFish enc = new BlowFishCS.BlowFish ( key );
					string readString = reader.ReadString();
					string dec = enc.Decrypt_ECB( readString );
					
					// 型ごとに復号した文字列を変換.
					if (instance.systemType == typeof(int)) {
						int parseValue = int.Parse (dec);
						instance.data = parseValue;
					} else if (instance.systemType == typeof(long)) {
						long parseValue = long.Parse (dec);
						instance.data = parseValue;
					} else if (instance.systemType == typeof(string)) {
						string parseValue = ReverseToUniCode (dec);
						instance.data = parseValue;
					} else if (instance.systemType == typeof(float)) {
						float parseValue = float.Parse (dec);
						instance.data = parseValue;
					} else if (instance.systemType == typeof(double)) {
						double parseValue = double.Parse (dec);
						instance.data = parseValue;
					}
				}
			}
		} catch (System.Exception) {
		}
		
		return instance.data;
	}

	public static byte[] LoadFromBinaryFileToBytes ( string path )
	{
		// Reads the whole file and decrypts it as raw bytes, the counterpart of
		// SaveToBinaryFile(byte[], string). Errors inside the try block yield null.
		System.IO.FileInfo info = new System.IO.FileInfo( path );
		
		if (info == null) {
			return null;
		}
		
		int size = (int)info.Length;
		
		try {
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				using (BinaryReader reader = new BinaryReader(stream)) {
					byte[] readedBytes = reader.ReadBytes ( size );
					string key = GlobalDataManager.Angle( false, SAVEDATAFILE_KEY );
					BlowFishCS.BlowFish enc = new BlowFishCS.BlowFish ( key );
					byte[] encBytes = enc.Decrypt_ECB ( readedBytes );
					return encBytes;
				}
			}
		} catch (System.Exception) {
		}
		
		return null;
	}
	
	// バイナリ保存関数
	public static void SaveToBinaryFile(object obj, string path)
	{
		FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(stream);
		
		//シリアルを書き込む.
		Type systemType = obj.GetType ();
		
		string key = GlobalDataManager.Angle( false, SAVEDATAFILE_KEY );
		BlowFishCS.BlowFish enc = new BlowFishCS.BlowFish ( key );
		
		if (systemType == typeof(string)) {
			// 文字列を直接書き込むのではなく、Unicodeにして書き込む.
			string toUnicode = PlayerDataManager.ToUnicodeExpression ( obj.ToString () );
			string encoded = enc.Encrypt_ECB ( toUnicode );
			writer.Write ( encoded );
		} else {
			// それ以外のデータはそのまま保存.
			string encoded = enc.Encrypt_ECB ( obj.ToString () );
			writer.Write ( encoded );
		}
		
		stream.Close ();
	}


	// バイナリ保存関数.
	public static void SaveToBinaryFile( byte[] bytes, string path)
	{
		// BinaryWriter.Write(byte[]) adds no length prefix, so LoadFromBinaryFileToBytes reads the
		// file back as a whole.
		FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
		BinaryWriter writer = new BinaryWriter(stream);
		
		string key = GlobalDataManager.Angle( false, SAVEDATAFILE_KEY );
		BlowFishCS.BlowFish enc = new BlowFishCS.BlowFish ( key );
		
		byte[] encoded = enc.Encrypt_ECB ( bytes );
		writer.Write ( encoded );
		
		stream.Close ();
	}



	// 16進数文字列から文字列に変換
	public string BitToString(string enc){
		
		// Parses text such as "41-00-42-00" (two hex digits per byte and one separator) into bytes
		// and decodes them as UTF-16 little-endian. pointsize = (length + 1) / 3 is the byte
		// count: "41-00" has length 5, giving 2 bytes {0x41, 0x00} and the result "A". Input of
		// length 2 or less is returned unchanged.
		if (!string.IsNullOrEmpty (enc)) {
			if (enc.Length > 2) {
				int pointsize = (enc.Length + 1) / 3;
				int[] tmp = new int[pointsize];
				string[] sTmp = new string[pointsize];
				byte[] byTmp = new byte[pointsize];
				
				int count = 0;			
				for (int i = 0; i < enc.Length; i++) {
					if (enc [i] != '-') {
						// The position decides the role: i % 3 == 0 is the high digit, i % 3 == 1
						// completes the byte, and i % 3 == 2 is the separator.
						if (i % 3 == 0 || i == 0) {
							sTmp [count] = "" + enc [i];
						} else if (i % 3 == 1) {
							sTmp [count] += enc [i];
							tmp [count] = Convert.ToInt32 (sTmp [count], 16);
							byTmp [count] = (byte)tmp [count];
							count++;
						}
					}
				}
				
				string ret = Encoding.Unicode.GetString (byTmp);
				return ret;
			}
			
			return enc;
		}
		
		return enc;
	}

	//フォルダデータを再作成
	public void SaveDataDelete(){
		// Read-only flags are cleared first because Directory.Delete(true) cannot remove read-only
		// entries; only files directly in /s are unlocked. The in-memory cache is not reset, which
		// decides the final save: with a cached ac_prog of 3, DataSave sees 3 and writes 0, but
		// with the sentinel 0 the load finds no file and nothing is written.
		if(Directory.Exists(UnityEngine.Application.persistentDataPath + "/s")){
			
			DirectoryInfo di = new DirectoryInfo(UnityEngine.Application.persistentDataPath + "/s");
			
			FileInfo[] files = di.GetFiles();
			foreach (FileInfo info in files)
			{
				if ( (info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					info.Attributes = FileAttributes.Normal;
				}
			}

			if( (di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				di.Attributes = FileAttributes.Directory;
			}

			di.Delete(true);

			System.IO.Directory.CreateDirectory ( Application.persistentDataPath + "/s" );
		}

		//再インストール後の最初のストーリー状態を起動直後に保存
		this.DataSave(SAVEDATACOLUMN.AC_PROG, 0);
	}

	public void SetNeedUpdate()
	{
		// Makes the next PlayerRankDataUpdate reload the table instead of returning at once.
		isNeedUpdate = true;
	}

	//ユーザーランクのｐｐ
	public int PlayerRankDataUpdateStatus { get; set; }

	public bool isPlayerRankDataLoaded {
		get{ return playerRankDataDataLoaded_; }
	}


	public IEnumerator PlayerRankDataUpdate(){
		// Skips the download when the table is current. isNeedUpdate is cleared only after a
		// complete parse, so a failed run repeats on the next call.
		if( !isNeedUpdate ) {
			PlayerRankDataUpdateStatus = 0;
			yield break;
		}
		string assetText = null;
		playerRankDataDataLoaded_ = false;
		PlayerRankDataUpdateStatus = 0;
		AssetBundleManagerCS.AssetBundleManager asset_bundle = new AssetBundleManagerCS.AssetBundleManager();
		string dir = "others";
		string file_name = "jm_m_player_rank";
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, file_name);
		bool running = true;
		// The first task starts the bundle manager, and its Finished handler reads the text asset;
		// the second task downloads into that manager. The wait loop ends only after the handler
		// clears running, and a manual stop or a missing asset leaves assetText null.
		Task task = new Task(asset_bundle.Start(), true);
		new Task(asset_bundle.Download(task, dir, file_name, version), true);
		task.Finished += delegate(bool manual) {
			if(!manual){
				TextAsset textAsset = asset_bundle.LoadTextAsset(file_name);
				if(textAsset == null) {
					running = false;
					return;
				}
				assetText = textAsset.text;
			}
			running = false;
		};
		while(task.Running || running) {
			yield return null;
		}

		// A failed download puts the bundle manager's error code in PlayerRankDataUpdateStatus; on
		// the other paths it stays 0.
		if(asset_bundle.Status != AssetBundleManagerCS.AssetBundleManager.STATUS.SUCCESS) {
			PlayerRankDataUpdateStatus = asset_bundle.GetErrorCode();
			yield break;
		}
		
		// Parsing runs on JSONThread while the coroutine checks isDone once per frame.
		JSONThread.ParseRequest req = new JSONThread.ParseRequest(assetText, false);
		JSONThread.Instance.Request(req);
		while(!req.isDone) {
			yield return null;
		}

		JSONObject json = req.json;
		// An empty result leaves the loaded flag false and isNeedUpdate true.
		if(json == null || json.list[0].ToString().Equals("null")){
			yield break;
		}

		JSONObject jsonList0 = (JSONObject)json.list[0];
		// Column names come from the first row's key order and are used by position: key 0 is the
		// rank id, 1 the total experience, then max cost, max stamina, max friends and recovery
		// time. Reordering the keys in the asset changes which field each value lands in.
		int keysMaxNumber = jsonList0.keys.Count;
		string[] keyName = new string[keysMaxNumber];
		for(int i=0; i<keysMaxNumber; i++){
			keyName[i] = jsonList0.keys[i].ToString();
		}

		int loop = 0;
		int maxrank = 0;
		playerRankDataTableNum_ = json.list.Count;
		playerRankDataTable_ = new PlayerRankData[playerRankDataTableNum_];
		for(int i=0; i<playerRankDataTableNum_; i++){
			playerRankDataTable_[i] = new PlayerRankData();
			JSONObject jsonObj = (JSONObject)json.list[i];
			playerRankDataTable_[i].rankID = int.Parse (jsonObj.GetField(keyName[0]).ToString());
			playerRankDataTable_[i].totalEXP = int.Parse (jsonObj.GetField(keyName[1]).ToString());
			playerRankDataTable_[i].maxCost = int.Parse (jsonObj.GetField(keyName[2]).ToString());
			playerRankDataTable_[i].maxStamina = int.Parse (jsonObj.GetField(keyName[3]).ToString());
			playerRankDataTable_[i].maxFriend = int.Parse (jsonObj.GetField(keyName[4]).ToString());
			playerRankDataTable_[i].recoverTime = int.Parse (jsonObj.GetField(keyName[5]).ToString());

			if(maxrank < playerRankDataTable_[i].rankID) {
				maxrank = playerRankDataTable_[i].rankID;
			}
		
			// Yields every 50 rows so a large table is parsed over several frames.
			loop++;
			if(loop >= 50) {
				loop = 0;
				yield return null;
			}
		}
		// The max rank is the largest rankID, whatever the row order.
		playerRankMax = maxrank;
		playerRankDataDataLoaded_ = true;
		isNeedUpdate = false;

	}


	public PlayerRankData GetPlayerRankData(int rank)
	{
		// Ranks are 1-based and clamped: rank 0 or below gives the first row, rank at or above the
		// row count gives the last row, and otherwise row rank-1 is used. Example with 100 rows:
		// rank 1 gives row 0, rank 37 gives row 36, and ranks 100 and 150 give row 99. With no
		// table loaded, the array access throws.
		if(rank <= 0) {
			return playerRankDataTable_[0];
		} else if(rank >= playerRankDataTableNum_ && playerRankDataTableNum_ > 0) {
			return playerRankDataTable_[playerRankDataTableNum_-1];
		}
		rank--;
		return playerRankDataTable_[rank];
	}

	public int GetPlayerRankExpNow(int rank)
	{
		int value = 0;
		// Returns the total experience on row rank-1 for ranks 1 to count-1; rank 0 or below, and
		// the top rank or above, give 0. Example with 100 rows: rank 5 reads row 4 and rank 100
		// returns 0.
		if(rank <= 0 || rank >= playerRankDataTableNum_) {
			return value;
		} 
		rank--;
		value = playerRankDataTable_[rank].totalEXP;
		return value;

	}

	public int GetPlayerRankExpNext(int rank)
	{
		int value = 0;
		// Reads row rank, one row past the row GetPlayerRankExpNow reads, so rank 5 reads row 5. A
		// rank equal to the row count moves back to the last row, negative ranks or ranks above
		// the count give 0, and rank 0 reads row 0.
		if(rank < 0 || rank > playerRankDataTableNum_) {
			return value;
		} 

		if(rank >= playerRankDataTableNum_) {
			rank--;
		}
		value = playerRankDataTable_[rank].totalEXP;
		return value;
	}

	public int GetPlayerRankExpNowFromExp(int exp)
	{
		// Scans rows 1 to playerRankMax-1 for the first whose totalEXP is at least exp and returns
		// that row's rankID minus 1; with no match it returns 1. Example with totalEXP 0, 100 and
		// 250 on rankIDs 1, 2 and 3: exp 150 stops at row 2 and gives 2, exp 100 stops at row 1
		// and gives 1, and exp 300 finds nothing and gives 1. The loop bound is the highest
		// rankID, so rows are indexed as if rankIDs ran from 1 to the row count.
		int value = 1;
		for ( int i = 1; i < playerRankMax; i++) {
			if(playerRankDataTable_[i].totalEXP >= exp){
				value = playerRankDataTable_[i].rankID-1;
				break;
			}	
		}
		return value;
	}

	public int GetPlayerMaxRank()
	{
		return playerRankMax;
	}

	public void UpdateForcePekaGameFromAppVer(int now, int old )
	{
	}

	//セーブデータをロードライド関数.
	private void ConvertSaveData ()
	{
		// Moves columns from the "s_" format to the "sz_" format. For each column that has a file
		// name and an "s_" file, an existing "sz_" file means the old file is simply deleted.
		// Otherwise the value is carried over to the new format before the old file is deleted.
		string saveDataFileName = string.Empty;
		string oldSaveDataFilePath = string.Empty;
		string newSaveDataFilePath = string.Empty;
		
		foreach (SAVEDATACOLUMN sdc in Enum.GetValues(typeof ( SAVEDATACOLUMN ) ) ) {
			// ファイル名を取得
			saveDataFileName = this.AccessSaveDataFromSaveDataColumn ( sdc ).fileNmae;
			
			// ファイル名の存在確認を行う
			if ( string.IsNullOrEmpty ( saveDataFileName ) ) {
				continue;
			}

			// 前方一致暗号化されていないセーブデータ
			oldSaveDataFilePath = PlayerDataManager.GetSaveDataFilePath ( saveDataFileName );

			// 古いセーブデータが存在する場合のみ別方式に変換
			if ( System.IO.File.Exists ( oldSaveDataFilePath ) ) {
				
				// 新セーブデータのパス
				newSaveDataFilePath = PlayerDataManager.GetSaveDataFilePath ( saveDataFileName, true );

				// 新しい方式のセーブデータが存在する場合はなにもしない
				if ( System.IO.File.Exists ( newSaveDataFilePath ) ) {
					
					//	「s」フォルダからデータを削除する処理.
					SaveDataFileDelete ( sdc );

				} else {

					// ASSETBUNDLE is copied as decrypted raw bytes through
					// SaveDataManager.DataSaveWithZip. Other columns are read with DataLoadOld and
					// force-saved; DataLoadOld reads the file only while the cache holds the
					// sentinel, so a value already in memory is the one written.
					if ( sdc == SAVEDATACOLUMN.ASSETBUNDLE ) {
						SaveDataManager.Instance.DataSaveWithZip ( LoadFromBinaryFileToBytes ( oldSaveDataFilePath ), saveDataFileName, newSaveDataFilePath );
						
					} else {
						// ZIP -> Header -> Saveを行い、古いセーブデータを取得
						object oldSaveData = this.DataLoadOld ( sdc );

						// 古いファイル名を参照してセーブする。
						this.DataSaveWithHeaderZip ( sdc, oldSaveData, true );
					}

					//	「s」フォルダからデータを削除する処理.
					SaveDataFileDelete ( sdc );
				}
			}
		}
	}

	public void UpdateRaidPoint ( int point, int max, int restSec, int chargeSec, string baseDate )
	{
		// Writes element 0 of playerdatalist, which must already exist. baseDate is kept both as
		// text and as a value from DateTime.Parse, which throws on unreadable text after the other
		// fields are already written.
		playerdatalist [ 0 ] .raid_point				= point;
		playerdatalist [ 0 ] .raid_point_max			= max;
		playerdatalist [ 0 ] .raid_point_rest_sec		= restSec;
		playerdatalist [ 0 ] .raid_point_charge_sec	= chargeSec;
		playerdatalist [ 0 ] .raid_point_base_date		= baseDate;
		playerdatalist [ 0 ] .raid_point_standard_date	= DateTime.Parse( baseDate );
	}

	public void UpdateRaidPoint ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		
		// Takes the five raid fields from the JSON and delegates; a value that fails int.Parse
		// throws before anything is written.
		int raidPoint			= int	.Parse (json.GetField ( "user_raid_point" )			.ToString ());
		int raidPointMax		= int	.Parse (json.GetField ( "user_raid_point_max" )		.ToString ());
		int raidPointRestSec	= int	.Parse (json.GetField ( "user_rp_rest_sec" )			.ToString ());
		int raidPointChargeSec	= int	.Parse (json.GetField ( "user_rp_charge_sec" )		.ToString ());
		string dateString 		= 				json.GetField ( "user_rp_base_date" )		.ToString ();

		this.UpdateRaidPoint ( raidPoint, raidPointMax, raidPointRestSec, raidPointChargeSec, dateString );
	}

	public void UpdateUserId ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		// The id arrives as the JSON number and is saved in its text form in the string user id
		// column; PlayerDataManagerUpdate later turns it back into an int with int.Parse.
		this.SaveUserId ( json.n.ToString() );
	}

	public void UpdateUserPass ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		// Saves the JSON string value; the install and migrate updaters below follow the same
		// pattern for their own columns.
		this.SaveUipw ( json.str );
	}
	public int ThemeId{
		get{
			return themeId;
		}
		set{ 
			themeId = value;
		}
	}
	
	public void UpdateThemeId ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		// Stores the JSON number cast to int in memory only; unlike the id and passwords, it is
		// not saved to disk.
		this.themeId = (int)json.n;
	}

	public void UpdateInstallPw ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		this.SaveInstallPw ( json.str );
	}

	public void UpdateMigrateId ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		this.SaveMigrateId ( json.str );
	}

	public void UpdateMigratePw ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		this.SaveMigratePw ( json.str );
	}
	
	public void UpdatePortalPoint ( JSONObject json )
	{
		if (json == null) {
			return;
		}
		
		// Updates the profile held by Player directly, and nothing is saved to disk.
		this.Player.PortalPoint = (int)json.n;
	}
}
