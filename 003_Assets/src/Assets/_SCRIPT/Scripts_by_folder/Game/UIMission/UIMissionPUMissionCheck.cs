/*
 * Drives the mission confirmation popup. Initialize looks up its buttons, labels and sprites by
 * child path once, Setup fills them from an area and a mission, and Update polls the buttons every
 * frame and reports clicks through ButtonClickHandler. The drone button either opens a second
 * popup built from patrolDronePrefab or, when the user holds none of item 1004, opens the shop
 * dialog for that item. Accepting in the second popup starts a coroutine that sends an item-use
 * request and waits for it; on success it raises UseDroneCompletedHandler and closes that popup.
 * Setup and Update return early until Initialize has run.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class UIMissionPUMissionCheck : Evac_PopupWindow
{
	public event Action<UIMissionPUMissionCheck.eButton> ButtonClickHandler;

	public event Action UseDroneCompletedHandler;

	public GameObject RootObject { get; private set; }

	public UIMissionPUPatrolDrone UIMissionPUPatrolDrone { get; private set; }

	public UIMissionPUPatrolDroneWarning UIMissionPUPatrolDroneWarning { get; private set; }

	public AreaData AreaData { get; set; }

	public bool IsInitialize { get; private set; }

	public Evac_PopupWindow Window { get; set; }

	public bool Active
	{
		get
		{
			return this.RootObject.activeSelf;
		}
		set
		{
			this.RootObject.SetActive(value);
		}
	}

	public int MissionId { get; set; }

	/// <summary>
	/// Runs once, and later calls return at once. Each array slot i is filled from the path at
	/// index i, so the path tables must stay in the same order as eButton, eLabel and eSprite,
	/// which the rest of the class uses as indexes. Transform.Find returns null for a path that
	/// does not exist, and calling GetComponent on that null then throws.
	/// </summary>
	public void Initialize()
	{
		if (this.IsInitialize)
		{
			return;
		}
		this.IsInitialize = true;
		this.RootObject = base.gameObject;
		this.m_Buttons = new CommonButton[5];
		this.m_ButtonIgnores = new bool[5];
		for (int i = 0; i < 5; i++)
		{
			this.m_Buttons[i] = this.RootObject.transform.Find(UIMissionPUMissionCheck.ButtonPath[i]).GetComponent<CommonButton>();
		}
		this.m_Labels = new UILabel[9];
		for (int j = 0; j < 9; j++)
		{
			this.m_Labels[j] = this.RootObject.transform.Find(UIMissionPUMissionCheck.LabelPath[j]).GetComponent<UILabel>();
		}
		this.m_Sprites = new UISprite[5];
		for (int k = 0; k < 5; k++)
		{
			this.m_Sprites[k] = this.RootObject.transform.Find(UIMissionPUMissionCheck.SpritePath[k]).GetComponent<UISprite>();
		}
		// The BlackFront overlay starts hidden, and only SetBlackFrontActive changes it.
		this.m_Sprites[4].gameObject.SetActive(false);
	}

	/// <summary>
	/// Does nothing before Initialize or when either argument is null. It clears every ignore flag,
	/// so a caller that wants buttons ignored must call SetButtonIgnore after Setup.
	/// </summary>
	public void Setup(AreaData i_AreaData, MissionData i_MissionData)
	{
		if (!this.IsInitialize || i_AreaData == null || i_MissionData == null)
		{
			return;
		}
		this.AreaData = i_AreaData;
		for (int i = 0; i < 5; i++)
		{
			this.m_ButtonIgnores[i] = false;
		}
		SupportCharacter supportChara = i_MissionData.SupportChara;
		this.SetDifficulty(i_MissionData.Difficulty);
		Color crimCoefColor = GameMenu.GameMenuEvacUtility.GetCrimCoefColor(supportChara, false);
		this.SetCrimeCoefficient(supportChara.CharacterId, supportChara.CrimeCoef, crimCoefColor);
		this.SetBodyCoefficient(supportChara.BodyCoef);
		this.SetIntelligenceCoefficient(supportChara.IntelliCoef);
		this.SetMenatlCoefficient(supportChara.MentalCoef);
		this.SetMissionName(i_MissionData.MissionName);
		this.SetCharacter(PSY_CommonUtility.GetCharacterFaceSpriteNameS(i_MissionData.SupportChara.CharacterId), PSY_CommonUtility.GetCharacterNameSpriteName(i_MissionData.SupportChara.CharacterId));
		this.SetAreaStress(this.AreaData.AreaStress);
		string i_MissionInfo = i_MissionData.MissionDescription;
		// When IsPsychoHazard is set, the stress notice is replaced by one red line, using NGUI's
		// [ff0000]...[-] colour markup. Otherwise the notice from GetAreaStressText for the area's
		// stress level is appended after a blank line.
		if (i_AreaData.IsPsychoHazard)
		{
			i_MissionInfo += "\n\n[ff0000]■サイコハザード発生中・ただちに現場へ急行してください[-]";
		}
		else
		{
			i_MissionInfo = i_MissionInfo + "\n\n■" + this.GetAreaStressText(i_AreaData.AreaStress);
		}
		this.SetMissionInfo(i_MissionInfo);
		// The drone button is enabled only when area stress is above 0. For example, stress 0
		// leaves it disabled and its label sprite gray.
		this.SetDroneButtonActive(i_AreaData.AreaStress > 0);
	}

	/// <summary>
	/// Polls each button every frame. A button whose ignore flag is set is skipped entirely, and
	/// ResetState clears a click so it is reported only once.
	/// </summary>
	public void Update()
	{
		if (!this.IsInitialize)
		{
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			if (!this.m_ButtonIgnores[i] && this.m_Buttons[i].IsClick)
			{
				this.m_Buttons[i].ResetState();
				if (i == (int)UIMissionPUMissionCheck.eButton.DRONE)
				{
					// With at least one of item 1004 the second popup is opened; otherwise the
					// shop dialog for that item is shown instead. The drone tutorial starts on
					// both paths.
					int userItemNum = Singleton<ItemDataManager>.Instance.GetUserItemNum(1004, null);
					if (userItemNum > 0)
					{
						// A new popup is created on every click and the click handler is attached
						// to that new instance. UIMissionPUPatrolDrone then points at it for
						// closing and for button control.
						global::Evac_PopupWindow evac_PopupWindow = Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab(this.patrolDronePrefab, null, null);
						this.UIMissionPUPatrolDrone = evac_PopupWindow.gameObject.GetComponent<UIMissionPUPatrolDrone>();
						this.UIMissionPUPatrolDrone.Window = evac_PopupWindow;
						this.UIMissionPUPatrolDrone.ButtonClickHandler += this.OnClickUIMissionPUPatrolDrone;
						this.UIMissionPUPatrolDrone.Initialize();
						this.UIMissionPUPatrolDrone.Setup(this.AreaData);
						UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_OPEN);
						GameMenuTutorialManager.StartTutorial(TutorialType.MISSION_DRONE);
					}
					else
					{
						Singleton<GlobalDataManager>.Instance.DialogShop(1004, null);
						GameMenuTutorialManager.StartTutorial(TutorialType.MISSION_DRONE);
					}
				}
				// Every click is also passed to subscribers as the loop index cast to eButton, and
				// this includes DRONE after its own handling above.
				if (this.ButtonClickHandler != null)
				{
					this.ButtonClickHandler((UIMissionPUMissionCheck.eButton)i);
				}
			}
		}
	}

	/// <summary>
	/// All three dismiss buttons close the second popup. ACCEPT disables that popup's buttons
	/// before starting the item-use coroutine, so a second request cannot be started while one is
	/// pending; UseDroneConnectingCheck turns them back on only when the request fails.
	/// </summary>
	private void OnClickUIMissionPUPatrolDrone(UIMissionPUPatrolDrone.eButton i_Button)
	{
		switch (i_Button)
		{
		case global::UIMissionPUPatrolDrone.eButton.CLOSE:
		case global::UIMissionPUPatrolDrone.eButton.BG:
		case global::UIMissionPUPatrolDrone.eButton.CANCEL:
			Singleton<Evac_PopupWindowManager>.Instance.Close(this.UIMissionPUPatrolDrone.Window);
			UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_CLOSE);
			break;
		case global::UIMissionPUPatrolDrone.eButton.ACCEPT:
			UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.OK);
			this.UIMissionPUPatrolDrone.SetButtonActive(false);
			base.StartCoroutine(this.UseDroneConnectingCheck());
			break;
		}
	}

	/// <summary>
	/// The dismiss buttons close the popup that UIMissionPUPatrolDroneWarning refers to. SHOP opens
	/// the shop dialog for item 1004 and leaves that popup open.
	/// </summary>
	private void OnClickUIMissionPUPatrolDroneWarning(UIMissionPUPatrolDroneWarning.eButton i_Button)
	{
		switch (i_Button)
		{
		case global::UIMissionPUPatrolDroneWarning.eButton.CLOSE:
		case global::UIMissionPUPatrolDroneWarning.eButton.BG:
		case global::UIMissionPUPatrolDroneWarning.eButton.CANCEL:
			Singleton<Evac_PopupWindowManager>.Instance.Close(this.UIMissionPUPatrolDroneWarning.Window);
			UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_CLOSE);
			break;
		case global::UIMissionPUPatrolDroneWarning.eButton.SHOP:
			Singleton<GlobalDataManager>.Instance.DialogShop(1004, null);
			UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_OPEN);
			break;
		}
	}

	public void SetMissionName(string i_MissionName)
	{
		this.m_Labels[7].text = i_MissionName;
	}

	public void SetMissionInfo(string i_MissionInfo)
	{
		this.m_Labels[0].text = i_MissionInfo;
	}

	/// <summary>
	/// Scales the stored integer by 0.1 and splits the text at the decimal point across two labels.
	/// For example, 1234 gives "123.4", so the integer label shows "123" and the decimal label
	/// shows "4". Invariant culture keeps the separator a '.', which is what LastIndexOf looks for.
	/// The colour is applied to both labels and the point sprite even when no '.' is found.
	/// </summary>
	public void SetCrimeCoefficient(int i_CharacterId, int i_CrimeCoefficient, Color i_Color)
	{
		float num = (float)i_CrimeCoefficient * 0.1f;
		string text = num.ToString("0.0", CultureInfo.InvariantCulture);
		int num2 = text.LastIndexOf('.');
		if (num2 != -1)
		{
			this.m_Labels[5].text = text.Substring(0, num2);
			this.m_Labels[6].text = text.Substring(num2 + 1, 1);
		}
		this.m_Labels[5].color = i_Color;
		this.m_Labels[6].color = i_Color;
		this.m_Sprites[2].color = i_Color;
	}

	public void SetBodyCoefficient(int i_BodyCoefficient)
	{
		this.m_Labels[2].text = i_BodyCoefficient.ToString();
	}

	public void SetIntelligenceCoefficient(int i_IntelligenceCoefficient)
	{
		this.m_Labels[3].text = i_IntelligenceCoefficient.ToString();
	}

	public void SetMenatlCoefficient(int i_MentalCoefficient)
	{
		this.m_Labels[4].text = i_MentalCoefficient.ToString();
	}

	public void SetDifficulty(int i_Difficulty)
	{
		this.m_Labels[1].text = i_Difficulty.ToString();
	}

	public void SetCharacter(string i_FaceSpriteName, string i_NameSpriteName)
	{
		this.m_Sprites[0].spriteName = i_FaceSpriteName;
		this.m_Sprites[1].spriteName = i_NameSpriteName;
		// MakePixelPerfect resizes the name sprite to the native size of the newly set sprite.
		this.m_Sprites[1].MakePixelPerfect();
	}

	/// <summary>
	/// Besides enabling or disabling the drone button, tints its label sprite gray when disabled
	/// and white when enabled.
	/// </summary>
	public void SetDroneButtonActive(bool i_Active)
	{
		this.m_Buttons[4].SetEnabled(i_Active);
		this.m_Sprites[3].color = ((!i_Active) ? Color.gray : Color.white);
	}

	/// <summary>
	/// Picks a fixed message per stress level. Levels 0, 1, 2 and 3 each have their own, 4 and 5
	/// share one, and any other value, including negatives and anything above 5, falls through to
	/// the last.
	/// </summary>
	public string GetAreaStressText(int i_AreaStress)
	{
		if (i_AreaStress == 0)
		{
			return "エリアストレス注意報、警報は出ていません。";
		}
		if (i_AreaStress == 1)
		{
			return "エリアストレス上昇注意報が発令されています。急激に悪化することはありませんが、今後のエリアストレス変動に注意してください。";
		}
		if (i_AreaStress == 2)
		{
			return "エリアストレス上昇警報が発令されました。今後急激にエリアストレスが悪化する可能性があります。エリアストレスの変動に注意してください。";
		}
		if (i_AreaStress == 3)
		{
			return "エリアストレス上昇特別警報が発令されました。エリアストレスが非常に高く、任務遂行に困難が予想されます。注意してください。";
		}
		if (i_AreaStress >= 4 && i_AreaStress <= 5)
		{
			return "エリアストレス上昇特別警報が発令されました。サイコハザードが発生する可能性があります。警戒して任務にあたってください。";
		}
		return "エリアストレス上昇特別警報が発令されました。極めて高いストレスレベルを確認、いつサイコハザードが発生してもおかしくない状況です。万全の態勢で任務にあたってください。";
	}

	public void SetAreaStress(int i_AreaStress)
	{
		this.m_Labels[8].text = i_AreaStress.ToString();
		this.m_Labels[8].color = UIMissionCommon.GetAreaStressColor(i_AreaStress);
	}

	/// <summary>
	/// Toggles the colliders on the buttons themselves. SetButtonIgnore, by contrast, only controls
	/// whether Update reports their clicks.
	/// </summary>
	public void SetButtonActive(bool i_Active)
	{
		foreach (CommonButton commonButton in this.m_Buttons)
		{
			commonButton.SetValidCollider(i_Active);
		}
	}

	public void SetButtonActive(UIMissionPUMissionCheck.eButton i_Button, bool i_Active)
	{
		this.m_Buttons[(int)i_Button].SetValidCollider(i_Active);
	}

	/// <summary>
	/// Ignore flags only stop Update from reporting clicks, and Setup resets them all to false.
	/// </summary>
	public void SetButtonIgnore(bool i_Ignore)
	{
		for (int i = 0; i < 5; i++)
		{
			this.m_ButtonIgnores[i] = i_Ignore;
		}
	}

	public void SetButtonIgnore(UIMissionPUMissionCheck.eButton i_Button, bool i_Ignore)
	{
		this.m_ButtonIgnores[(int)i_Button] = i_Ignore;
	}

	/// <summary>
	/// SetBefforUserNum is called before the request is sent. The coroutine then waits for
	/// apiProcess.Process to finish the ITEM_USE_PROCESS exchange and checks isError. On success it
	/// raises UseDroneCompletedHandler, closes the second popup and shows the item-get dialog. On
	/// failure it re-enables that popup's buttons so the user can accept again or close it.
	/// </summary>
	private IEnumerator UseDroneConnectingCheck()
	{
		Singleton<GlobalDataManager>.Instance.SetBefforUserNum();
		Singleton<CommunicationManager>.Instance.Send.ItemUseProcess(1004, 1, this.AreaData.AreaId, null);
		yield return base.StartCoroutine(this.apiProcess.Process(CONNECTION_PROCESS.ITEM_USE_PROCESS, null));
		if (!this.apiProcess.isError)
		{
			if (this.UseDroneCompletedHandler != null)
			{
				this.UseDroneCompletedHandler();
			}
			Singleton<Evac_PopupWindowManager>.Instance.Close(this.UIMissionPUPatrolDrone.Window);
			UIMissionCommon.PlaySE(Evac_SoundDefine.Se.TYPE.POPUP_CLOSE);
			Singleton<GlobalDataManager>.Instance.DialogItemGet();
		}
		else
		{
			this.UIMissionPUPatrolDrone.SetButtonActive(true);
		}
		yield break;
	}

	public void SetBlackFrontActive(bool i_Active)
	{
		this.m_Sprites[4].gameObject.SetActive(i_Active);
	}

	[SerializeField]
	private GameObject patrolDronePrefab;

	[SerializeField]
	private GameObject patrolDroneWarningPrefab;

	private CommonButton[] m_Buttons;

	/// <summary>
	/// Per-button flags parallel to m_Buttons. When a flag is set, Update does not report that
	/// button.
	/// </summary>
	private bool[] m_ButtonIgnores;

	private UILabel[] m_Labels;

	private UISprite[] m_Sprites;

	/// <summary>
	/// Order must match eButton, because button i is looked up from path i.
	/// </summary>
	private static readonly string[] ButtonPath = new string[]
	{
		"MainObject/ButtonGroup/Button08/Button08",
		"CommonBlackBG",
		"MainObject/ButtonGroup/Button16/Button16",
		"MainObject/ButtonGroup/Button15_01/Button15",
		"MainObject/ButtonGroup/Button15_02/Button15"
	};

	/// <summary>
	/// Order must match eLabel, because label i is looked up from path i.
	/// </summary>
	private static readonly string[] LabelPath = new string[]
	{
		"MainObject/CommonParts/MIssionInfo/MissionInfo",
		"MainObject/CommonParts/MIssionInfo/Dificulty/Number",
		"MainObject/CommonParts/FontGroup/StatusParts02_01/StatusCount",
		"MainObject/CommonParts/FontGroup/StatusParts02_02/StatusCount",
		"MainObject/CommonParts/FontGroup/StatusParts02_03/StatusCount",
		"MainObject/CommonParts/FontGroup/Status/CrimeCoefficientParts01/font/CrimeCoefficientInteger",
		"MainObject/CommonParts/FontGroup/Status/CrimeCoefficientParts01/font/CrimeCoefficientDecimal",
		"MainObject/CommonParts/FontGroup/MissionName",
		"MainObject/CommonParts/MIssionInfo/AreaAtress/Number"
	};

	/// <summary>
	/// Order must match eSprite, because sprite i is looked up from path i.
	/// </summary>
	private static readonly string[] SpritePath = new string[]
	{
		"MainObject/SpriteGroup/CharacterListParts/Sprite/CharacterFaceImage",
		"MainObject/SpriteGroup/GinozaName",
		"MainObject/SpriteGroup/SpFont_Point02",
		"MainObject/ButtonGroup/Button15_02/SpFont_JyunsaDroneTounyu_JP",
		"BlackFront"
	};

	/// <summary>
	/// One instance serves every item-use request, and its isError is read after each Process call.
	/// </summary>
	private ApiProcess apiProcess = new ApiProcess();

	/// <summary>
	/// MAX equals the button count, 5, which the hard-coded loop bounds match.
	/// </summary>
	public enum eButton
	{
		CLOSE,
		BG,
		CANCEL,
		START,
		DRONE,
		MAX
	}

	public enum eLabel
	{
		MISSION_INFO,
		DIFFICULTY,
		BODY_COEF,
		INTELLI_COEF,
		MENTAL_COEF,
		CRIME_COEF_INT,
		CRIME_COEF_DEC,
		MISSION_NAME,
		AREA_STRESS,
		MAX
	}

	public enum eSprite
	{
		CHARA_FACE,
		CHARA_NAME,
		CRIME_COEF_POINT,
		USE_DRONE,
		BLACK_FRONT,
		MAX
	}
}
