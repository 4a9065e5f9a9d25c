/*
 * Builds and runs the stage-select map. After the Initialize coroutine binds the buttons, scroll
 * view and 3D camera, Setup lays out one background per normal stage master and one target marker
 * per stage data entry, reusing pooled objects by list index. Update polls the buttons each frame.
 * A background click becomes a raycast that picks an unlocked target and raises
 * StageTargetClickHandler, and any other click raises ButtonClickHandler. UIMissionStageMapBG and
 * UIMissionStageTarget wrap the instantiated prefabs and carry their link-area or info object
 * along in position and visibility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eAreaType = MasterDataDefine.AreaType;
using eStageType = MasterDataDefine.StageType;

public class UIMissionStageMap : GameMenuSecondaryPage
{
	private static readonly string STAGE_TARGET_CAMERA_PATH = "UI3DCamera";
	private static readonly string SCROLL_VIEW_PATH = "MainObject/HeaderScroll09/HeaderScrollView";
	/// <summary>
	/// Paths are indexed by eButton, so the order must stay BACK, BG_R, BG_L.
	/// </summary>
	private static readonly string[] ButtonPath = new string[]
	{
		"MainObject/BACK_btn",
		"Frame08/Frame08BGRight",
		"Frame08/Frame08BGLeft"
	};
	private static readonly Color TargetColor = new Color(0.003921569f, 0.827451f, 0.95686275f);
	private static readonly Color DeactiveTargetColor = new Color(0.5019608f, 0.5019608f, 0.5019608f);

	public enum eButton
	{
		BACK,
		BG_R,
		BG_L,
		MAX
	}

	[SerializeField]
	private GameObject stageTargetPrefab;

	[SerializeField]
	private GameObject stageInfoPrefab;

	[SerializeField]
	private GameObject stageMapBGPrefab;

	[SerializeField]
	private GameObject linkAreaPrefab;

	/// <summary>
	/// Pools that only grow in Setup. Entries beyond what the current data needs are left hidden.
	/// </summary>
	private List<UIMissionStageTarget> m_StageTargetList = new List<UIMissionStageTarget>();
	private List<UIMissionStageMapBG> m_BGList = new List<UIMissionStageMapBG>();
	private CommonButton[] m_Buttons;
	private UIScrollView m_ScrollView;
	private Camera m_StageTargetCamera;

	/// <summary>
	/// Gets a value indicating whether this <see cref="UIMissionStageMap"/> is active.
	/// </summary>
	public bool Active
	{
		get { return this.RootObject.activeSelf; }
		set
		{
			this.RootObject.SetActive(value);
			// Visibility is pushed to every pooled target and background, whether or not the last
			// Setup used it.
			foreach (UIMissionStageTarget uiTarget in this.m_StageTargetList)
			{
				uiTarget.Active = value;
			}
			foreach (UIMissionStageMapBG bg in this.m_BGList)
			{
				bg.Active = value;
			}
		}
	}

	/// <summary>
	/// Gets the root object.
	/// </summary>
	public GameObject RootObject { get; private set; }

	/// <summary>
	/// Gets a value indicating whether this instance is initialize.
	/// </summary>
	public bool IsInitialize { get; private set; }

	/// <summary>
	/// 登録されているボタンがクリックされたときのイベントです.
	/// </summary>
	public event Action<eButton> ButtonClickHandler;

	/// <summary>
	/// 登録されているステージボタンがクリックされたときのイベントです.
	/// </summary>
	public event Action<int> StageTargetClickHandler;

    /// <summary>
    /// Raised at the end of the first Initialize call.
    /// </summary>
    public event Action InitializedHandler;

	/// <summary>
	/// Initializes the page.
	/// </summary>
	/// <returns><c>IEnumerator</c></returns>
	public override System.Collections.IEnumerator Initialize()
	{
		// IsInitialize is set before any work, so a second call exits at once. The body never
		// yields a value, so it completes in the coroutine's first step.
		if (this.IsInitialize)
		{
			yield break;
		}
        IsInitialize = true;

        RootObject = gameObject;
		m_Buttons = new CommonButton[(int)eButton.MAX];
		for (int i = 0; i < (int)eButton.MAX; i++)
		{
			m_Buttons[i] = RootObject.transform.Find(ButtonPath[i]).GetComponent<CommonButton>();
		}

		m_ScrollView = RootObject.transform.Find(SCROLL_VIEW_PATH).gameObject.GetComponent<UIScrollView>();
		m_ScrollView.ResetPosition();


		// Update skips stage picking while this camera is null.
		m_StageTargetCamera = GameObject.Find(STAGE_TARGET_CAMERA_PATH).GetComponent<Camera>();
		if (InitializedHandler != null)
		{
			InitializedHandler();
		}
	}

	public void Setup(UIAtlas i_BGAtlas)
	{
		// Setup does nothing until Initialize has run.
		if (!IsInitialize)
		{
			return;
		}

		List<StageData> stageDatas = UIMissionCommon.GetAllStageData();
		int currentStageId = UIMissionCommon.GetLastPlayedStageId();

		// Every pooled entry is hidden first, and only those reused below are shown again.
		for (int i = 0; i < m_StageTargetList.Count; i++)
		{
			m_StageTargetList[i].Active = false;
		}
		for (int i = 0; i < m_BGList.Count; i++)
		{
			m_BGList[i].Active = false;
		}

		List<StageMaster> stageMasters = UIMissionCommon.GetStageMasters((int)eStageType.NORMAL);
		int index = 0;
		foreach (StageMaster master in stageMasters)
		{
			UIMissionStageMapBG mapBg = null;
			Vector3 position = new Vector3(master.symbol_chip_pos_x, master.symbol_chip_pos_y, 0);
			// Backgrounds are reused by list position, and a new one is instantiated only when the
			// pool runs short. Names carry the index, so the third background is
			// UIMissionStageMapBG_2.
			if (index >= m_BGList.Count)
			{
				mapBg = CreateBG(this.stageMapBGPrefab, this.linkAreaPrefab, this.m_ScrollView.gameObject);
				mapBg.RootObject.name = string.Format("UIMissionStageMapBG_{0}", index);
				mapBg.LinkArea.RootObject.name = string.Format("UIMissionLinkArea_{0}", index);
				mapBg.Sprite.atlas = i_BGAtlas;
				m_BGList.Add(mapBg);
			}
			else
			{
				mapBg = m_BGList[index];
			}
			mapBg.Active = true;
			// The object is a child of the scroll view, so the scroll view's local offset is
			// subtracted. A chip at (300, 50) with the scroll view at (100, 0) lands at local
			// (200, 50).
			mapBg.SetPosition(position - m_ScrollView.gameObject.transform.localPosition);
			mapBg.LinkArea.Active = false;
			// Each background starts grey with its link hidden. The stage loop below turns it
			// white when a stage with the same ID is present.
			mapBg.Sprite.color = Color.gray;
			mapBg.StageId = master.stage_id;
			mapBg.Sprite.spriteName = "stage_bg_image_" + master.stage_id;
			mapBg.Sprite.MakePixelPerfect();
			index++;
		}

		index = 0;
		Vector3 previousStagePosition = Vector3.zero;
		foreach (StageData stage in stageDatas)
		{
			UIMissionStageTarget uiTarget = null;

			StageMaster master = UIMissionCommon.GetStageMaster(stage.StageId);
			Vector3 position = new Vector3(master.symbol_pos_x, master.symbol_pos_y, 0);
			// Targets are pooled the same way. The root name, UIMissionStageTarget_ plus the
			// index, is what Update matches against the raycast hit's collider name.
			if (index >= m_StageTargetList.Count)
			{
				uiTarget = CreateStageTarget(this.stageTargetPrefab, this.stageInfoPrefab, this.m_ScrollView.gameObject);
				uiTarget.RootObject.name = string.Format("UIMissionStageTarget_{0}", index);
				uiTarget.UIInfo.RootObject.name = string.Format("UIMissionStageInfo_{0}", index);
				uiTarget.ActiveRing = false;
				m_StageTargetList.Add(uiTarget);
			}
			else
			{
				uiTarget = m_StageTargetList[index];
			}
			uiTarget.Active = true;
			uiTarget.SetPosition(position - m_ScrollView.gameObject.transform.localPosition);
			uiTarget.IsUnlocked = stage.IsUnlocked;
			uiTarget.StageId = stage.StageId;
			// Only the target whose stage ID equals the last played stage shows its ring.
			uiTarget.ActiveRing = stage.StageId == currentStageId;
			uiTarget.UIInfo.SetStageName(stage.StageName, stage.IsUnlocked);
			uiTarget.UIInfo.SetCompleteRate(stage.StageAchieveRate);
			uiTarget.UIInfo.SetAreaStress(stage.AveAreaStress);
			// Area names fill five slots in order, counting only NORMAL-type areas. An area counts
			// as unlocked only when both it and its stage are unlocked. With three normal areas,
			// slots 0 to 2 get names, and slots 3 and 4 get an empty name with false.
			int areaNum = 0;
			foreach (AreaData areaData in stage.NormalAreaData)
			{
				if (areaData.AreaType != (int)eAreaType.NORMAL)
					continue;
				uiTarget.UIInfo.SetAreaName(areaNum, areaData.AreaName, areaData.IsUnlocked && stage.IsUnlocked);
				areaNum++;
			}
			for (int i = areaNum; i < 5; i++)
			{
				uiTarget.UIInfo.SetAreaName(i, string.Empty, false);
			}
			if (stage.IsUnlocked)
			{
				uiTarget.SetColor(UIMissionStageMap.TargetColor);
			}
			else
			{
				uiTarget.SetColor(UIMissionStageMap.DeactiveTargetColor);
			}
			
			// A stage whose ID has a background brightens it. For a NORMAL stage after the first
			// entry, the link runs from the previous entry's marker to this marker with y raised
			// by 125. The link is shown only if this stage is unlocked.
			UIMissionStageMapBG mapBg = m_BGList.Find((UIMissionStageMapBG bg) => { return bg.StageId == stage.StageId; });
			if (mapBg != null)
			{
				mapBg.Sprite.color = Color.white;
				if (index > 0 && master.type == (int)eStageType.NORMAL)
				{
					Vector3 start = previousStagePosition - m_ScrollView.gameObject.transform.localPosition;
					Vector3 end = position - m_ScrollView.gameObject.transform.localPosition;
					end.y += 125f;
					mapBg.LinkArea.SetPosition(start, end);
					mapBg.LinkArea.Active = stage.IsUnlocked;
				}
			}
			// The previous position advances for every entry, not only NORMAL ones, so a link
			// always joins consecutive entries of stageDatas.
			previousStagePosition = position;
			index++;
		}

		// Content has moved, so scroll position and scrollbars are refreshed.
		m_ScrollView.ResetPosition();
		m_ScrollView.UpdateScrollbars();
	}

	public void Update()
	{
		if (!IsInitialize)
		{
			return;
		}
		for (int i = 0; i < (int)eButton.MAX; i++)
		{
			if (m_Buttons[i].IsClick)
			{
				// Resetting the button ensures one press is handled once.
				m_Buttons[i].ResetState();
				// The two background buttons act as the map's hit area. The click is re-cast from
				// the 3D camera at the mouse position against layer mask 1 (the Default layer), up
				// to 100000 units. The hit collider's name then selects the target.
				if (i == (int)eButton.BG_R || i == (int)eButton.BG_L)
				{
					if (m_StageTargetCamera != null)
					{
						RaycastHit hit;
						Ray ray = m_StageTargetCamera.ScreenPointToRay(Input.mousePosition);
						if (Physics.Raycast(ray, out hit, 100000, 1))
						{
							UIMissionStageTarget uiTarget = m_StageTargetList.Find((UIMissionStageTarget t) => { return t.RootObject.name == hit.collider.name; });
							// A click on a locked target raises no event.
							if (uiTarget != null && uiTarget.IsUnlocked)
							{
								if (StageTargetClickHandler != null)
								{
									StageTargetClickHandler(uiTarget.StageId);
								}
							}
						}
					}
				}
				else
				{
					if (ButtonClickHandler != null)
					{
						ButtonClickHandler((eButton)i);
					}
				}
			}
		}
	}

	private UIMissionStageTarget CreateStageTarget(GameObject i_OriginalTarget, GameObject i_OriginalInfo, GameObject i_Parent)
	{
		// Target and info are siblings under the scroll view, so SetPosition places each one
		// separately.
		GameObject target = UnityEngine.Object.Instantiate(i_OriginalTarget) as GameObject;
		GameObject info = UnityEngine.Object.Instantiate(i_OriginalInfo) as GameObject;
		// Assigning parent keeps the world placement, so the local transform is reset afterward.
		// The info object's reset happens in the UIMissionStageTarget constructor.
		target.transform.parent = i_Parent.transform;
		info.transform.parent = i_Parent.transform;

		target.transform.localPosition = Vector3.zero;
		target.transform.localRotation = Quaternion.identity;
		target.transform.localScale = Vector3.one;

		UIMissionStageTarget uiTarget = new UIMissionStageTarget(target, info);

		return uiTarget;
	}

	private UIMissionStageMapBG CreateBG(GameObject i_Original, GameObject i_OriginaLine, GameObject i_Parent)
	{
		GameObject bg = UnityEngine.Object.Instantiate(i_Original) as GameObject;
		GameObject line = UnityEngine.Object.Instantiate(i_OriginaLine) as GameObject;

		bg.transform.parent = i_Parent.transform;
		line.transform.parent = i_Parent.transform;

		bg.transform.localPosition = Vector3.zero;
		bg.transform.localRotation = Quaternion.identity;
		bg.transform.localScale = Vector3.one;

		UIMissionStageMapBG uiBG = new UIMissionStageMapBG(bg, line);

		return uiBG;
	}

	public void SetButtonActive(bool i_Active)
	{
		foreach (CommonButton button in this.m_Buttons)
		{
			button.SetValidCollider(i_Active);
		}
	}
}

/// <summary>
/// Wraps one stage background sprite and its link-area object. Showing or hiding the background
/// does the same to the link.
/// </summary>
public class UIMissionStageMapBG
{
	public GameObject RootObject { get; private set; }
	public UISprite Sprite{ get; private set; }
	public UIMissionLinkArea LinkArea { get; private set; }

	public int StageId { get; set; }

	public bool Active
	{
		get { return RootObject.activeSelf; }
		set
		{
			RootObject.SetActive(value);
			if (LinkArea != null)
			{
				LinkArea.Active = value;
			}
		}
	}

	public UIMissionStageMapBG(GameObject i_RootObject, GameObject i_LineObject)
	{
		RootObject = i_RootObject;
		Sprite = RootObject.GetComponent<UISprite>();
		// The link object's local transform is reset here because CreateBG resets only the
		// background's.
		i_LineObject.transform.localPosition = Vector3.zero;
		i_LineObject.transform.localRotation = Quaternion.identity;
		i_LineObject.transform.localScale = Vector3.one;
		LinkArea = new UIMissionLinkArea(i_LineObject);
	}

	public void SetPosition(Vector3 i_Position)
	{
		RootObject.transform.localPosition = i_Position;
		RootObject.transform.localRotation = Quaternion.identity;
		RootObject.transform.localScale = Vector3.one;
	}

}

public class UIMissionStageTarget
{
	private static readonly string RING_OBJECT_PATH = "AreaSelect_Ring";

	/// <summary>
	/// The order must match MeshRendererPath, and MAX (8) sizes the renderer array.
	/// </summary>
	public enum eMeshRenderer
	{
		RING1,
		RING2,
		RING3,
		RING4,
		RING6,
		MARK,
		MARK1,
		WAVE,
		MAX
	}

	private static readonly string[] MeshRendererPath = new string[]
	{
		"StageSelect/area_select/group_ring/obj_ring01",
		"StageSelect/area_select/group_ring/obj_ring02",
		"StageSelect/area_select/group_ring/obj_ring03",
		"StageSelect/area_select/group_kouan_mark/group_kouan_ring/obj_ring04",
		"StageSelect/area_select/group_kouan_mark/group_kouan_ring/obj_ring06",
		"StageSelect/area_select/group_kouan_mark/obj_mark",
		"StageSelect/area_select/group_kouan_mark/obj_mark1",
		"AreaSelect_Ring/area_select/obj_wave"
	};
	private MeshRenderer[] m_MeshRenderers;
	
	public int StageId { get; set; }
	public GameObject RootObject { get; private set; }
	public GameObject RingObject { get; private set; }
	public UIMissionStageInfo UIInfo { get; private set; }
	public bool IsUnlocked { get; set; }
	public bool Active
	{
		get { return RootObject.activeSelf; }
		set
		{
			RootObject.SetActive(value);
			if (UIInfo != null) { UIInfo.Active = value; }
		}
	}

	public bool ActiveRing
	{
		get { return RingObject.activeSelf; }
		set { RingObject.SetActive(value); }
	}

	public UIMissionStageTarget(GameObject i_RootObject, GameObject i_UIInfoObject)
	{
		RootObject = i_RootObject;
		// The ring and all eight mesh renderers are looked up once here, so every path must exist
		// in the target prefab.
		RingObject = RootObject.transform.Find(RING_OBJECT_PATH).gameObject;
		m_MeshRenderers = new MeshRenderer[(int)eMeshRenderer.MAX];
		for (int i = 0; i < (int)eMeshRenderer.MAX; i++)
		{
			m_MeshRenderers[i] = RootObject.transform.Find(MeshRendererPath[i]).GetComponent<MeshRenderer>();
		}
		i_UIInfoObject.transform.localPosition = Vector3.zero;
		i_UIInfoObject.transform.localRotation = Quaternion.identity;
		i_UIInfoObject.transform.localScale = Vector3.one;
		UIInfo = new UIMissionStageInfo(i_UIInfoObject);
	}

	public void SetPosition(Vector3 i_Position)
	{
		RootObject.transform.localPosition = i_Position;
		RootObject.transform.localRotation = Quaternion.identity;
		RootObject.transform.localScale = Vector3.one;
		Vector3 pos = i_Position;
		// Only the info panel's x is clamped, to the range -168 to 133. A target at x = 200 keeps
		// its marker at 200 while its info sits at 133.
		pos.x = Mathf.Clamp(pos.x, -168, 133);
		UIInfo.RootObject.transform.localPosition = pos;
		UIInfo.RootObject.transform.localRotation = Quaternion.identity;
		UIInfo.RootObject.transform.localScale = Vector3.one;
	}

	public void SetColor(Color i_Color)
	{
		for (int i = 0; i < (int)eMeshRenderer.MAX; i++)
		{
			// MARK1 takes the colour's RGB with a fixed alpha, and every other renderer takes the
			// colour as given. Reading .material gives each renderer its own material instance in
			// Unity.
			if (i == (int)eMeshRenderer.MARK1)
			{
				m_MeshRenderers[i].material.color = new Color(i_Color.r, i_Color.g, i_Color.b, 0.627451f);
			}
			else
			{
				m_MeshRenderers[i].material.color = i_Color;
			}
		}
	}

}
