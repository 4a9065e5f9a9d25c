/*
 * Routes each parsed server response section to the data manager that owns it. SetDataToManager is
 * a coroutine: it maps the section's JSON id to a ParseKeys value, stops at once when the section
 * has no JSON object, and otherwise passes that object to one manager method chosen by the key.
 * Most cases finish in the same frame; RESULT_DATA alone waits for an asset bundle database update
 * before the coroutine ends. Keys without a case, and cases that only break, leave every manager
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Needs to be a MonoBehaviour because the RESULT_DATA case calls StartCoroutine, which is a
/// component method.
/// </summary>
class SetParseDataToManager : MonoBehaviour {

	public IEnumerator SetDataToManager(ParseSetting ps, List<ParseSetting> psList, string calledBy, ParseSetting basePs) {
		ParseKeys Keys = ParseKeysString.Conv(ps.GetJsonId);
		// ReferenceEquals tests for a real null reference, bypassing any == overload on the JSON
		// type; a missing section ends the coroutine without touching any manager.
		if(object.ReferenceEquals(ps.GetJsonObject, null)){
			yield break;
		}

        switch (Keys) {
        case ParseKeys.USER_BASE://ユーザー基本情報
            Singleton<PlayerDataManager>.Instance.PlayerDataManagerUpdate(ps.GetJsonObject);
            break;
        // TOLL_MEDAL_LIST and PRESENT_DATA are recognised but change no manager state.
        case ParseKeys.TOLL_MEDAL_LIST://通行料一覧
			break;
		case ParseKeys.PRESENT_DATA://プレゼント
			break;
        // ID and PP_ID share one handler, so both store their value through UpdateUserId.
        case ParseKeys.ID://ユーザーid（ワンタイム文字列
        case ParseKeys.PP_ID:
            Singleton<PlayerDataManager>.Instance.UpdateUserId(ps.GetJsonObject);
            break;
        case ParseKeys.PASS://パスワード
            Singleton<PlayerDataManager>.Instance.UpdateUserPass(ps.GetJsonObject);
            break;
        case ParseKeys.THEME_ID://テーマ
            Singleton<PlayerDataManager>.Instance.UpdateThemeId(ps.GetJsonObject);
            break;
        case ParseKeys.INSTALL_PW://インストール証明
            Singleton<PlayerDataManager>.Instance.UpdateInstallPw(ps.GetJsonObject);
            break;
        case ParseKeys.MIGRATE_ID://機種変更ID
            Singleton<PlayerDataManager>.Instance.UpdateMigrateId(ps.GetJsonObject);
            break;
        case ParseKeys.MIGRATE_PW://機種変更PW
            Singleton<PlayerDataManager>.Instance.UpdateMigratePw(ps.GetJsonObject);
            break;
        case ParseKeys.SHOP_LIST://ストア一覧
            Singleton<ShopDataManager>.Instance.UpdateShopList(ps.GetJsonObject);
            break;
        case ParseKeys.SUPPORT_CHARACTER://支援キャラクター一覧
            Singleton<CharacterDataManager>.Instance.CharacterManagerUpdate(ps.GetJsonObject);
            break;
        case ParseKeys.USER_BOX://所持カウンセラー
            Singleton<BoxDataManager>.Instance.UpdateBoxDatas(ps.GetJsonObject);
            break;
        case ParseKeys.USER_ITEM://所持アイテム
            Singleton<ItemDataManager>.Instance.UpdateUserItems(ps.GetJsonObject);
            break;
        // USER_PHOTO rebuilds all photobook data from the master and drops gacha flags set by
        // GACHA_LIST, so when both arrive together, GACHA_LIST must be applied after this one to
        // keep them.
        case ParseKeys.USER_PHOTO://所持フォトブック
            Singleton<PhotoDataManager>.Instance.UpdatePhotoDatas(ps.GetJsonObject);
            break;
        case ParseKeys.USER_MEDAL://スタンプ（実績の解除バッチ
            Singleton<MedalDataManager>.Instance.UpdateUserMedals(ps.GetJsonObject);
            break;
        case ParseKeys.USER_MISSION://ユーザーミッション
            Singleton<MissionDataManager>.Instance.UpdateUserMissionData(ps.GetJsonObject);
            break;
        case ParseKeys.ITEM_LIST://アイテム発動
            // ITEM_LIST goes to UpdateUserItem, a different method from the UpdateUserItems used
            // for USER_ITEM.
            Singleton<ItemDataManager>.Instance.UpdateUserItem(ps.GetJsonObject);
            break;
        case ParseKeys.ITEM_THERAPY://配信アイテム発動
            Singleton<CharacterDataManager>.Instance.ExecTherapy(ps.GetJsonObject);
            break;
        case ParseKeys.ITEM_DRONE://移動アイテム発動
            Singleton<MissionDataManager>.Instance.ExecDorone(ps.GetJsonObject);
            break;
        case ParseKeys.ACHIEVE_MEDAL://実績
            Singleton<MedalDataManager>.Instance.UpdateAchieveMedals(ps.GetJsonObject);
            break;
        case ParseKeys.PORTAL_POINT://ポータルポイント
            Singleton<PlayerDataManager>.Instance.UpdatePortalPoint(ps.GetJsonObject);
            break;
        //■ステージ一覧
        case ParseKeys.STAGE_LIST:
            // Stage data is built together with the area and mission lists taken from basePs,
            // which is why AREA_LIST and MISSION_LIST do nothing on their own below.
            Singleton<MissionDataManager>.Instance.UpdateMissionDatas(ps.GetJsonObject, basePs.GetOneJsonObject(ParseKeys.AREA_LIST), basePs.GetOneJsonObject(ParseKeys.MISSION_LIST));
            break;
        case ParseKeys.AREA_LIST:
            break;
        case ParseKeys.MISSION_LIST:
            break;
        case ParseKeys.MODIFY_STAGE:
            break;
        //■エリア一覧
        case ParseKeys.MODIFY_AREA:
            Singleton<MissionDataManager>.Instance.ModifyAreaData(ps.GetJsonObject);
            break;
        //■ミッション一覧
        case ParseKeys.MODIFY_MISSION:
            Singleton<MissionDataManager>.Instance.ModifyMissionData(ps.GetJsonObject);
            break;
        //フォトブック
        case ParseKeys.MODIFY_PHOTO:
            // MODIFY_PHOTO overlays levels and also fills the acquisition result list used for
            // display, which USER_PHOTO does not do.
            Singleton<PhotoDataManager>.Instance.UpdateUserPhotoData(ps.GetJsonObject);
            break;
        //■ストレスケアステージ
        case ParseKeys.TEMP_STRESS_CARE:
            break;
        case ParseKeys.HOMEBANNER_LIST:
            Singleton<PlayerDataManager>.Instance.HomeBannerListManagerUpdate(ps.GetJsonObject);
            break;
        //■ガチャ一覧
        case ParseKeys.GACHA_LIST:
            // Gacha data only attaches to StagePhoto entries already present, so this relies on
            // USER_PHOTO having been processed earlier.
            Singleton<PhotoDataManager>.Instance.UpdateGachaList(ps.GetJsonObject);
            break;
        //■ミッション開始
        case ParseKeys.MISSION_START://■ミッション開始
            Singleton<MissionDataManager>.Instance.UpdateStartData(ps.GetJsonObject);
            break;
        //■ミッションリザルト
        case ParseKeys.MISSION_RESULT:
            Singleton<MissionDataManager>.Instance.UpdateResultData(ps.GetJsonObject);
            break;
        //■ミッション内リザルト
        case ParseKeys.INGAME_RESULT:
            Singleton<MissionDataManager>.Instance.UpdateIngameResult(ps.GetJsonObject);
            break;
        //■アイテム個別
        case ParseKeys.SERIAL_DATA:
            Singleton<ItemDataManager>.Instance.UpdateSerialItem(ps.GetJsonObject);
            break;
        //■ユーザー情報更新
        case ParseKeys.MODIFY_USER_BASE:
            Singleton<PlayerDataManager>.Instance.ModifyUserBase(ps.GetJsonObject);
            break;
        //■実機認証
        case ParseKeys.USER_VERIFICATION:
            Singleton<PlayerDataManager>.Instance.ModifyVerification(ps.GetJsonObject);
            break;
        //■リソースバージョン
        case ParseKeys.RES_VER:
            Singleton<GlobalDataManager>.Instance.SetServerResVer(ps.GetJsonObject);
            break;
        //■アプリバージョン
        case ParseKeys.APP_VER:
            Singleton<GlobalDataManager>.Instance.SetServerAppVer(ps.GetJsonObject);
            break;
		case ParseKeys.RESULT_DATA:
            // The only awaited case: yield return on the nested coroutine holds this coroutine
            // until the asset bundle update finishes. Its input is the section's resource field,
            // not the whole object.
            yield return StartCoroutine(Singleton<AssetBundleDataManager>.Instance.AssetBundleDbDataUpdate(ps.GetJsonObject.GetField("resource")));
            break;
		case ParseKeys.USER_TUTORIAL://チュートリアル
			Singleton<TutorialDataManager>.Instance.UpdateTutorialData(ps.GetJsonObject);
			break;
		case ParseKeys.COMPLETE_MEDAL://履歴
        	Singleton<MedalDataManager>.Instance.UpdateCompleteMedals(ps.GetJsonObject);
			break;
		case ParseKeys.NEW_MEDAL://未達成
        	Singleton<MedalDataManager>.Instance.UpdateNewMedals(ps.GetJsonObject);
			break;
        case ParseKeys.MODIFY_PURCHASE:
            Singleton<PlayerDataManager>.Instance.UpdatePurchaseData(ps.GetJsonObject);
            break;
        //■新ステージ開放
        case ParseKeys.RELEASE_SP_AREA:
            Singleton<MissionDataManager>.Instance.UpdateSpAreaFlag(ps.GetJsonObject);
            break;
        //■アイテム配布
        case ParseKeys.GIVEN_ITEM:
            Singleton<ItemDataManager>.Instance.UpdateUserGivenItem(ps.GetJsonObject);
            break;
        //■アイテム配布（ミッション結果）
        case ParseKeys.RESULT_GIVEN_ITEM:
            Singleton<ItemDataManager>.Instance.UpdateUserResultGivenItem(ps.GetJsonObject);
            break;
        }
		
		// Ends the coroutine after the single dispatched update.
		yield break;
	}
}
