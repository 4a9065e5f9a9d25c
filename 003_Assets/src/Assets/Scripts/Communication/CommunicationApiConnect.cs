/*
 * Builds the URL for each game-server or master-server web API and runs the request as a nested
 * coroutine through the WwwConnectManager singleton. Each call passes the stored
 * CommunicationManager, a WEBAPI_TYPE tag and a parser type. Create the component with
 * AddComponentTo so that cManager is set before any request method runs. A caller runs a returned
 * IEnumerator as a coroutine, and it finishes when the nested Connect coroutine finishes. Methods
 * that take no argument send string.Empty as the request data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


// 各種WebAPIに接続を行うクラス
public class CommunicationApiConnect : MonoBehaviour
{
	// API通信クラス
	private CommunicationManager cManager;

	private void Start()
	{

	}

	// 更新.
	private void Update()
	{

	}

	// GameObjectにこのクラスをアタッチする.
	public static CommunicationApiConnect AddComponentTo(GameObject gameObject, CommunicationManager cObj)
	{
		// AddComponent adds a new instance on every call, so calling this twice on one GameObject
		// leaves two components, each with its own cManager.
		CommunicationApiConnect script = gameObject.AddComponent<CommunicationApiConnect>();

		// Only this factory assigns cManager, so a component added directly with AddComponent
		// passes a null manager into every Connect call.
		script.cManager = cObj;

		// The returned instance is the one whose StartCoroutine hosts the nested requests, so its
		// GameObject must stay active until they finish.
		return script;
	}

	#region GameServer

	// 年齢確認(GameServer)
	public IEnumerator AgeVerificationConnect(string sendData)
	{
		// The WEBAPI_TYPE value and the Parse type argument are passed as a pair, so changing one
		// without the other pairs this endpoint with the wrong tag or parser.
		WEBAPI_TYPE webapi = WEBAPI_TYPE.AGE_VERIFICATION;

		// URL
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/user/age/verification";

		// Yielding StartCoroutine makes this enumerator wait until Connect completes, so code
		// placed after this yield would run only after the response has been handled.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseAgeVerification>(cManager, webapi, url, sendData));
	}

	// ユーザーベース取得(GameServer)
	public IEnumerator GetUserBaseConnect(string sendData)
	{
		// Like the age check, this stores the type in a local before the call, while the later
		// methods pass the enum inline; the two forms are equivalent.
		WEBAPI_TYPE webapi = WEBAPI_TYPE.GET_USERBASE;

		// URL
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/user/get";

		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseGetUserBase>(cManager, webapi, url, sendData));
	}

	#endregion

	#region MasterServer

	// 生存確認(新仕様)
	public IEnumerator CheckConnect( string sendData )
	{
		// Master-server endpoints use SERVER_PATH and .php scripts, while the rest use
		// GAME_SERVER_PATH, so each base path must name its own host.
		string url = GlobalDataManager.SERVER_PATH + "api/check.php";

		// The relative path is appended with no separator, so the base must end with a slash: base
		// "X/" gives "X/api/check.php", while base "X" would give "Xapi/check.php".
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseCheck>(cManager, WEBAPI_TYPE.CHECK, url, sendData ));
	}

	// コードコンバート(新仕様)
	public IEnumerator ConvertConnect( string sendData )
	{
		string url = GlobalDataManager.SERVER_PATH + "api/convert.php";

		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseConvert>(cManager, WEBAPI_TYPE.CONVERT, url, sendData ));
	}
	
	// イニシャライズ(新仕様)
	public IEnumerator InitializeConnect(string sendData)
	{
		string url = GlobalDataManager.SERVER_PATH + "api/initialize.php";

		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseInitialize>(cManager, WEBAPI_TYPE.INITIALIZE, url, sendData ));
	}

	// アップデート(新仕様)
	public IEnumerator UpdateConnect()
	{
		string url = GlobalDataManager.SERVER_PATH + "api/update.php";

		// The update request sends an empty body, so whatever it returns depends only on the URL
		// and on anything Connect adds itself.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseUpdate>(cManager, WEBAPI_TYPE.UPDATE, url, string.Empty ));
	}

	#endregion

	#region GameServer2

	// ユーザー情報取得・新規生成
	public IEnumerator UserMigrateConnect(string sendData)
	{

		// URL
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/user/migrate";

		// This is the only game-server method here whose comment says it can create a new user as
		// well as fetch one.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseUserMigrate>(cManager, WEBAPI_TYPE.USER_MIGRATE, url, sendData));
	}

	// ブート
	public IEnumerator UserBootConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/user/boot";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseUserBoot>(cManager, WEBAPI_TYPE.USER_BOOT, url, sendData));
	}

	// アイテム使用
	public IEnumerator ItemUseConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/item/use";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseItemUse>(cManager, WEBAPI_TYPE.ITEM_USE, url, sendData));
	}

	// プレゼント受取り
	public IEnumerator PresentReceiveConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/present/receive";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParsePresentReceive>(cManager, WEBAPI_TYPE.PRESENT_RECEIVE, url, sendData));
	}

	// シリアル入力
	public IEnumerator SerialInputConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/serial/input";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseSerialInput>(cManager, WEBAPI_TYPE.SERIAL_INPUT, url, sendData));
	}

	// 実績リスト取得
	public IEnumerator AchievementListConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/achievement/list";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseAchievementList>(cManager, WEBAPI_TYPE.ACHIEVEMENT_LIST, url, sendData));
	}

	// 課金商品リスト取得
	public IEnumerator ShopListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/shop/list";
		
		// The shop list takes no data, so the request carries string.Empty, as with the other list
		// calls.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseShopList>(cManager, WEBAPI_TYPE.SHOP_LIST, url, string.Empty));
	}

	// 課金商品購入リスト取得
	public IEnumerator ShopPurchaseConnect(string sendData)
	{
		//課金し終わったタイミングでユーザーが強制終了した場合、次回ログイン時、レシート送信タイミングを待って欲しいので、
		//送信前に、isSendReceiptNowをTrueにしておく。　Save()後、正常終了ならFalseになる。
		
		Singleton<PaymentControlManager>.Instance.saveData.isSendReceiptNow = true;
		// The flag is written to storage before the request starts, so it survives even if the app
		// ends while the purchase request is in flight. This method never clears it.
		Singleton<PaymentControlManager>.Instance.Save();
		
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/shop/purchase";
		
		// The purchase data is sent only after the save call returns, which keeps the saved flag
		// set before any receipt leaves the device.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseShopPurchase>(cManager, WEBAPI_TYPE.SHOP_PURCHASE, url, sendData));
	}

	// ミッションリスト取得
	public IEnumerator MissionListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/mission/list";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseMissionList>(cManager, WEBAPI_TYPE.MISSION_LIST, url, string.Empty));
	}

	// イシンゲーム開始
	public IEnumerator IngameStartConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/ingame/start";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseIngameStart>(cManager, WEBAPI_TYPE.INGAME_START, url, sendData));
	}

	// イングームリザルト
	public IEnumerator IngameResultConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/ingame/result";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseIngameResult>(cManager, WEBAPI_TYPE.INGAME_RESULT, url, sendData));
	}

	// キャラクターリスト取得
	public IEnumerator CharacterListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/character/list";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseCharacterList>(cManager, WEBAPI_TYPE.CHARACTER_LIST, url, string.Empty));
	}

	// ガチャリスト取得
	public IEnumerator GachaListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/gacha/photo/list";
		
		// The gacha list and exec endpoints both sit under gacha/photo, so only photo gacha is
		// reached from this class.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseGachaList>(cManager, WEBAPI_TYPE.GACHA_LIST, url, string.Empty));
	}

	// フォトガチャ実行
	public IEnumerator GachaPhotoExeConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/gacha/photo/exec";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParsePhotoGacha>(cManager, WEBAPI_TYPE.GACHA_PHOTO_EXE, url, sendData));
	}

	// チュートリアルセット
	public IEnumerator TutorialSetConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/tutorial/set";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseTutorialSet>(cManager, WEBAPI_TYPE.TUTORIAL_SET, url, sendData));
	}

	// プレゼントリスト取得
	public IEnumerator PresentListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/present/list";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParsePresentList>(cManager, WEBAPI_TYPE.PRESENT_LIST, url, string.Empty));
	}

	// アイテムリスト取得
	public IEnumerator ItemListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/item/list";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseItemList>(cManager, WEBAPI_TYPE.ITEM_LIST, url, string.Empty));
	}

	// リソースバージョン取得
	public IEnumerator ResourceVersionConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/client/ver";
		
		// The resource version request sends no data.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseResourceVersion>(cManager, WEBAPI_TYPE.RESOURCE_VERSION, url, string.Empty));
	}

	// イングームリタイア
	public IEnumerator IngameRetireConnect(string sendData)
	{
		// A retire posts to the ingame/gameover path and is parsed by ParseIngameRetire.
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/ingame/gameover";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseIngameRetire>(cManager, WEBAPI_TYPE.INGAME_RETIRE, url, sendData));
	}

	// 特別ストレスケア
	public IEnumerator ExStressCareConnect(string sendData)
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/character/exstresscare";
		
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseExStressCare>(cManager, WEBAPI_TYPE.EX_STRESS_CARE, url, sendData));
	}

	// アセットバンドルリスト情報取得
	public IEnumerator AssetBundleListConnect()
	{
		string url = GlobalDataManager.GAME_SERVER_PATH + "api/resource/check";
		
		// The asset bundle list comes from resource/check with an empty body, and its parsed
		// result goes through the same Connect path as every other call.
		yield return StartCoroutine(WwwConnectManager.Instance.Connect<ParseAssetBundleList>(cManager, WEBAPI_TYPE.ASSET_BUNDLE_LIST, url, string.Empty));
	}

	#endregion
}
