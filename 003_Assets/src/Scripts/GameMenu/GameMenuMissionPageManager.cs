/*
 * Runs the mission page of the game menu. It shows an area map for one stage, opens stage-map and
 * mission-select screens as secondary pages, and starts a mission after a server round trip.
 * Background atlases come from asset bundles and are cached: one per stage in a dictionary, and a
 * single one for the stage map. Screen changes wait on those loads through callbacks. Starting a
 * mission goes in order: OnClickStartMission fades out, Update waits for the fade to end and sends
 * the start request, and StartMission fills the mission state and changes scene only if that
 * request succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMenuMissionPageManager : GameMenuPrimaryPage
{
	/// <summary>
	/// Names the secondary screen that ReturnAreaMap is leaving, so it can disable that screen's
	/// buttons, call its ExecBack, and re-enable the buttons after a failed load.
	/// </summary>
	public enum SecondaryType
	{
		MISSION_SELECT,
		STAGE_MAP
	}

	[SerializeField]
	private GameObject stageMapPrefab;

	[SerializeField]
	private GameObject missionSelectPrefab;

	private UIAtlas m_StageMapBGAtlas;

	/// <summary>
	/// Area map atlases keyed by stage id. An entry is reused only if it is non-null and its name
	/// matches "area_bg_atlas_" plus the id. A failed download removes the key, so the next request
	/// tries again.
	/// </summary>
	private Dictionary<int, UIAtlas> m_AreaMapBGAtlas = new Dictionary<int, UIAtlas>();

	private static readonly string AREA_MAP_OBJECT_PATH = "UIMissionAreaMap";

	/// <summary>
	/// Set by OnClickStartMission and cleared by Update the first time the fade has ended, so the
	/// start request is sent once per click.
	/// </summary>
	private bool m_IsStartFade;

	/// <summary>
	/// Server-adjusted time of the last mission-list request. It is null until the first request,
	/// so the first IsConnect call returns true.
	/// </summary>
	private DateTime? m_CheckTime;

	private ApiProcess apiProcess = new ApiProcess();

	public UIMissionAreaMap UIMissionAreaMap { get; private set; }

	public UIMissionStageMap UIMissionStageMap { get; private set; }

	public UIMissionSelect UIMissionSelect { get; private set; }

	public bool IsInitialize { get; private set; }

	public int StageId { get; private set; }

	public int MissionId { get; private set; }

	public int ChangeStageDirection { get; private set; }

	public StageData StageData { get; private set; }

	public AreaData AreaData { get; private set; }

	/// <summary>
	/// Set by ReturnAreaMap so that the next TurnOn keeps the area map it just set up instead of
	/// clearing it and fetching the list again. TurnOn resets it.
	/// </summary>
	public bool IsReturn { get; set; }

	public void Update()
	{
		// Runs only after a start click, and only once ScreenFader no longer reports a fade-out.
		if (IsInitialize && m_IsStartFade && !Singleton<ScreenFader>.Instance.IsFadeOut())
		{
			Singleton<ScreenFader>.Instance.FadeIn(-1f);
			m_IsStartFade = false;
			// Covers the mission check popup and shows the loading indicator while the start
			// request is in flight. _MissionStartErrorCallback undoes both when the request fails.
			UIMissionSelect.UIMissionPUMissionCheck.SetBlackFrontActive(true);
			ScreenColliderManager.SetIndicator(true, "ResultLoading", 0f);
			StartCoroutine(MissionStartConnectingCheck(MissionId));
		}
	}

	public override void Initialize()
	{
		// The guard keeps repeated calls from subscribing the click handlers again, which would
		// run each click twice.
		if (!IsInitialize)
		{
			IsInitialize = true;
			StageData = null;
			// Needs an active scene object named by AREA_MAP_OBJECT_PATH that carries a
			// UIMissionAreaMap component.
			UIMissionAreaMap = GameObject.Find(AREA_MAP_OBJECT_PATH).GetComponent<UIMissionAreaMap>();
			UIMissionAreaMap.ButtonClickHandler += OnClickUIMissionAreaMap;
			UIMissionAreaMap.AreaTargetClickHandler += OnClickUIMissionAreaTarget;
			UIMissionAreaMap.Initialize();
			UIMissionAreaMap.SetupEmpty();
		}
	}

	public override void TurnOn()
	{
		// After a return from a secondary screen, the area map already holds the stage chosen
		// there. Otherwise the map is cleared and rebuilt once the mission list check finishes.
		if (!IsReturn)
		{
			UIMissionAreaMap.SetupEmpty();
			StartCoroutine(MissionListConnectingCheck());
		}
		else
		{
			IsReturn = false;
		}
	}

	public override void TurnOff()
	{
	}

	public override void ActiveCallbackAddProcess()
	{
	}

	public override void Refresh(int param = 0)
	{
	}

	private void DisplayAreaMap(int i_StageId)
	{
		// StageId and StageData change only inside the callback, after the stage's atlas is cached
		// or downloaded.
		StartCoroutine(LoadAreaMapAssetBundle(i_StageId, delegate(bool rt)
		{
			StageId = i_StageId;
			StageData = UIMissionCommon.GetStageData(StageId);
			UIMissionAreaMap.Setup(StageData, m_AreaMapBGAtlas[StageId]);
		}));
	}

	private void ReturnAreaMap(int i_StageId, SecondaryType i_SecondaryType)
	{
		UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_CLOSE);
		// The buttons of the screen being left are disabled so that no further click starts
		// another load before the callback runs.
		switch (i_SecondaryType)
		{
		case SecondaryType.MISSION_SELECT:
			UIMissionSelect.SetButtonActive(false);
			break;
		case SecondaryType.STAGE_MAP:
			UIMissionStageMap.SetButtonActive(false);
			break;
		}
		StartCoroutine(LoadAreaMapAssetBundle(i_StageId, delegate(bool rt)
		{
			// Set before ExecBack so that the next TurnOn keeps this area map.
			IsReturn = true;
			StageId = i_StageId;
			StageData = UIMissionCommon.GetStageData(StageId);
			UIMissionAreaMap.Setup(StageData, m_AreaMapBGAtlas[StageId]);
			switch (i_SecondaryType)
			{
			case SecondaryType.MISSION_SELECT:
				UIMissionSelect.ExecBack();
				break;
			case SecondaryType.STAGE_MAP:
				UIMissionStageMap.ExecBack();
				break;
			}
			// When rt is false, the buttons disabled above are switched back on.
			if (!rt)
			{
				switch (i_SecondaryType)
				{
				case SecondaryType.MISSION_SELECT:
					UIMissionSelect.SetButtonActive(true);
					break;
				case SecondaryType.STAGE_MAP:
					UIMissionStageMap.SetButtonActive(true);
					break;
				}
			}
		}));
	}

	public void ChangeAreaMap(int i_StageId, int i_Direction)
	{
		// OnClickUIMissionAreaMap passes direction 1 for the back button and 0 for the next
		// button, and ChangeStage receives that value.
		UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.OK);
		UIMissionAreaMap.SetButtonActive(false);
		StartCoroutine(LoadAreaMapAssetBundle(i_StageId, delegate(bool rt)
		{
			StageId = i_StageId;
			StageData = UIMissionCommon.GetStageData(StageId);
			UIMissionAreaMap.ChangeStage(StageData, m_AreaMapBGAtlas[StageId], i_Direction);
			// The area map buttons come back here only when the load reports failure.
			if (!rt)
			{
				UIMissionAreaMap.SetButtonActive(true);
			}
		}));
	}

	public void DisplayStageMap()
	{
		UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.OK);
		UIMissionAreaMap.SetButtonActive(false);
		// The stage map atlas is downloaded once and kept. The prefab's Setup happens later, in
		// OnInitializedUIMissionStageMap, when the attached page raises InitializedHandler.
		StartCoroutine(LoadStageMapAssetBundle(delegate(bool rt)
		{
			GameObject gameObject = Singleton<GameMenuManager>.Instance.AttachSecondary(stageMapPrefab, MENUPRIMARYPAGE.MAX, true);
			UIMissionStageMap = gameObject.GetComponent<UIMissionStageMap>();
			UIMissionStageMap.InitializedHandler += OnInitializedUIMissionStageMap;
			UIMissionStageMap.ButtonClickHandler += OnClickUIMissionStageMap;
			UIMissionStageMap.StageTargetClickHandler += OnClickUIMissionStageTarget;
			if (!rt)
			{
				UIMissionAreaMap.SetButtonActive(true);
			}
		}));
	}

	private void OnClickUIMissionAreaMap(UIMissionAreaMap.eButton i_Button)
	{
		switch (i_Button)
		{
		case global::UIMissionAreaMap.eButton.STAGE_MAP:
			DisplayStageMap();
			break;
		case global::UIMissionAreaMap.eButton.BACK_STAGE:
			ChangeAreaMap(UIMissionAreaMap.BackStageId, 1);
			break;
		case global::UIMissionAreaMap.eButton.NEXT_STAGE:
			ChangeAreaMap(UIMissionAreaMap.NextStageId, 0);
			break;
		}
	}

	private void OnClickUIMissionAreaTarget(UIMissionCommon.eAreaType i_Type, int i_AreaId)
	{
		// Looks for the area in the current stage first and falls back to the mission data manager
		// when StageData has no area with that id.
		AreaData = StageData.GetAreaData(i_AreaId);
		if (AreaData == null)
		{
			AreaData = Singleton<MissionDataManager>.Instance.GetAreaDataFromAreaId(i_AreaId);
		}
		// Each area click attaches a new mission select page and subscribes the four handlers on
		// that new instance.
		GameObject gameObject = Singleton<GameMenuManager>.Instance.AttachSecondary(missionSelectPrefab, MENUPRIMARYPAGE.MAX, true);
		UIMissionSelect = gameObject.GetComponent<UIMissionSelect>();
		UIMissionSelect.InitializedHandler += OnInitializedUIMissionSelect;
		UIMissionSelect.ButtonClickHandler += OnClickUIMissionSelect;
		UIMissionSelect.StartMissionHandler += OnClickStartMission;
		UIMissionSelect.UseDroneCompletedHandler += OnUseDroneCompleted;
		UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.OK);
		GameMenuTutorialManager.Next(true);
	}

	private void OnInitializedUIMissionStageMap()
	{
		UIMissionStageMap.Setup(m_StageMapBGAtlas);
	}

	private void OnClickUIMissionStageMap(UIMissionStageMap.eButton i_Button)
	{
		switch (i_Button)
		{
		case global::UIMissionStageMap.eButton.BACK:
			ReturnAreaMap(StageId, SecondaryType.STAGE_MAP);
			break;
		}
	}

	private void OnClickUIMissionStageTarget(int i_StageId)
	{
		// Picking a stage on the stage map goes back to the area map and shows the picked stage.
		StageId = i_StageId;
		ReturnAreaMap(StageId, SecondaryType.STAGE_MAP);
	}

	private void OnInitializedUIMissionSelect()
	{
		UIMissionSelect.Setup(StageData, AreaData);
	}

	private void OnClickUIMissionSelect(UIMissionSelect.eButton i_Button)
	{
		switch (i_Button)
		{
		case global::UIMissionSelect.eButton.BACK:
			ReturnAreaMap(StageId, SecondaryType.MISSION_SELECT);
			break;
		}
	}

	private void OnClickStartMission(int i_MissionId)
	{
		// Stores the mission and starts a fade-out to black. Update carries on once the fade is
		// over.
		MissionId = i_MissionId;
		Singleton<ScreenFader>.Instance.FadeOut(Color.black, 2f);
		m_IsStartFade = true;
	}

	private void StartMission(int i_MissionId)
	{
		// Does nothing when no scene manager instance exists.
		if (!(PSY_SingletonMono<PSY_SceneManager>.instance == null))
		{
			// Core state is cleared and re-initialised before the fields below are set.
			Singleton<MissionDataManager>.Instance.Core.Clear();
			Singleton<MissionDataManager>.Instance.Core.InitInGameState();
			string contentId = "0";
			int stageIdFromMissionId = Singleton<MissionDataManager>.Instance.GetStageIdFromMissionId(i_MissionId);
			int areaIdFromMissionId = Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId(i_MissionId);
			areaIdFromMissionId -= stageIdFromMissionId * 100;
			if (i_MissionId >= 10010101 && i_MissionId <= 10010502)
			{
				int contentNo = (areaIdFromMissionId - 1) * 2 + Singleton<MissionDataManager>.Instance.GetMissionData(i_MissionId).MissionNo;
				contentNo += 5;
				contentId = contentNo.ToString();
			}
			else if (i_MissionId >= 10012101 && i_MissionId <= 10013101)
			{
				if (i_MissionId == 10012101)
				{
					contentId = "16";
				}
				else if (i_MissionId == 10013101)
				{
					contentId = "17";
				}
			}
			else if (i_MissionId >= 10020101 && i_MissionId <= 10020504)
			{
				int contentNo2 = (areaIdFromMissionId - 1) * 4 + Singleton<MissionDataManager>.Instance.GetMissionData(i_MissionId).MissionNo;
				contentNo2 += 17;
				contentId = contentNo2.ToString();
			}
			else if (i_MissionId >= 10022101 && i_MissionId <= 10023101)
			{
				if (i_MissionId == 10022101)
				{
					contentId = "38";
				}
				else if (i_MissionId == 10023101)
				{
					contentId = "39";
				}
			}
			else
			{
				contentId = "2";
			}
			// AreaData must hold the area opened in OnClickUIMissionAreaTarget, because the
			// mission, its support character and the scenario parameters are read from it.
			Singleton<MissionDataManager>.Instance.Core.SetSupportCharacterId(AreaData.GetMission(i_MissionId).SupportChara.CharacterId);
			Singleton<MissionDataManager>.Instance.Core.SetPlayedMissionId(i_MissionId);
			int stageIdFromMissionId2 = Singleton<MissionDataManager>.Instance.GetStageIdFromMissionId(i_MissionId);
			StageData stageData = Singleton<MissionDataManager>.Instance.GetStageData(stageIdFromMissionId2);
			// With Karanomori communication on, the adv id comes from the stage's report count. If
			// there is no stage data, it is the fixed "riz_karanomori_start".
			if (Singleton<MissionDataManager>.Instance.StartData.IsKaranomoriCommunication)
			{
				Singleton<MissionDataManager>.Instance.Core.SetKaranomoriFlag(true, false);
				if (stageData != null)
				{
					int karanomoriReportNum = stageData.KaranomoriReportNum;
					string a_advId = Singleton<MissionDataManager>.Instance.Adv.GetKaranomoriCommunicationId(stageIdFromMissionId2, karanomoriReportNum).ToString();
					Singleton<MissionDataManager>.Instance.Core.SetKaranomoriAdvId(a_advId, string.Empty, string.Empty);
				}
				else
				{
					string a_advId2 = "riz_karanomori_start";
					Singleton<MissionDataManager>.Instance.Core.SetKaranomoriAdvId(a_advId2, string.Empty, string.Empty);
				}
			}
			UserMission userMission = Singleton<MissionDataManager>.Instance.GetUserMission(i_MissionId);
			Singleton<MissionDataManager>.Instance.Core.SetScenarioParam(AreaData.AreaStress, AreaData.AreaId.ToString(), AreaData.AreaName, AreaData.GetMission(i_MissionId).MissionName);
			string sceneName = PSY_SceneManager.SCENE_ADV;
			string advId = Singleton<MissionDataManager>.Instance.Adv.GetAdvId(i_MissionId).ToString();
			// When GetAdvId gives 0, no adv id is stored and the audio listener is disabled. The
			// 3D battle scene is then used, unless Karanomori communication keeps the ADV scene.
			if (!(advId == "0"))
			{
				Singleton<MissionDataManager>.Instance.Core.SetMissionId(advId, string.Empty, i_MissionId);
			}
			else
			{
				Singleton<MissionDataManager>.Instance.Core.SetMissionId(string.Empty, string.Empty, i_MissionId);
				if (Singleton<SoundManager>.Instance != null)
				{
					Singleton<SoundManager>.Instance.EnableAudioListener(false);
				}
				if (!Singleton<MissionDataManager>.Instance.StartData.IsKaranomoriCommunication)
				{
					sceneName = PSY_SceneManager.SCENE_3DBATTLE;
				}
			}
			// The state is advanced after every Core field has been set and before the scene
			// changes.
			Singleton<MissionDataManager>.Instance.Core.NextInGameState();
			if (Singleton<TutorialDataManager>.Instance.CheckFirstMission())
			{
				Singleton<MissionDataManager>.Instance.Core.SaveTutorialFirstMissionData();
			}
			PSY_SingletonMono<PSY_SceneManager>.instance.ChangeScene(sceneName, true);
		}
	}

	private void OnUseDroneCompleted()
	{
		UIMissionAreaMap.Setup(StageData, m_AreaMapBGAtlas[StageId]);
		UIMissionSelect.Setup(StageData, AreaData);
	}

	/// <summary>
	/// Chooses the stage to show in this order: the psycho hazard stage if there is one, then the
	/// last played stage if it is non-zero, then 1001. The area map appears only when the list
	/// request did not fail, or when no request was sent.
	/// </summary>
	private IEnumerator MissionListConnectingCheck()
	{
		bool isError = false;
		int stageId = 1001;
		if (IsConnect())
		{
			Singleton<CommunicationManager>.Instance.Send.MissionListProcess();
			yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.MISSION_LIST_PROCESS, null));
			isError = apiProcess.isError;
		}
		else
		{
			isError = false;
		}
		StageData psychoHazardStageData = UIMissionCommon.GetPsychoHazardStageData();
		if (psychoHazardStageData != null)
		{
			stageId = psychoHazardStageData.StageId;
		}
		else
		{
			int lastPlayedStageId = UIMissionCommon.GetLastPlayedStageId();
			if (lastPlayedStageId != 0)
			{
				stageId = lastPlayedStageId;
			}
		}
		if (!isError)
		{
			DisplayAreaMap(stageId);
		}
	}

	private bool IsConnect()
	{
		// A forced reload is consumed here, so only the next call is forced.
		if (Singleton<MissionDataManager>.Instance.IsForceReloadMissionList)
		{
			Singleton<MissionDataManager>.Instance.IsForceReloadMissionList = false;
			return true;
		}
		// Local time shifted by the server offset, so the hourly check follows server time.
		DateTime value = DateTime.Now.Add(Singleton<GlobalDataManager>.Instance.serverTs);
		// Only the hour is compared. For example, a check at 10:59 and one at 11:01 give 10 and
		// 11, so a request is sent. Two checks at 11:01 and 11:40 give 11 both times, so none is
		// sent.
		if (!m_CheckTime.HasValue || m_CheckTime.Value.Hour != value.Hour)
		{
			m_CheckTime = value;
			return true;
		}
		return false;
	}

	private IEnumerator MissionStartConnectingCheck(int i_MissionId)
	{
		Singleton<CommunicationManager>.Instance.Send.IngameStartProcess(i_MissionId);
		// On success the mission starts. On failure the popup buttons are re-enabled, and the
		// error callback has already restored the rest of the popup.
		yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.INGAME_START_PROCESS, _MissionStartErrorCallback));
		if (!apiProcess.isError)
		{
			StartMission(i_MissionId);
		}
		else
		{
			UIMissionSelect.UIMissionPUMissionCheck.SetButtonActive(true);
		}
	}

	/// <summary>
	/// Reverses what Update set before the request: it re-enables the popup, unblocks its
	/// background button, hides the black cover and clears the loading indicator.
	/// </summary>
	private IEnumerator _MissionStartErrorCallback(int button)
	{
		UIMissionSelect.UIMissionPUMissionCheck.SetButtonActive(true);
		UIMissionSelect.UIMissionPUMissionCheck.SetButtonIgnore(UIMissionPUMissionCheck.eButton.BG, false);
		UIMissionSelect.UIMissionPUMissionCheck.SetBlackFrontActive(false);
		ScreenColliderManager.SetIndicator(false, "ResultLoading", 0f);
		yield break;
	}

	public IEnumerator LoadAreaMapAssetBundle(int i_StageId, Action<bool> resultCallback = null)
	{
		string objectName = "area_bg_atlas_" + i_StageId;
		// A cache hit calls the callback with true straight away, without waiting a frame.
		if (m_AreaMapBGAtlas.ContainsKey(i_StageId) && m_AreaMapBGAtlas[i_StageId] != null && m_AreaMapBGAtlas[i_StageId].name == objectName)
		{
			if (resultCallback != null)
			{
				resultCallback(true);
			}
		}
		else
		{
			string assetName = "outGame/areaBg";
			int assetBundleVersion = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(assetName, objectName);
			yield return StartCoroutine(Singleton<ResourceManager>.Instance.DownloadAndLoadAssetBundle(assetName, objectName, assetBundleVersion, delegate(AssetBundleManagerCS.AssetBundleManager asset_bundle)
			{
				m_AreaMapBGAtlas[i_StageId] = asset_bundle.LoadAtlas(objectName);
				if (resultCallback != null)
				{
					resultCallback(m_AreaMapBGAtlas[i_StageId] != null);
				}
			}, delegate
			{
				m_AreaMapBGAtlas[i_StageId] = null;
				if (resultCallback != null)
				{
					resultCallback(m_AreaMapBGAtlas[i_StageId] != null);
				}
				m_AreaMapBGAtlas.Remove(i_StageId);
			}));
		}
	}

	public IEnumerator LoadStageMapAssetBundle(Action<bool> resultCallback = null)
	{
		// The stage map atlas is cached in a single field with no name check. A failed download
		// leaves it null, so the next call downloads it again.
		if (m_StageMapBGAtlas != null)
		{
			if (resultCallback != null)
			{
				resultCallback(true);
			}
			yield break;
		}
		string assetName = "outGame/stageBg";
		string bundleName = "stage_bg_atlas";
		int assetBundleVersion = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion(assetName, bundleName);
		yield return StartCoroutine(Singleton<ResourceManager>.Instance.DownloadAndLoadAssetBundle(assetName, bundleName, assetBundleVersion, delegate(AssetBundleManagerCS.AssetBundleManager asset_bundle)
		{
			m_StageMapBGAtlas = asset_bundle.LoadAtlas("stage_bg_atlas");
			if (resultCallback != null)
			{
				resultCallback(m_StageMapBGAtlas != null);
			}
		}, delegate
		{
			if (resultCallback != null)
			{
				resultCallback(false);
			}
		}));
	}
}
