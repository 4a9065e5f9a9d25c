/*
 * Popup with four buttons and no labels or sprites that reports clicks through ButtonClickHandler;
 * the button at index 3 maps to eButton.SHOP. Update does nothing until Initialize has run, and
 * Setup only checks that it has.
 */
using System;
using UnityEngine;

public class UIMissionPUPatrolDroneWarning : Evac_PopupWindow
{
	public event Action<UIMissionPUPatrolDroneWarning.eButton> ButtonClickHandler;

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
	/// Runs once. Button slot i comes from ButtonPath[i], so the paths must follow eButton order.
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
			this.m_Buttons[i] = this.RootObject.transform.Find(UIMissionPUPatrolDroneWarning.ButtonPath[i]).GetComponent<CommonButton>();
		}
		this.m_Labels = new UILabel[0];
		this.m_Sprites = new UISprite[0];
	}

	public void Setup()
	{
		if (!this.IsInitialize)
		{
			return;
		}
	}

	/// <summary>
	/// Each clicked button is reset so it is reported only once, then passed to subscribers as its
	/// eButton value.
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
					this.ButtonClickHandler((UIMissionPUPatrolDroneWarning.eButton)i);
				}
			}
		}
	}

	private CommonButton[] m_Buttons;

	private UILabel[] m_Labels;

	private UISprite[] m_Sprites;

	private static readonly string[] ButtonPath = new string[]
	{
		"MainObject/ButtonGroup/Button08/Button08",
		"CommonBlackBG",
		"MainObject/ButtonGroup/Button03/Button03",
		"MainObject/ButtonGroup/Button02/Button02"
	};

	private static readonly string[] LabelPath = new string[0];

	private static readonly string[] SpritePath = new string[0];

	public enum eButton
	{
		CLOSE,
		BG,
		CANCEL,
		SHOP,
		MAX
	}

	public enum eLabel
	{
		MAX
	}

	public enum eSprite
	{
		MAX
	}
}
