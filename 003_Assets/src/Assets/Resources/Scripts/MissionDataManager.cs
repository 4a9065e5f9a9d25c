/*
 * Keeps the mission screen's data: stages, event areas, the user's per-mission clear records, and
 * the latest mission start and result payloads. It builds them from server JSON plus master rows
 * from MasterDataManager. UpdateMissionDatas rebuilds in a fixed order: stages first, then areas
 * (placed under their stage, or in the event list when the type is above 10), then missions placed
 * under areas. Area clear counts are copied from userMissionList while areas are built, so the
 * user records must be loaded before UpdateMissionDatas for those counts to be filled. Result
 * handling is spread over several calls that write into resultData. Drone and special-area updates
 * change the stored areas and stages in place.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MissionDataManager : Singleton<MissionDataManager>
{
	/**
	 ******マスターデータからのデータ******
	 */
	private List<StageData> allStageData = new List<StageData>();

	/// <summary>
	/// Holds areas whose server type is above 10; these belong to no StageData.
	/// GetAreaDataFromAreaId searches here when the area's master type is above 10.
	/// </summary>
	private List<AreaData> allEventAreaData = new List<AreaData>();

	/**
	 ******Jsonデータからのデータ******
	 */
	private StartData startData = new StartData();

	/// <summary>
	/// UpdateResultData replaces this object. UpdateIngameResult, ModifyAreaData and
	/// ModifyMissionData write into whatever instance is current, so their values join the result
	/// that UpdateResultData built last.
	/// </summary>
	private ResultData resultData = new ResultData();

	private List<int> areaIdList = new List<int>();		//スペシャルエリア開放フラグ取得APIから作成されるAreaIdのリスト。任務リスト画面でスペシャルエリア開放判定に使用する。

	/// <summary>
	/// Holds at most one entry per MissionId when it is filled only through _UpdateUserMissionData,
	/// which updates a matching entry in place. UpdateAllUserMissionData rebuilds the whole list
	/// from its payload.
	/// </summary>
	private List<UserMission> userMissionList = new List<UserMission>();	//ユーザの全任務クリアデータリスト

	/// <summary>
	/// 任務コアシステム
	/// </summary>
	public MissionCoreManager Core { get; set; }

	/// <summary>
	/// 任務ADVシステム
	/// </summary>
	public MissionAdvManager Adv { get; set; }

	/// <summary>
	/// 任務リストを強制的に初期化するかFLAG
	/// </summary>
	public bool IsForceReloadMissionList { get; set; }

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// コアシステム追加
		Core = gameObject.AddComponent<MissionCoreManager>();
		// Both managers are added as components of this same GameObject, so they go away with it.
		// Core and Adv are null until Awake has run.
		Adv = gameObject.AddComponent<MissionAdvManager>();
	}

	#region getter
	/// <summary>
	/// These getters return the live lists and objects held here, so a caller that changes them
	/// changes this manager's state.
	/// </summary>
	public List<StageData> AllStageData { get { return allStageData; } }
	public List<AreaData> AllEventAreaData { get { return allEventAreaData; } }
	public StartData StartData { get { return startData; } }
	public ResultData ResultData { get { return resultData; } }

	public StageData GetStageData(int stageId)
	{
		// Linear search that returns null when no loaded stage has this ID.
		return allStageData.Find((StageData stage) => stage.StageId == stageId);
	}

	public void SortStageData()
	{
		// Sorts ascending by StageId using the difference as the comparison; for IDs 3 and 1 it
		// gives 2, so stage 1 comes first.
		allStageData.Sort((StageData a, StageData b) => { return a.StageId - b.StageId; });
	}

	public StageData GetStageDataFromAreaId(int areaId)
	{
		// The stage is found through the area master; an unknown area maps to stage ID 0 and so
		// matches only a stage whose ID is 0.
		return allStageData.Find((StageData stage) => stage.StageId == GetStageIdFromAreaId(areaId));
	}

	public AreaData GetAreaDataFromAreaId(int areaId)
	{
		// イベント(アジール内：10x)エリアの場合
		if (_IsEventArea(areaId))
		{
			// An area is routed here only if its master row says type above 10; an area with no
			// master row is treated as a normal area and looked up under its stage.
			return allEventAreaData.Find((AreaData area) => area.AreaId == areaId);
		}

		// 通常エリアの場合
		StageData stageData = GetStageDataFromAreaId(areaId);
		// Returns null when the area's stage is unknown or not loaded.
		if (stageData == null)
			return null;

		return stageData.GetAreaData(areaId);

	}

	/// <summary>
	/// Resolves in three hops: mission master to area ID, area ID to the loaded AreaData, then the
	/// mission that _SetMissionList registered in that area; a miss at any hop returns null.
	/// </summary>
	public MissionData GetMissionData(int missionId)
	{
		int areaId = GetAreaIdFromMissionId(missionId);
		// 0 is the value GetAreaIdFromMissionId returns for a mission missing from the master.
		if (areaId == 0)
			return null;

		AreaData areaData = GetAreaDataFromAreaId(areaId);
		if (areaData == null)
			return null;

		return areaData.GetMission(missionId);
	}

	public UserMission GetUserMission(int missionId)
	{
		// Returns the first record with this ID, or null if the user has no record for the
		// mission.
		return userMissionList.Find((UserMission mission) => mission.MissionId == missionId);
	}

	/// <summary>
	/// A clear type counts as reached when its counter is above 0; a mission with no user record
	/// gives false. Any type other than FAIL or NORMAL reads BestClearNum. Example: BestClearNum 2
	/// and NormalClearNum 0 give true for BEST and false for NORMAL.
	/// </summary>
	public bool IsClearMission(int missionId, MissionClearType type)
	{
		UserMission userMission = GetUserMission(missionId);
		if (userMission == null)
			return false;

		if (type == MissionClearType.FAIL)
			return userMission.FailNum > 0 ? true : false;
		else if (type == MissionClearType.NORMAL)
			return userMission.NormalClearNum > 0 ? true : false;
		else
			return userMission.BestClearNum > 0 ? true : false;
	}

	/// <summary>
	/// Counts the records in the area that have at least one clear of the given type. The first
	/// pass filters by AreaId; the second passes each ID back through IsClearMission, which looks
	/// the record up again, so if an ID appears twice the first record's counters decide.
	/// </summary>
	private int _GetUserClearNumInArea(int areaId, MissionClearType type)
	{
		int retNum = 0;

		List<UserMission> userMissionInAreaList = new List<UserMission>();
		foreach (UserMission userMission in userMissionList)
		{
			if (userMission.AreaId == areaId)
			{
				userMissionInAreaList.Add(userMission);
			}
		}

		foreach (UserMission userMission in userMissionInAreaList)
		{
			if (IsClearMission(userMission.MissionId, type))
				retNum++;
		}

		return retNum;
	}

	/// <summary>
	/// Uses the same area filter but fills all three counts in one pass. Each count is independent,
	/// so one mission can add to several. Example: records with (best 1, normal 3, fail 0) and
	/// (best 0, normal 0, fail 2) give best 1, normal 1, fail 1.
	/// </summary>
	private void _GetUserClearNumInArea(int areaId, out int best, out int normal, out int fail)
	{
		best = 0;
		normal = 0;
		fail = 0;

		List<UserMission> userMissionInAreaList = new List<UserMission>();
		foreach (UserMission userMission in userMissionList)
		{
			if (userMission.AreaId == areaId)
			{
				userMissionInAreaList.Add(userMission);
			}
		}

		foreach (UserMission userMission in userMissionInAreaList)
		{
			if (IsClearMission(userMission.MissionId, MissionClearType.BEST))
				best++;
			if (IsClearMission(userMission.MissionId, MissionClearType.NORMAL))
				normal++;
			if (IsClearMission(userMission.MissionId, MissionClearType.FAIL))
				fail++;
		}
	}
	#endregion

	#region 初期化
	/// <summary>
	/// 任務マスターデータを解析する
	/// </summary>
	/// <param name="stageList"></param>
	/// <param name="areaList"></param>
	/// <param name="missionList"></param>
	public void UpdateMissionDatas(JSONObject stageList, JSONObject areaList, JSONObject missionList)
	{
		// A null argument returns before the clears, so the data already loaded stays as it was.
		if (stageList == null || areaList == null || missionList == null) return;

		//allStageDataとallEventAreaDataのクリアを行っているのは、ゲーム起動後にapp_misssion_list_getが複数回呼ばれるケースがあるため
		allStageData.Clear();
		allEventAreaData.Clear();

		// Order matters: _SetAreaList finds stages in allStageData, and _SetMissionList finds
		// areas through GetAreaDataFromAreaId, which needs both the stages and the event list.
		// User mission records are not cleared by this method.
		_SetStageList(stageList);
		_SetAreaList(areaList);
		_SetMissionList(missionList);

		// Runs last so that CalcAchievement sees the areas and missions just attached.
		SetStageAchievement();
	}

	/// <summary>
	/// ユーザの全クリアデータを解析する
	/// </summary>
	/// <param name="json"></param>
	public void UpdateAllUserMissionData(JSONObject json)
	{
		// The list is cleared before the JSON check, so a rejected payload leaves it empty rather
		// than holding old records.
		userMissionList.Clear();

		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject userMissionListObj = (JSONObject)json.list[i];

			UserMission userMission = new UserMission();
			// Every element adds a new entry, so a payload that repeats an ID gives duplicate
			// entries. Each value is parsed from its field's text, so text that is not an integer
			// throws.
			userMission.MissionId = Int32.Parse(userMissionListObj.GetField("mission_id").ToString());
			userMissionList.Add(_SetUserMission(userMission, userMissionListObj));
		}
	}

	/// <summary>
	/// ミッションのクリアしたかどうかのデータを作成する
	/// </summary>
	/// <param name="json"></param>
	public void UpdateUserMissionData(JSONObject json)
	{
		// Unlike UpdateAllUserMissionData this merges: records that are not in the payload are
		// kept.
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject userMissionListObj = (JSONObject)json.list[i];

			_UpdateUserMissionData(userMissionListObj);
		}
	}

	//exec_doroneの戻り値から作る
	private void _UpdateUserMissionData(JSONObject json)
	{
		int missionId = Int32.Parse(json.GetField("mission_id").ToString());
		// An existing record is overwritten in place; otherwise a new one is appended, so this
		// call never adds a second record for a known ID.
		UserMission tgtUserMission = userMissionList.Find((UserMission m) => m.MissionId == missionId);

		if (tgtUserMission != null)
			_SetUserMission(tgtUserMission, json);
		else
		{
			tgtUserMission = new UserMission();
			tgtUserMission.MissionId = missionId;
			userMissionList.Add(_SetUserMission(tgtUserMission, json));
		}
	}

	/// <summary>
	/// Stageデータを作成する
	/// </summary>
	/// <param name="stageList"></param>
	/// <returns></returns>
	private void _SetStageList(JSONObject stageList)
	{
		for (int i = 0; i < stageList.list.Count; i++)
		{
			JSONObject stageObj = (JSONObject)stageList.list[i];

			// Each value is parsed from the field's text, so a non-numeric value throws and stops
			// the whole rebuild part way.
			int stageId = Int32.Parse(stageObj.GetField("stage_id").ToString());
			int investigateRate = Int32.Parse(stageObj.GetField("investigate_rate").ToString());
			float aveAreaStress = float.Parse(stageObj.GetField("ave_area_stress").ToString());

			allStageData.Add(_MakeStageData(stageId, investigateRate, aveAreaStress));
		}
	}

	private StageData _MakeStageData(int stageId, int investigateRate, float aveAreaStress)
	{
		StageData stageData = new StageData();

		stageData.StageId = stageId;

		StageMaster stageMaster = Singleton<MasterDataManager>.Instance.GetStageMaster(stageData.StageId);
		// A stage without a master row is still added, with an empty name.
		stageData.StageName = (stageMaster == null) ? string.Empty : stageMaster.name_ja;

		stageData.InvestigateRate = investigateRate;
		stageData.AveAreaStress = aveAreaStress;

		// Each stage built here is marked unlocked, whatever the payload says.
		stageData.IsUnlocked = true;

		return stageData;
	}

	/// <summary>
	/// areaデータを作成する
	/// </summary>
	/// <param name="areaList"></param>
	/// <returns></returns>
	private void _SetAreaList(JSONObject areaList)
	{
		// Areas with type 10 or below go under their stage, and are skipped when that stage is not
		// loaded. Areas with type above 10 go to the event list, with no stage check.
		for (int i = 0; i < areaList.list.Count; i++)
		{
			JSONObject areaObj = (JSONObject)areaList.list[i];

			// stage_idを取得
			int stageId = Int32.Parse(areaObj.GetField("stage_id").ToString());

			// Area Type を取得
			int areaType = Int32.Parse(areaObj.GetField("type").ToString());

			// area_idを取得
			int areaId = Int32.Parse(areaObj.GetField("area_id").ToString());

			// 通常エリア
			if (areaType <= 10)
			{
				// エリア登録先となるステージを探す
				StageData stage = allStageData.Find((StageData s) => s.StageId == stageId);
				// An area whose stage is absent is dropped without notice, along with any missions
				// that point at it later.
				if (stage == null)
					continue;

				// エリアデータを解析し、所属ステージに登録する
				stage.SetAreaData(_GetAreaData(areaObj, areaId, areaType, stageId));
			}
			// イベントエリア
			else
			{
				allEventAreaData.Add(_GetAreaData(areaObj, areaId, areaType, stageId));
			}
		}
	}

	/// <summary>
	/// Missionデータを作成する
	/// </summary>
	/// <param name="missionList"></param>
	/// <returns></returns>
	private void _SetMissionList(JSONObject missionList)
	{
		// Only the mission ID is stored on the new MissionData. Missions whose area cannot be
		// found are skipped.
		for (int i = 0; i < missionList.list.Count; i++)
		{
			JSONObject missionObj = (JSONObject)missionList.list[i];

			int missionId = Int32.Parse(missionObj.GetField("mission_id").ToString());
			int areaId = Int32.Parse(missionObj.GetField("area_id").ToString());

			AreaData areaData = GetAreaDataFromAreaId(areaId);
			if (areaData != null)
			{
				MissionData missionData = new MissionData();
				missionData.MissionId = missionId;
				areaData.SetMission(missionData);
			}
		}
	}
	#endregion

	#region AreaData
	/// <summary>
	/// An area with no master row counts as a normal area. Type 10 gives false and type 11 gives
	/// true.
	/// </summary>
	private bool _IsEventArea(int areaId)
	{
		AreaMaster areaMaster = Singleton<MasterDataManager>.Instance.GetAreaMaster(areaId);
		if (areaMaster == null)
			return false;

		var areaType = areaMaster.type;
		if (areaType <= 10)
			return false;

		return true;
	}

	/// <summary>
	/// AreaDataにデータをセットする
	/// </summary>
	/// <param name="areaJson">サーバから取得する情報</param>
	/// <param name="areaType">コンテンツ(cn)に紐づいた型(10より大きい場合はアジール内エリア)</param>
	/// <param name="stageId">所属するステージ</param>
	/// <returns></returns>
	private AreaData _GetAreaData(JSONObject areaJson, int areaId, int areaType, int stageId)
	{
		AreaData areaData = new AreaData();

		// 取得用に先にエリアマスタを取得
		AreaMaster areaMaster = Singleton<MasterDataManager>.Instance.GetAreaMaster(areaId);
		// Without a master row this returns a default AreaData, which _SetAreaList still
		// registers.
		if (areaMaster == null)
		{
			return areaData;
		}

		int areaStress = Int32.Parse(areaJson.GetField("area_stress").ToString());
		// Any nonzero psychohazard value means true; only 0 means false.
		bool isPsychoHazard = Int32.Parse(areaJson.GetField("psychohazard").ToString()) == 0 ? false : true;

		areaData = _MakeAreaData(areaData, areaId, areaType, stageId, areaStress, isPsychoHazard);

		return areaData;
	}

	/// <summary>
	/// Combines three sources: the caller's server values, the area master's name, number and
	/// requirements, and clear counts from the user records already loaded.
	/// </summary>
	private AreaData _MakeAreaData(AreaData areaData, int areaId, int areaType, int stageId, int areaStress, bool isPsychoHazard)
	{
		// 取得用に先にエリアマスタを取得
		AreaMaster areaMaster = Singleton<MasterDataManager>.Instance.GetAreaMaster(areaId);
		if (areaMaster == null)
		{
			return areaData;
		}

		//////////////
		//サーバ値//
		areaData.AreaId = areaId;
		areaData.AreaName = areaMaster.name_ja;
		areaData.StageId = stageId;
		areaData.AreaNo = areaMaster.area_no;
		areaData.AreaStress = areaStress;
		areaData.IsPsychoHazard = isPsychoHazard;
		// AreaType is the value passed in from the server JSON, while the name and AreaNo come
		// from the master row.
		areaData.AreaType = areaType;

		//////////////
		//マスタ値//
		areaData.RequiredBestClear = areaMaster.condition_best;
		// The unlock requirements come from the master row and are stored next to the user's own
		// counts below.
		areaData.RequiredNormalClear = areaMaster.condition_normal;
		areaData.RequiredFail = areaMaster.condition_fail;

		//////////////
		//ローカル値//
		// ゲーム起動時にローカルサーバからmission_list_check(もしくはmission_list_logout)でユーザにクリアランクの情報が届くので、その値を格納する
		int bestClearNum, normalClearNum, failNum;
		// The counts are taken once, at build time. No method here refreshes them later, so
		// changes to user records after UpdateMissionDatas do not reach AreaData until the next
		// rebuild.
		_GetUserClearNumInArea(areaId, out bestClearNum, out normalClearNum, out failNum);
		areaData.BestClearNum = bestClearNum;
		areaData.NormalClearNum = normalClearNum;
		areaData.FailNum = failNum;

		//////////////
		//その他//
		areaData.IsUnlocked = true;

		return areaData;
	}
	#endregion

	#region MissionData
	/// <summary>
	/// MissionData(ユーザのクリアデータ)をセットする
	/// </summary>
	/// <param name="userMission"></param>
	/// <param name="json"></param>
	/// <returns></returns>
	private UserMission _SetUserMission(UserMission userMission, JSONObject json)
	{
		// Overwrites all five fields from the JSON and returns the same instance so callers can
		// pass it straight to Add; MissionId is set by the caller.
		userMission.BestClearNum = Int32.Parse(json.GetField("best_clear").ToString());
		userMission.NormalClearNum = Int32.Parse(json.GetField("normal_clear").ToString());
		userMission.FailNum = Int32.Parse(json.GetField("fail").ToString());
		userMission.StageId = Int32.Parse(json.GetField("stage_id").ToString());
		userMission.AreaId = Int32.Parse(json.GetField("area_id").ToString());

		return userMission;
	}
	#endregion

	#region StartData
	/// <summary>
	/// 任務開始させた際のカラノモリ通信開放フラグなどをセットする
	/// </summary>
	/// <param name="json"></param>
	public void UpdateStartData(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// The same startData instance is kept and only these two fields change.
		startData.KaranomoriReport = Int32.Parse(json.GetField("karanomori_report").ToString());
		// Any nonzero report value turns the communication flag on.
		startData.IsKaranomoriCommunication = (startData.KaranomoriReport == 0) ? false : true;
	}
	#endregion

	#region ResultData
	public void UpdateResultData(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// A fresh instance, so no field from the previous result carries over.
		resultData = new ResultData();

		//解禁サポーターID
		int unlockSupporterTmp = Int32.Parse(json.GetField("unlock_support_id").ToString());
		// An ID of zero or less becomes -1; for example 0 gives -1 and 5 stays 5.
		resultData.UnlockSupporter = (unlockSupporterTmp > 0) ? unlockSupporterTmp : -1;

		//クリア状態種類
		resultData.ClearType = Int32.Parse(json.GetField("clear_type").ToString());

		//初回クリアフラグ
		resultData.IsFirstClear = (Int32.Parse(json.GetField("first_clear").ToString()) == 1) ? true : false;

		//取得フォトID
		long getPhotoIdTmp = long.Parse(json.GetField("get_photo_id").ToString());
		// Same rule as the supporter ID: a photo ID of zero or less is stored as -1.
		resultData.GetPhotoId = (getPhotoIdTmp > 0) ? getPhotoIdTmp : -1;

		//解禁ステージID
		resultData.UnlockStageId = Int32.Parse(json.GetField("unlock_stage_id").ToString());

		//解禁エリアID
		resultData.UnlockAreaId = Int32.Parse(json.GetField("unlock_area_id").ToString());

		//解禁任務ID
		resultData.UnlockMissionId = Int32.Parse(json.GetField("unlock_mission_id").ToString());

		//カラノモリ状態
		resultData.KaranomoriStatus = Int32.Parse(json.GetField("karanomori_status").ToString());

		//出撃サポーターID
		resultData.SupportCharaId = Int32.Parse(json.GetField("support_charcter_id").ToString());

		//任務ID
		resultData.MissionId = Int32.Parse(json.GetField("mission_id").ToString());

		if (resultData.UnlockMissionId == 10010102)
		{
			// E-S-01(ミッションID10010102)クリア記録
			MetapsAnalyticsScript.TrackEvent("mission", "clear_s1");
		}

		if (resultData.UnlockMissionId == 10020101)
		{
			// E-S-10(ミッションID10020101)クリア記録
			MetapsAnalyticsScript.TrackEvent("mission", "clear_s10");
		}

		// 解放ミッションIDからレジューム情報を更新する
		// 任務を選択しつつ控休を実施した場合の対策
		if (resultData.UnlockMissionId != 0)
			Singleton<PlayerDataManager>.Instance.Player.MissionId = resultData.UnlockMissionId;
		else if (Singleton<MissionDataManager>.Instance.GetAreaDataFromAreaId(Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId(resultData.MissionId)) != null)
			Singleton<PlayerDataManager>.Instance.Player.MissionId = resultData.MissionId;

		// The mission name, area name, supporter English name and hazard figure are filled only
		// when the played mission has a master row. p_hazard_diff is ten times the value shown and
		// is divided by 10 and rounded to one decimal, away from zero at the midpoint; for example
		// 125 gives 12.5 and -37 gives -3.7.
		MissionMaster missionMaster = Singleton<MasterDataManager>.Instance.GetMissionMaster(resultData.MissionId);
		if (missionMaster != null)
		{
			//任務名
			resultData.MissionName = missionMaster.name_ja;

			//コンテンツ名
			resultData.AreaName = Singleton<MasterDataManager>.Instance.GetAreaMaster(missionMaster.area_id).name_ja;

			//サポーターの英語名
			resultData.SupporterNameEn = Singleton<CharacterDataManager>.Instance.GetSupportChara(missionMaster.accompany_character_id).NameEn;

			// 回避率差分(10倍値)
			int hazardDiff = Int32.Parse(json.GetField("p_hazard_diff").ToString());	//クライアント側で%にして取得する

			//　サイコハザードエリア
			// 四捨五入
			resultData.PsychoHazardNum = (float)Math.Round( (double)(hazardDiff / 10f), 1, MidpointRounding.AwayFromZero);
		}

		// プレイヤー情報
		_MakeResultCharacter(json);

		// サポーター情報
		_MakeResultSupportCharacter(json, resultData.SupportCharaId);

		// 次の任務開始時のために最終編成サポーターを更新する
		Singleton<PlayerDataManager>.Instance.Player.LastSupportChara = resultData.SupportCharaId;
		Singleton<PlayerDataManager>.Instance.SavePid("-1");
	}

	/// <summary>
	/// Records the player's before and after coefficients. The after values are also written onto
	/// the player's current coefficients.
	/// </summary>
	private void _MakeResultCharacter(JSONObject json)
	{
		resultData.ResultChara = new ResultCharacter();

		//素行
		resultData.ResultChara.ResultCrimeCoef.Old = Int32.Parse(json.GetField("p_crime_coef_before").ToString());
		//筋力
		resultData.ResultChara.ResultBodyCoef.Old = Int32.Parse(json.GetField("p_body_coef_before").ToString());
		//韜晦
		resultData.ResultChara.ResultIntelliCoef.Old = Int32.Parse(json.GetField("p_intelli_coef_before").ToString());
		//精神力
		resultData.ResultChara.ResultMentalCoef.Old = Int32.Parse(json.GetField("p_mental_coef_before").ToString());

		// The after values are read into locals once because they are used twice: for display and
		// for the player update below.
		int crimeCoef = Int32.Parse(json.GetField("p_crime_coef_after").ToString());
		int bodyCoef = Int32.Parse(json.GetField("p_body_coef_after").ToString());
		int intelliCoef = Int32.Parse(json.GetField("p_intelli_coef_after").ToString());
		int mentalCoef = Int32.Parse(json.GetField("p_mental_coef_after").ToString());

		//素行
		resultData.ResultChara.ResultCrimeCoef.Now = crimeCoef;
		//筋力
		resultData.ResultChara.ResultBodyCoef.Now = bodyCoef;
		//韜晦
		resultData.ResultChara.ResultIntelliCoef.Now = intelliCoef;
		//精神力
		resultData.ResultChara.ResultMentalCoef.Now = mentalCoef;

		// プレイヤー情報の各係数を更新
		PlayerBase playerBase = Singleton<PlayerDataManager>.Instance.Player;
		playerBase.CrimeCoef = crimeCoef;
		playerBase.BodyCoef = bodyCoef;
		playerBase.IntelliCoef = intelliCoef;
		playerBase.MentalCoef = mentalCoef;
		resultData.ResultChara.PlayerBase = playerBase;
	}

	/// <summary>
	/// The support character is looked up by the ID in this result. Its coefficients are only
	/// recorded for display and are not written back anywhere in this method.
	/// </summary>
	private void _MakeResultSupportCharacter(JSONObject json, int supportCharaId)
	{
		resultData.ResultSupportChara = new ResultSupportCharacter();
		resultData.ResultSupportChara.SupportChara = Singleton<CharacterDataManager>.Instance.GetSupportChara(supportCharaId);

		//素行
		resultData.ResultSupportChara.ResultCrimeCoef.Old = Int32.Parse(json.GetField("s_crime_coef_before").ToString());
		resultData.ResultSupportChara.ResultCrimeCoef.Now = Int32.Parse(json.GetField("s_crime_coef_after").ToString());

		//筋力
		resultData.ResultSupportChara.ResultBodyCoef.Old = Int32.Parse(json.GetField("s_body_coef_before").ToString());
		resultData.ResultSupportChara.ResultBodyCoef.Now = Int32.Parse(json.GetField("s_body_coef_after").ToString());

		//韜晦
		resultData.ResultSupportChara.ResultIntelliCoef.Old = Int32.Parse(json.GetField("s_intelli_coef_before").ToString());
		resultData.ResultSupportChara.ResultIntelliCoef.Now = Int32.Parse(json.GetField("s_intelli_coef_after").ToString());

		//精神力
		resultData.ResultSupportChara.ResultMentalCoef.Old = Int32.Parse(json.GetField("s_mental_coef_before").ToString());
		resultData.ResultSupportChara.ResultMentalCoef.Now = Int32.Parse(json.GetField("s_mental_coef_after").ToString());
	}

	/// <summary>
	/// ミッション10回以降のプレースタイル結果シーンで使用するデータを格納
	/// </summary>
	/// <param name="json"></param>
	public void UpdateIngameResult(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// プレイスタイル
		resultData.DominatorNum = Int32.Parse(json.GetField("paralyzer").ToString());
		resultData.EliminatorNum = Int32.Parse(json.GetField("eliminator").ToString());
		resultData.DecomposerNum = Int32.Parse(json.GetField("decomposer").ToString());

		// ストレス
		resultData.ResultAreaStress = new ChangeFloatNum();

		int stageId = Int32.Parse(json.GetField("stage_id").ToString());
		StageData stageData = GetStageData(stageId);

		// If the stage is not loaded, both stress values become 0 and ave_area_stress is not read.
		if (stageData == null)
		{
			resultData.ResultAreaStress.Old = 0;
			resultData.ResultAreaStress.Now = 0;
			return;
		}

		// Old is read from the stored stage, which this method does not change. The stage keeps
		// its earlier average until ExecDorone or a full UpdateMissionDatas sets it.
		resultData.ResultAreaStress.Old = stageData.AveAreaStress;
		resultData.ResultAreaStress.Now = float.Parse(json.GetField("ave_area_stress").ToString());
	}

	/// <summary>
	/// ResultDataのareaListを生成
	/// → StageDataクラスのareaListを上書きする際に必要な情報を格納
	/// </summary>
	/// <param name="json"></param>
	public void ModifyAreaData(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// Each entry appends one ResultArea to the current result's list, even when the area is
		// not loaded; in that case AreaData and ResultAreaStress stay unset.
		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject areaObj = (JSONObject)json.list[i];
			int areaId = Int32.Parse(areaObj.GetField("area_id").ToString());
			int areaStress = Int32.Parse(areaObj.GetField("area_stress").ToString());

			ResultArea resultArea = new ResultArea();
			AreaData areaData = GetAreaDataFromAreaId(areaId);
			if (areaData != null)
			{
				resultArea.AreaData = areaData;
				resultArea.ResultAreaStress = new ChangeIntNum();
				// The stored AreaData.AreaStress is left unchanged, so Old is the stress from
				// before the mission.
				resultArea.ResultAreaStress.Old = areaData.AreaStress;
				resultArea.ResultAreaStress.Now = Int32.Parse(areaObj.GetField("area_stress").ToString());
			}

			resultData.ResultAreaList.Add(resultArea);
		}
	}

	/// <summary>
	/// MissionDataのIsClear系フラグを更新
	/// </summary>
	/// <param name="json"></param>
	public void ModifyMissionData(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject missionObj = (JSONObject)json.list[i];
			// A mission found in the loaded data gets its three flags, each true when its count is
			// above 0. The user record is updated or added in every case, even for a mission that
			// is not loaded.
			int missionId = Int32.Parse(missionObj.GetField("mission_id").ToString());
			int best_clear = Int32.Parse(missionObj.GetField("best_clear").ToString());
			int normal_clear = Int32.Parse(missionObj.GetField("normal_clear").ToString());
			int fail = Int32.Parse(missionObj.GetField("fail").ToString());

			MissionData missionData = GetMissionData(missionId);
			if (missionData != null)
			{
				missionData.IsBestClear = (best_clear > 0) ? true : false;
				missionData.IsNormalClear = (normal_clear > 0) ? true : false;
				missionData.IsFail = (fail > 0) ? true : false;
			}

			// 任務クリアを示す任務ごとのデータの更新
			_UpdateUserMissionData(missionObj);
		}
	}

	/// <summary>
	/// 最新の情報のデータに基づきAchievementを再計算する
	/// </summary>
	public void SetStageAchievement()
	{
		// Recomputes each loaded stage. Event areas sit outside the stages and are not covered.
		foreach (var tmp in allStageData)
		{
			tmp.CalcAchievement();
		}
	}
	#endregion

	#region doroneデータ
	/// <summary>
	/// AreaDataのIsPsychoHazardを更新する
	/// </summary>
	/// <param name="json"></param>
	public void ExecDorone(JSONObject json)
	{
		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// For each entry, the area's stress and hazard flag are updated first. Then, for normal
		// areas only, the stage's average stress is updated.
		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject doroneObject = (JSONObject)json.list[i];

			// エリアIDからエリアデータを取得
			int areaId = Int32.Parse(doroneObject.GetField("area_id").ToString());
			AreaData areaData = GetAreaDataFromAreaId(areaId);
			if (areaData != null)
			{
				// エリアストレスを更新する
				areaData.AreaStress = Int32.Parse(doroneObject.GetField("area_stress").ToString());

				// エリアにサイコハザードが存在するかを更新する
				// ドローンを撤収させてサイコハザードが出現した場合は、ポップアップメッセージ用フラグを立てる
				if (!areaData.IsPsychoHazard && (Int32.Parse(doroneObject.GetField("status").ToString()) != 0))
				{
					// The flag is reset only when an area goes from no hazard to hazard; an area
					// that was already flagged leaves it as it is.
					Singleton<GlobalDataManager>.Instance.LookPsychoHazard = false;
				}
				// A nonzero status means a hazard is present; 0 clears the flag.
				areaData.IsPsychoHazard = (Int32.Parse(doroneObject.GetField("status").ToString()) == 0) ? false : true;
			}

			// イベントエリアの場合には何も更新しない
			if (_IsEventArea(areaId))
				continue;

			// StageData.AveAreaStressを更新する
			// stage_id属性がない場合があるので値チェックしてダメならスルーする
			if (!doroneObject.HasField("stage_id"))
				continue;

			// The stage ID is taken from the entry itself, not from the master. The stage is
			// updated even when the area lookup above found nothing.
			int stageId = Int32.Parse(doroneObject.GetField("stage_id").ToString());
			StageData stageData = GetStageData(stageId);
			if (stageData != null)
			{
				stageData.AveAreaStress = float.Parse(doroneObject.GetField("ave_area_stress").ToString());
			}
		}
	}
	#endregion

	#region  スペシャルエリアフラグデータ
	/// <summary>
	/// スペシャルエリア開放フラグからareaIdListを作る
	/// </summary>
	public void UpdateSpAreaFlag(JSONObject json)
	{
		// Cleared before the check, so a rejected payload empties the list without setting the
		// reload flag.
		areaIdList.Clear();

		if (!Singleton<GlobalDataManager>.Instance.JsonDataCheck(json))
			return;

		// Set whenever the payload passes the check, even if it has no entries. Nothing in this
		// class sets it back to false.
		IsForceReloadMissionList = true;

		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject areaObj = (JSONObject)json.list[i];
			int tmpAreaId = Int32.Parse(areaObj.GetField("area_id").ToString());

			areaIdList.Add(tmpAreaId);
		}
	}
	#endregion

	public int GetAreaIdFromMissionId(int missionId)
	{
		// Linear search of the mission master; a mission that is not there gives 0.
		MissionMaster mission = Singleton<MasterDataManager>.Instance.MissionMaster.Find((MissionMaster m) => m.mission_id == missionId);
		if (mission == null)
		{
			return 0;
		}
		return mission.area_id;
	}

	public int GetStageIdFromMissionId(int missionId)
	{
		// An unknown mission gives area 0, which in turn gives stage 0 unless some area master row
		// has area_id 0.
		return GetStageIdFromAreaId(GetAreaIdFromMissionId(missionId));
	}

	public int GetStageIdFromAreaId(int areaId)
	{
		// Returns 0 when the area is not in the master.
		AreaMaster area = Singleton<MasterDataManager>.Instance.AreaMaster.Find((AreaMaster a) => a.area_id == areaId);
		if (area == null)
			return 0;
		return area.stage_id;
	}
}
