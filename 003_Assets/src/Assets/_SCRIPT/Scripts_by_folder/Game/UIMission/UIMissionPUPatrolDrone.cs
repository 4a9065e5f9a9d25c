/*
 * Shows a confirmation popup for using item 1004 on an area, with before and after values for area
 * stress and for the user's count of that item, and reports its four buttons through
 * ButtonClickHandler. The owner sets Window, subscribes, then calls Initialize and Setup in that
 * order. Once initialized, Update polls for clicks each frame.
 */
using System;
using UnityEngine;

public class UIMissionPUPatrolDrone : Evac_PopupWindow
{
	public event Action<UIMissionPUPatrolDrone.eButton> ButtonClickHandler;

	public GameObject RootObject { get; private set; }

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

	/// <summary>
	/// Runs once. Each button and label slot i comes from path i, so the path tables must follow
	/// eButton and eLabel order. This popup has no sprites, so the sprite array is empty.
	/// </summary>
	public void Initialize()
	{
		if (this.IsInitialize)
		{
			return;
		}
		this.IsInitialize = true;
		this.RootObject = base.gameObject;
		this.m_Buttons = new CommonButton[4];
		for (int i = 0; i < 4; i++)
		{
			this.m_Buttons[i] = this.RootObject.transform.Find(UIMissionPUPatrolDrone.ButtonPath[i]).GetComponent<CommonButton>();
		}
		this.m_Labels = new UILabel[7];
		for (int j = 0; j < 7; j++)
		{
			this.m_Labels[j] = this.RootObject.transform.Find(UIMissionPUPatrolDrone.LabelPath[j]).GetComponent<UILabel>();
		}
		this.m_Sprites = new UISprite[0];
	}

	/// <summary>
	/// The after values are simply one less than the current ones. For example, stress 3 with 2
	/// items held shows 3 to 2 and 2 to 1.
	/// </summary>
	public void Setup(AreaData i_AreaData)
	{
		if (!this.IsInitialize || i_AreaData == null)
		{
			return;
		}
		int userItemNum = Singleton<ItemDataManager>.Instance.GetUserItemNum(1004, null);
		this.SetAreaName(i_AreaData.AreaName);
		this.SetAreaStress(i_AreaData.AreaStress, i_AreaData.AreaStress - 1);
		this.SetDroneNum(userItemNum, userItemNum - 1);
	}

	/// <summary>
	/// Unlike the mission popup, there are no ignore flags. Any click is reset so it fires once,
	/// then reported as its index cast to eButton.
	/// </summary>
	public void Update()
	{
		if (!this.IsInitialize)
		{
			return;
		}
		for (int i = 0; i < 4; i++)
		{
			if (this.m_Buttons[i].IsClick)
			{
				this.m_Buttons[i].ResetState();
				if (this.ButtonClickHandler != null)
				{
					this.ButtonClickHandler((UIMissionPUPatrolDrone.eButton)i);
				}
			}
		}
	}

	public void SetAreaName(string i_AreaName)
	{
		this.m_Labels[6].text = i_AreaName + "\nに『巡査ドローン隊』を投入します。";
	}

	/// <summary>
	/// The difference label shows after minus before, so the values Setup passes always show -1.
	/// </summary>
	public void SetAreaStress(int i_AreaStressBefore, int i_AreaStressAfter)
	{
		this.m_Labels[0].text = i_AreaStressBefore.ToString();
		this.m_Labels[1].text = i_AreaStressAfter.ToString();
		this.m_Labels[2].text = (i_AreaStressAfter - i_AreaStressBefore).ToString();
	}

	public void SetDroneNum(int i_DroneNumBefore, int i_DroneNumAfter)
	{
		this.m_Labels[3].text = i_DroneNumBefore.ToString();
		this.m_Labels[4].text = i_DroneNumAfter.ToString();
		this.m_Labels[5].text = (i_DroneNumAfter - i_DroneNumBefore).ToString();
	}

	public void SetButtonActive(bool i_Active)
	{
		foreach (CommonButton commonButton in this.m_Buttons)
		{
			commonButton.SetValidCollider(i_Active);
		}
	}

	private CommonButton[] m_Buttons;

	private UILabel[] m_Labels;

	private UISprite[] m_Sprites;

	/// <summary>
	/// Order must match eButton, because button i is looked up from path i.
	/// </summary>
	private static readonly string[] ButtonPath = new string[]
	{
		"MainObject/ButtonGroup/Button08/Button08",
		"CommonBlackBG",
		"MainObject/ButtonGroup/Button03/Button03",
		"MainObject/ButtonGroup/Button02/Button02"
	};

	private static readonly string[] LabelPath = new string[]
	{
		"MainObject/FontGroup/AreaStress/Before/AreaStressLevel",
		"MainObject/FontGroup/AreaStress/After/AreaStressLevel",
		"MainObject/FontGroup/AreaStress/DownNumber",
		"MainObject/FontGroup/Drone/NumberBoxParts_01/Number",
		"MainObject/FontGroup/Drone/NumberBoxParts_02/Number",
		"MainObject/FontGroup/Drone/DownNumbe",
		"MainObject/FontGroup/PopUpContents"
	};

	private static readonly string[] SpritePath = new string[0];

	public enum eButton
	{
		CLOSE,
		BG,
		CANCEL,
		ACCEPT,
		MAX
	}

	public enum eLabel
	{
		AREA_STRESS_BEFORE,
		AREA_STRESS_AFTER,
		AREA_STRESS_DOWN,
		DRONE_NUM_BEFORE,
		DRONE_NUM_AFTER,
		DRONE_NUM_DOWN,
		TEXT,
		MAX
	}

	public enum eSprite
	{
		MAX
	}
}
