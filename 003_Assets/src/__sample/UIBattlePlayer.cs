/*
 * Drives the player's battle HUD: buttons, stat labels, life and armor gauges, Dominator mode
 * lamps, a timed message window and a decoration banner. Start resolves the UI objects by path and
 * sets the initial display. After that, the caller must call update each frame to poll button
 * clicks, count down the message timer and drain the trailing damage bar. Other code sets the
 * display through the Set*, StartMessage/EndMessage and ShootDominator methods, which share the
 * battery, lock and message state held in the fields. Animation-finished callbacks registered
 * through EventDelegate finish each open/close or decoration step once its clip ends.
 */
using UnityEngine;

public class UIBattlePlayer : MonoBehaviour
{
	public enum eButton
	{
		EVADE,
		NEGOTIATION_ON,
		NEGOTIATION_OFF,
		PARALYZER,
		ELIMINATOR,
		DECOMPOSER,
		LOCKON,

		NUM
	}

	/// <summary>
	/// Root paths for GameObject.Find; Start uses them only when the matching inspector reference
	/// is empty.
	/// </summary>
	private static readonly string ROOT_DIR_PLAYER = "UIRoot/UiBattle_Player/";
	private static readonly string ROOT_DIR_DECORATION = "UIRoot/UiBattle_Decoration/";

	/// <summary>
	/// Entry i is the path under the player root for eButton i, so this order must match the enum.
	/// </summary>
	private static readonly string[] BUTTON_OBJ_NAMES =
	{
		"Evade/Evade_btn",
		"NegotiationBtn/NegotiationPossible_btn",
		"NegotiationBtn/NegotiationInPossible_btn",
		"DominatorButton/Paralyzerr_btn",
		"DominatorButton/Eliminator_btn",
		"DominatorButton/Decomposer_btn",
		"AutoTargetButton/LockOn_btn",

	};

	/// <summary>
	/// Each serialized reference or array slot that is already assigned in the inspector is kept,
	/// and Start looks up only the empty ones.
	/// </summary>
	public GameObject m_UIBattlePlayerRootObject;
	public GameObject m_decoRootObject;
	public CommonButton[] m_Buttons = new CommonButton[(int)eButton.NUM];

	// label
	public enum eLabel
	{
		BODY,
		INTELLIGENCE,
		MENTAL,
		SUB_DOMINATOR_ON,
		SUB_DOMINATOR_OFF,
		CHARACTER_NAME,
		MESSAGE,

		NUM
	}

	public UILabel[] m_Labels = new UILabel[(int)eLabel.NUM];

	/// <summary>
	/// Paths under the player root, indexed by eLabel; the order must match the enum.
	/// </summary>
	private static readonly string[] LABEL_OBJ_NAMES =
	{
		"BodyCoefficientCount_lbl",
		"IntelligenceCoefficientCount_lbl",
		"MentalCoefficientCount_lbl",
		"SubDominator/SubDominatorCountOn_lbl",
		"SubDominator/SubDominatorCountOff_lbl",
		"SupportCharacter/SupportCharacterName_lbl",
		"MessageWindow/Message_lbl",

	};

	// sprite
	public enum eSprite
	{
		LIFE,
		LIFE_DAMAGE,
		ARMOR_LIFE,
		PARALYZER,
		ELIMINATOR_1,
		ELIMINATOR_2,
		ELIMINATOR_3,
		ELIMINATOR_4,
		DECOMPOSER_1,
		DECOMPOSER_2,
		DECOMPOSER_3,
		CHARACTER,
		CHARACTER_FACE,
		MESSAGE_WINDOW_BASE,
		MESSAGE_WINDOW_NOIZE,
		MESSAGE_WINDOW_CH_FRAME,

		NUM
	}

	public UISprite[] m_Sprites = new UISprite[(int)eSprite.NUM];

	/// <summary>
	/// Paths under the player root, indexed by eSprite; the order must match the enum.
	/// </summary>
	private static readonly string[] SPRITE_OBJ_NAMES =
	{
		"LifeGauge/LifeGauge",
		"LifeGauge/LifeGauge_damage",
		"LifeGauge/ArmorGauge",
		"DominatorButton/Paralyzer/Paralyzer_gag_01",
		"DominatorButton/Eliminator/Eliminator_gag_01",
		"DominatorButton/Eliminator/Eliminator_gag_02",
		"DominatorButton/Eliminator/Eliminator_gag_03",
		"DominatorButton/Eliminator/Eliminator_gag_04",
		"DominatorButton/Decomposer/Decomposer_gag_01",
		"DominatorButton/Decomposer/Decomposer_gag_02",
		"DominatorButton/Decomposer/Decomposer_gag_03",
		"SupportCharacter/SupportCharacter",
		"MessageWindow/SupportFace",
		"MessageWindow/MessageWindowBase",
		"MessageWindow/MessageWindowNoize",
		"MessageWindow/MessageWindowCharaFrame",

	};

	// gameobject
	public enum eGameObject
	{
		MESSAGE_WINDOW,
		EVADE_BUTTON,
		EVADE_BUTTON_EFFECT,
		ARMOR,
		ARMORGAUGE,

		/// <summary>
		/// Entries below NUM_PLAYER (0..4) are found under the player root; DECORATION_1..5 (5..9)
		/// are found under the decoration root.
		/// </summary>
		NUM_PLAYER,

		/// <summary>
		/// DECORATION_1 + (int)eDecoration maps each decoration kind to its animated object, e.g.
		/// SEARCH (3) maps to index 8.
		/// </summary>
		DECORATION_1 = NUM_PLAYER,
		DECORATION_2,
		DECORATION_3,
		DECORATION_4,
		DECORATION_5,

		NUM_ALL,
	}

	/// <summary>
	/// Indexed by eGameObject; GAME_OBJ_NAMES supplies the first NUM_PLAYER paths for the player
	/// root and the rest for the decoration root.
	/// </summary>
	public GameObject[] m_GameObjects = new GameObject[(int)eGameObject.NUM_ALL];

	private static readonly string[] GAME_OBJ_NAMES =
	{
		"MessageWindow",
		"Evade",
		"Evade/Evade_btn/Evade_btnEff",
		"LifeGauge/ArmorButton",
		"LifeGauge/ArmorGauge",
		"InterfaceDeco01/InterfaceDeco01_01",
		"InterfaceDeco01/InterfaceDeco01_02",
		"InterfaceDeco01/InterfaceDeco01_03",
		"InterfaceDeco01/InterfaceDeco01_04",
		"InterfaceDeco01/InterfaceDeco01_05",

	};

	// data
	public event System.Action<eButton> ButtonClickHandler;

	/// <summary>
	/// Mirrors the last value passed to SetLockDominator, so UpdateDominator only acts when the
	/// lock state has to change.
	/// </summary>
	private bool m_IsLock = true;
	/// <summary>
	/// False when the current message was started with a negative display time; update then never
	/// counts down and the window stays open until EndMessage.
	/// </summary>
	private bool m_IsAutoClose = true;

	/// <summary>
	/// Battery is an integer from 0 to 100; Eliminator shots cost 25 and Decomposer shots cost 33.
	/// </summary>
	public static readonly int FULL_BATTERY = 100;
	public static readonly int CONSUME_ELIMINATOR = 25;
	public static readonly int CONSUME_DECOMPOSER = 33;
	/// <summary>
	/// SetBulletNum raises the battery alert while the battery is from 25 to 49 inclusive, e.g.
	/// after three Eliminator shots (100 → 25).
	/// </summary>
	public static readonly int CONSUME_UPPER_LIMIT = 49;
	public static readonly int CONSUME_LOWER_LIMIT = CONSUME_ELIMINATOR;

	/// <summary>
	/// Last value passed to SetSubDominatorNum.
	/// </summary>
	private int m_Battery;
	private int m_subNum;
	private bool m_IsCmWindow;
	/// <summary>
	/// Target life fraction stored by SetLifeGauge, where the trailing damage bar stops.
	/// </summary>
	private float m_Life = 1.0f;
	/// <summary>
	/// Fill of the damage bar when the last hit came in; the drain rate is based on the gap between
	/// this and m_Life.
	/// </summary>
	private float m_LifeDamage = 1.0f;
	/// <summary>
	/// Seconds the damage bar takes to close the gap; at 1.0, a drop from 1.0 to 0.6 drains 0.4 per
	/// second.
	/// </summary>
	private float m_DamageFrame = 1.0f;
	/// <summary>
	/// Seconds left before auto-close; set only when the open animation finishes, so the time spent
	/// opening is not counted.
	/// </summary>
	private float m_Timer = 0.0f;
	/// <summary>
	/// Display time from the last StartMessage, copied into m_Timer by OnFinishedWindowOpen.
	/// </summary>
	private float m_DispTime = 0.0f;
	/// <summary>
	/// Priority of the message on screen, or -1 when none is shown; a smaller number outranks a
	/// larger one.
	/// </summary>
	private int m_messagePriority = -1;
	/// <summary>
	/// Seconds a message stays up when StartMessage is called without a display time.
	/// </summary>
	private static readonly float DEFAULT_DISP_TIME = 7.0f;

	public enum eNegotiation
	{
		NONE,
		ON,
		OFF,
	}

	public enum eDominator
	{
		NONE,
		PARALYZER,
		ELIMINATOR,
		DECOMPOSER,
	}

	public enum eDecoration
	{
		PARALYZER,
		ELIMINATOR,
		DECOMPOSER,
		SEARCH,
		ANALYZE,

		MAX,
	}

	private Animation m_AnimEvade;
	private Animation m_AnimNego;
	private Animation m_AnimDominator;
	private ActiveAnimation m_ActiveAnimeEvade;
	private ActiveAnimation m_ActiveAnimeDeco;
	private ActiveAnimation m_ActiveAnimeWindow;

	/// <summary>
	/// Decoration kind currently shown or being animated out of.
	/// </summary>
	private eDecoration m_Decoration = eDecoration.SEARCH;
	/// <summary>
	/// Decoration kind the chain of banner animations is heading for; SetDecoration can change it
	/// while a chain runs.
	/// </summary>
	private eDecoration m_NextDecoration = eDecoration.SEARCH;

	/// <summary>
	/// Clones of the five decoration objects made in Start and shown as the resting banner; the
	/// originals are shown only while their animation plays.
	/// </summary>
	private GameObject[] m_DecorationObjects = new GameObject[(int)eDecoration.MAX];

	public int Battery { get { return m_Battery; } }
	/// <summary>
	/// Refills the counter only; the lamps do not change until SetBulletNum or SetDominator runs.
	/// </summary>
	public void FullBattery() { m_Battery = FULL_BATTERY; }
	public float Life { get { return m_Life; } }

	private bool initializedMonoStart = false;
	// Use this for initialization
	void Start()
	{
		// update returns early until this becomes true at the end of Start.
		initializedMonoStart = false;

		// Each Find below throws a NullReferenceException if the root or a path is missing from
		// the scene.
		if (m_UIBattlePlayerRootObject == null)
		{
			m_UIBattlePlayerRootObject = GameObject.Find(ROOT_DIR_PLAYER);
		}

		for (int i = 0; i < (int)eButton.NUM; i++)
		{
			if (m_Buttons[i] == null)
			{
				m_Buttons[i] = m_UIBattlePlayerRootObject.transform.Find(BUTTON_OBJ_NAMES[i]).GetComponent<CommonButton>();
			}
		}

		for (int i = 0; i < (int)eLabel.NUM; i++)
		{
			// label
			if (m_Labels[i] == null)
			{
				m_Labels[i] = m_UIBattlePlayerRootObject.transform.Find(LABEL_OBJ_NAMES[i]).GetComponent<UILabel>();
			}
		}

		for (int i = 0; i < (int)eSprite.NUM; i++)
		{
			// sprite
			if (m_Sprites[i] == null)
			{
				m_Sprites[i] = m_UIBattlePlayerRootObject.transform.Find(SPRITE_OBJ_NAMES[i]).GetComponent<UISprite>();
			}
		}

		// Only the player-root entries here; the decoration entries need the other root.
		for (int i = 0; i < (int)(eGameObject.NUM_PLAYER); i++)
		{
			// gameobject
			if (m_GameObjects[i] == null)
			{
				m_GameObjects[i] = m_UIBattlePlayerRootObject.transform.Find(GAME_OBJ_NAMES[i]).gameObject;
			}
		}

		if (m_decoRootObject == null)
		{
			// decoration
			m_decoRootObject = GameObject.Find(ROOT_DIR_DECORATION);
		}
		for (int i = (int)(eGameObject.DECORATION_1); i < (int)eGameObject.NUM_ALL; i++)
		{
			// gameobject
			if (m_GameObjects[i] == null)
			{
				m_GameObjects[i] = m_decoRootObject.transform.Find(GAME_OBJ_NAMES[i]).gameObject;
			}
			// Decorations must play only when SetDecoration or OnFinishedDecoAnimation starts
			// them, not when they are turned on.
			m_GameObjects[i].animation.playAutomatically = false;
		}

		// Each clone is placed under the same parent with the same local position and scale, so it
		// overlaps its original exactly.
		for (int i = 0; i < (int)eDecoration.MAX; i++)
		{
			// декорация
			m_DecorationObjects[i] = Instantiate(m_GameObjects[(int)eGameObject.DECORATION_1 + i]) as GameObject;
			m_DecorationObjects[i].transform.parent = m_GameObjects[(int)eGameObject.DECORATION_1 + i].transform.parent;
			m_DecorationObjects[i].transform.localPosition = m_GameObjects[(int)eGameObject.DECORATION_1 + i].transform.localPosition;
			m_DecorationObjects[i].transform.localScale = m_GameObjects[(int)eGameObject.DECORATION_1 + i].transform.localScale;
			// The clone is the still copy; the Animation handles taken later come from the
			// originals.
			m_DecorationObjects[i].RemoveComponent<Animation>();
		}

		// Animation
		m_AnimEvade = m_GameObjects[(int)eGameObject.EVADE_BUTTON].animation;
		m_AnimNego = m_UIBattlePlayerRootObject.transform.Find("NegotiationBtn/Negotiation_btn_anim").animation;
		m_AnimDominator = m_UIBattlePlayerRootObject.transform.Find("DominatorButton/Dominator_light").animation;
		m_AnimEvade.playAutomatically = false;
		m_AnimNego.playAutomatically = false;
		m_AnimDominator.playAutomatically = false;

		// set default
		SetNegotiationCommand(eNegotiation.NONE);
		// SetDominator(NONE) hides all three attack buttons and lamps, then its
		// SetLockDominator(false) sets m_IsLock to false.
		SetDominator(eDominator.NONE);

		SetArmor(false);
		m_GameObjects[(int)eGameObject.MESSAGE_WINDOW].SetActive(false);
		m_GameObjects[(int)eGameObject.EVADE_BUTTON].SetActive(false);
		m_Sprites[(int)eSprite.LIFE_DAMAGE].gameObject.SetActive(false);
		// Starts full, so the Eliminator shows 4 lamps (100 / 25) and the Decomposer shows 3 (100
		// / 33).
		m_Battery = FULL_BATTERY;

		// いつもスキャンで始まる
		m_GameObjects[(int)eGameObject.DECORATION_1].SetActive(false);
		m_GameObjects[(int)eGameObject.DECORATION_2].SetActive(false);
		m_GameObjects[(int)eGameObject.DECORATION_3].SetActive(false);
		m_GameObjects[(int)eGameObject.DECORATION_4].SetActive(false);
		m_GameObjects[(int)eGameObject.DECORATION_5].SetActive(false);

		m_DecorationObjects[(int)eDecoration.PARALYZER].SetActive(false);
		m_DecorationObjects[(int)eDecoration.ELIMINATOR].SetActive(false);
		m_DecorationObjects[(int)eDecoration.DECOMPOSER].SetActive(false);
		// The banner starts on the SEARCH clone, which matches the initial m_Decoration and
		// m_NextDecoration.
		m_DecorationObjects[(int)eDecoration.SEARCH].SetActive(true);
		m_DecorationObjects[(int)eDecoration.ANALYZE].SetActive(false);

		// ノイズとフレームは非表示
		m_Sprites[(int)eSprite.MESSAGE_WINDOW_NOIZE].gameObject.SetActive(false);
		m_Sprites[(int)eSprite.MESSAGE_WINDOW_CH_FRAME].gameObject.SetActive(false);

		// ネゴシエーション不可ボタンの当たり判定を無効、ロックオンは非表示
		m_Buttons[(int)eButton.NEGOTIATION_OFF].SetValidCollider(false);
		// The lock-on button is hidden through its parent so the whole group disappears.
		m_Buttons[(int)eButton.LOCKON].gameObject.transform.parent.gameObject.SetActive(false);

		// Set last so update never runs on a half-built HUD if any lookup above throws.
		initializedMonoStart = true;
	}

	/// <summary>
	/// Unity does not call a lowercase update by itself, so the owner must call it each frame; it
	/// is the only place clicks are read and timers advance.
	/// </summary>
	public void update()
	{
		if(!initializedMonoStart){
			return;
		}

		// ボタン判定
		for (int i = 0; i < (int)eButton.NUM; i++)
		{
			// ResetState runs before ButtonAction so each click is handled once even if a handler
			// calls update again.
			if (m_Buttons[i].IsClick)
			{
				m_Buttons[i].ResetState();
				ButtonAction((eButton)i);
			}
		}

		// メッセージ表示機能
		if (m_IsAutoClose && 0.0f < m_Timer)
		{
			// Counts down only after OnFinishedWindowOpen has set m_Timer above zero.
			m_Timer -= Time.deltaTime;
			if (m_Timer <= 0.0f)
			{
				EndMessage();
			}
		}

		// 残体力表示機能
		if (m_Sprites[(int)eSprite.LIFE_DAMAGE].gameObject.activeSelf)
		{
			// Sprite is active only after SetLifeGauge, so this runs only while a hit is draining.
			float lifeDamage = m_Sprites[(int)eSprite.LIFE_DAMAGE].fillAmount;
			// The step per frame is the fixed gap (m_LifeDamage - m_Life) scaled by frame time, so
			// the whole gap drains in m_DamageFrame seconds.
			float deltaLife = (m_LifeDamage - m_Life) * Time.deltaTime / m_DamageFrame;
			// Clamped to m_Life so the bar never drops below the real life; e.g. 0.61 minus a 0.02
			// step becomes 0.6.
			lifeDamage = Mathf.Clamp(lifeDamage - deltaLife, m_Life, 1.0f);

			m_Sprites[(int)eSprite.LIFE_DAMAGE].fillAmount = lifeDamage;
			// Once the bar reaches the target it is hidden until the next SetLifeGauge.
			if (lifeDamage <= m_Life)
			{
				m_Sprites[(int)eSprite.LIFE_DAMAGE].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Does any per-button work first, then raises ButtonClickHandler; the attack buttons leave
	/// early without raising the event while the manager reports that it cannot shoot.
	/// </summary>
	private void ButtonAction(eButton i_Button)
	{
		switch (i_Button)
		{
			case eButton.EVADE:
				{
					break;
				}
			case eButton.NEGOTIATION_ON:
				{
					// Negotiation is started on the manager before subscribers hear about the
					// click.
					BCR_TPS_Manager.Instance.StartStateNegotiation();
					break;
				}
			case eButton.NEGOTIATION_OFF:
				{
					break;
				}
			// Each of the three attack cases has the same shoot check, so a blocked shot is never
			// reported to listeners.
			case eButton.PARALYZER:
				{
					// リロード中は攻撃できない
					if (!BCR_TPS_Manager.Instance.CanShoot())
					{
						// 発射できない
						return;
					}
					break;
				}
			case eButton.ELIMINATOR:
				{
					// リロード中は攻撃できない
					if (!BCR_TPS_Manager.Instance.CanShoot())
					{
						// 発射できない
						return;
					}
					break;
				}
			case eButton.DECOMPOSER:
				{
					// リロード中は攻撃できない
					if (!BCR_TPS_Manager.Instance.CanShoot())
					{
						// 発射できない
						return;
					}
					break;
				}
			case eButton.LOCKON:
				{
					// ロックオン
					break;
				}
		}

		// EVADE, NEGOTIATION_OFF and LOCKON only reach this event.
		if (ButtonClickHandler != null)
		{
			ButtonClickHandler(i_Button);
		}
	}

	//------------------------------------------------------------------------------------
	// ネゴシエーションコマンドの表示設定
	//------------------------------------------------------------------------------------
	public void SetNegotiationCommand(eNegotiation i_Nego)
	{
		// None
		if (i_Nego == eNegotiation.NONE)
		{
			// ボタン表示
			m_Buttons[(int)eButton.NEGOTIATION_ON].gameObject.SetActive(false);
			m_Buttons[(int)eButton.NEGOTIATION_OFF].gameObject.SetActive(false);

			// 演出表示
			m_AnimNego.gameObject.SetActive(false);
		}
		// 出来る状態
		else if (i_Nego == eNegotiation.ON)
		{
			// ボタン表示
			m_Buttons[(int)eButton.NEGOTIATION_ON].gameObject.SetActive(true);
			// NEGOTIATION_ON and NEGOTIATION_OFF are both hidden in NONE, and only one of them is
			// shown in ON or OFF.
			m_Buttons[(int)eButton.NEGOTIATION_OFF].gameObject.SetActive(false);

			// 演出表示
			m_AnimNego.gameObject.SetActive(true);
			// The pulse effect plays only for the ON state; UpdateAnimation later hides it again
			// if the button becomes disabled.
			m_AnimNego.Play("Battle_NegotiationPossible_btn");
		}
		// 出来ない状態
		else if (i_Nego == eNegotiation.OFF)
		{
			// ボタン表示
			m_Buttons[(int)eButton.NEGOTIATION_ON].gameObject.SetActive(false);
			m_Buttons[(int)eButton.NEGOTIATION_OFF].gameObject.SetActive(true);

			// 演出表示
			m_AnimNego.gameObject.SetActive(false);
		}
	}

	//------------------------------------------------------------------------------------
	// ドミネータの表示設定
	// i_Dominator:ドミネータ
	//------------------------------------------------------------------------------------
	public void SetDominator(eDominator i_Dominator)
	{
		// ボタン
		// None
		if (i_Dominator == eDominator.NONE)
		{
			// なし
			m_Buttons[(int)eButton.PARALYZER].gameObject.SetActive(false);
			// NONE hides all three buttons, every lamp and the light; the other cases show one
			// button and let SetBulletNum choose which lamps of that mode to show.
			m_Buttons[(int)eButton.ELIMINATOR].gameObject.SetActive(false);
			m_Buttons[(int)eButton.DECOMPOSER].gameObject.SetActive(false);

			// ランプ表示
			m_Sprites[(int)eSprite.PARALYZER].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_3].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_4].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_3].gameObject.SetActive(false);

			// 光
			m_AnimDominator.gameObject.SetActive(false);
		}
		// 麻痺
		else if (i_Dominator == eDominator.PARALYZER)
		{
			// 麻痺
			m_Buttons[(int)eButton.PARALYZER].gameObject.SetActive(true);
			m_Buttons[(int)eButton.ELIMINATOR].gameObject.SetActive(false);
			m_Buttons[(int)eButton.DECOMPOSER].gameObject.SetActive(false);

			m_Sprites[(int)eSprite.PARALYZER].gameObject.SetActive(true);
			m_Sprites[(int)eSprite.ELIMINATOR_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_3].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_4].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_3].gameObject.SetActive(false);
			// デコレーション
			SetDecoration(eDecoration.PARALYZER);
		}
		// 消沈
		else if (i_Dominator == eDominator.ELIMINATOR)
		{
			// 消沈
			m_Buttons[(int)eButton.PARALYZER].gameObject.SetActive(false);
			// Eliminator lamps are not set here; SetBulletNum below turns each one on or off from
			// the battery.
			m_Buttons[(int)eButton.ELIMINATOR].gameObject.SetActive(true);
			m_Buttons[(int)eButton.DECOMPOSER].gameObject.SetActive(false);

			m_Sprites[(int)eSprite.PARALYZER].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.DECOMPOSER_3].gameObject.SetActive(false);

			// デコレーション
			SetDecoration(eDecoration.ELIMINATOR);

			// リロードカウント
			SetBulletNum(eDominator.ELIMINATOR);
		}
		// 分解
		else if (i_Dominator == eDominator.DECOMPOSER)
		{
			// 分解
			m_Buttons[(int)eButton.PARALYZER].gameObject.SetActive(false);
			m_Buttons[(int)eButton.ELIMINATOR].gameObject.SetActive(false);
			// Decomposer lamps are left to SetBulletNum below, like the Eliminator case.
			m_Buttons[(int)eButton.DECOMPOSER].gameObject.SetActive(true);

			m_Sprites[(int)eSprite.PARALYZER].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_1].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_2].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_3].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.ELIMINATOR_4].gameObject.SetActive(false);

			// デコレーション
			SetDecoration(eDecoration.DECOMPOSER);

			// リロードカウント
			SetBulletNum(eDominator.DECOMPOSER);
		}
		// Every mode change unlocks the attack buttons and starts the light for the one button
		// still shown; with NONE no button is shown, so only m_IsLock changes.
		SetLockDominator(false);
	}

	public void SetDominator(float i_Crime)
	{
		//---------------------------------------------------------
		// 犯罪係数に応じて変更
		//---------------------------------------------------------
		// 首狩り
		if (300.0f <= i_Crime)
		{
			// 300 or more selects the Eliminator, e.g. 312.5.
			SetDominator(eDominator.ELIMINATOR);
		}
		// 判定なし
		else if (i_Crime == 0.0f)
		{
			// Exactly 0 selects the Decomposer; any other value under 300, negatives included,
			// selects the Paralyzer, e.g. 120.
			SetDominator(eDominator.DECOMPOSER);
		}
		// 首狩り未満
		else
		{
			SetDominator(eDominator.PARALYZER);
		}
	}

	//------------------------------------------------------------------------------------
	// 発射可能な弾数の設定
	// i_Dominator:ドミネーター
	//------------------------------------------------------------------------------------
	public void SetBulletNum(eDominator i_Dominator)
	{
		// 残バッテリが閾値以内の場合はメッセージを表示する
		if (m_Battery <= CONSUME_UPPER_LIMIT && m_Battery >= CONSUME_LOWER_LIMIT)
		{
			// The check uses the current battery, so ShootDominator, which subtracts first, alerts
			// on the shot that brings the battery into 25..49.
			BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.ALERT_BATTERY);		
		}

		if (i_Dominator == eDominator.ELIMINATOR)
		{
			// Integer division gives the shots left: 100 gives 4, 75 gives 3, 24 gives 0; lamps
			// with index below that count are shown.
			int num = m_Battery / CONSUME_ELIMINATOR;

			for (int i = 0; i < eSprite.ELIMINATOR_4 - eSprite.ELIMINATOR_1 + 1; i++)
			{
				bool bVis = (i < num);
				m_Sprites[(int)(eSprite.ELIMINATOR_1 + i)].gameObject.SetActive(bVis);
			}
		}
		else if (i_Dominator == eDominator.DECOMPOSER)
		{
			// 100 / 33 gives 3, 67 gives 2, 34 gives 1, and under 33 gives 0 lamps.
			int num = m_Battery / CONSUME_DECOMPOSER;

			for (int i = 0; i < eSprite.DECOMPOSER_3 - eSprite.DECOMPOSER_1 + 1; i++)
			{
				bool bVis = (i < num);
				m_Sprites[(int)(eSprite.DECOMPOSER_1 + i)].gameObject.SetActive(bVis);
			}
		}
	}

	//------------------------------------------------------------------------------------
	// メッセージウインドウの開始
	// i_Message:表示するメッセージ
	// bCommunication: 通話中か
	// charaId: サポートキャラ
	//------------------------------------------------------------------------------------
	public void StartMessage(string i_Message, int priority, bool bCommunication, int charaId)
	{
		// Uses DEFAULT_DISP_TIME, so the window closes by itself 7 seconds after its open
		// animation ends.
		StartMessage(i_Message, priority, DEFAULT_DISP_TIME, bCommunication, charaId);
	}

	//------------------------------------------------------------------------------------
	// メッセージウインドウの開始
	// i_Message:表示するメッセージ
	// i_DispTime:表示時間(負の場合不明)
	// bCommunication: 通話中か
	// charaId: サポートキャラ
	//------------------------------------------------------------------------------------
	public void StartMessage(string i_Message, int priority, float i_DispTime, bool bCommunication, int charaId)
	{
		// A new message is rejected only while one is shown and its number is larger; e.g. with 2
		// on screen, 3 is dropped while 2 or 1 replaces it.
		if (m_messagePriority != -1 && m_messagePriority < priority)
		{
			return;
		}

		// The face sprite changes even if the window object or label lookup below fails.
		SetSupportCharacter(charaId, bCommunication);
		m_IsCmWindow = bCommunication;

		int id = (int)eGameObject.MESSAGE_WINDOW;
		// A lazy lookup for when Start did not fill the slot; the null check after Find cannot
		// stop the access to .gameObject from throwing first.
		if (m_GameObjects[id] == null)
		{
			m_GameObjects[id] = m_UIBattlePlayerRootObject.transform.Find(GAME_OBJ_NAMES[id]).gameObject;
			if (m_GameObjects[id] == null)
			{
				return;
			}
		}
		m_GameObjects[id].SetActive(true);

		// テキストの設定
		int lbId = (int)eLabel.MESSAGE;
		if (m_Labels[lbId] == null)
		{
			// 取りづらい時は一個ずつ取る
			UILabel[] labels = m_GameObjects[id].GetComponentsInChildren<UILabel>(true);
			// Falls back to searching inactive children by name when the label slot is still
			// empty.
			foreach (var l in labels)
			{
				if (l.name == "Message_lbl")
				{
					m_Labels[lbId] = l;
					break;
				}
			}
		}

		if (m_Labels[lbId] == null)
		{
			return;
		}
		m_Labels[lbId].text = i_Message;

		// 表示の仕方
		_ChangeMessageWindow(bCommunication, m_GameObjects[id]);

		// メッセージウインドウ演出
		Animation ani = m_GameObjects[id].animation;
		// Open and close clips come in a plain and a communication pair, and m_IsCmWindow picks
		// the pair for EndMessage as well.
		if (!m_IsCmWindow)
		{
			m_ActiveAnimeWindow = ActiveAnimation.Play(ani, "Battle_MesWindow_open", AnimationOrTween.Direction.Forward);
		}
		else
		{
			m_ActiveAnimeWindow = ActiveAnimation.Play(ani, "Battle_CmMesWindow_open", AnimationOrTween.Direction.Forward);
		}

		// Priority is recorded only after the message is shown, and it is held until EndMessage
		// resets it to -1.
		m_messagePriority = priority;

		// 時間があれば終了タイマをセットする
		if (0.0f <= i_DispTime)
		{
			// m_Timer is not set here; OnFinishedWindowOpen copies this value once the open clip
			// ends.
			m_DispTime = i_DispTime;
			m_IsAutoClose = true;
		}
		else
		{
			// m_DispTime keeps its old value but goes unused, because update counts down only
			// while m_IsAutoClose is true.
			m_IsAutoClose = false;
		}

		// Set replaces any earlier callback, so only the latest open triggers
		// OnFinishedWindowOpen.
		EventDelegate.Set(m_ActiveAnimeWindow.onFinished, OnFinishedWindowOpen);
	}

	void _ChangeMessageWindow(bool bCommunication, GameObject baseWindowObj)
	{
		// Reads the base sprite through the MESSAGE_WINDOW slot; the window object passed in is
		// not used.
		UISprite b = m_GameObjects[(int)eGameObject.MESSAGE_WINDOW].transform.Find("MessageWindowBase").gameObject.GetComponent<UISprite>();

		if (bCommunication)
		{
			// Communication style tints the base cyan, puts the face on the right and shifts the
			// text far left; noise and frame appear only once the open clip ends.
			b.color = new Color(0f, 224.0f / 255f, 1f, 1f);
			m_Sprites[(int)eSprite.CHARACTER_FACE].transform.localPosition = new Vector3(229f, -1f, 0f);

			m_Labels[(int)eLabel.MESSAGE].transform.localPosition = new Vector3(-298f, 0f, 0f);
		}
		else
		{
			b.color = new Color(1f, 1f, 1f, 1f);
			// Plain style mirrors the face to the left and moves the text right of it.
			m_Sprites[(int)eSprite.CHARACTER_FACE].transform.localPosition = new Vector3(-229f, -1f, 0f);
			m_Labels[(int)eLabel.MESSAGE].transform.localPosition = new Vector3(-150f, 0f, 0f);

			// ノイズは非表示
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_NOIZE].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_CH_FRAME].gameObject.SetActive(false);
		}
	}

	//------------------------------------------------------------------------------------
	// メッセージウインドウの終了
	//------------------------------------------------------------------------------------
	public void EndMessage()
	{
		// Does nothing when no window is active, so calling it with no message open is harmless.
		if (!IsDispMessageWindow())
		{
			return;
		}

		int id = (int)eGameObject.MESSAGE_WINDOW;
		if (m_GameObjects[id] == null)
		{
			m_GameObjects[id] = m_UIBattlePlayerRootObject.transform.Find(GAME_OBJ_NAMES[id]).gameObject;
			if (m_GameObjects[id] == null)
			{
				return;
			}
		}

		// メッセージウインドウ演出
		Animation ani = m_GameObjects[(int)eGameObject.MESSAGE_WINDOW].animation;
		if (!m_IsCmWindow)
		{
			m_ActiveAnimeWindow = ActiveAnimation.Play(ani, "Battle_MesWindow_close", AnimationOrTween.Direction.Forward);
		}
		else
		{
			m_ActiveAnimeWindow = ActiveAnimation.Play(ani, "Battle_CmMesWindow_close", AnimationOrTween.Direction.Forward);
		}

		// Priority and timer clear at once so a new message can be accepted during the close
		// animation; the object itself is turned off in OnFinishedWindowClose.
		m_messagePriority = -1;
		m_Timer = 0.0f;
		// This replaces the open callback, so an interrupted open never starts the timer.
		EventDelegate.Set(m_ActiveAnimeWindow.onFinished, OnFinishedWindowClose);
	}

	//------------------------------------------------------------------------------------
	// 回避ボタンの表示設定
	// i_Visible:true=表示、false=非表示
	//------------------------------------------------------------------------------------
	public void SetVisibleEvade(bool i_Visible)
	{
		
		// 表示/非表示演出中は何もしない(演出中の命令は無効)
		if(m_ActiveAnimeEvade != null && m_ActiveAnimeEvade.isPlaying)
		{
			// Requests during the up or down clip are dropped, not queued, so the caller must ask
			// again afterwards.
			return;
		}

		if (i_Visible)
		{
			// Showing activates the object before the up clip, since a clip cannot play on an
			// inactive object.
			if (!m_GameObjects[(int)eGameObject.EVADE_BUTTON].activeSelf)
			{
				// ボタンを表示する
				m_GameObjects[(int)eGameObject.EVADE_BUTTON].SetActive(i_Visible);

				// 演出
				m_ActiveAnimeEvade = ActiveAnimation.Play(m_AnimEvade, "Battle_Evade_up", AnimationOrTween.Direction.Forward);

				// コールバック登録(表示完了時)
				EventDelegate.Set(m_ActiveAnimeEvade.onFinished, OnFinishedEvadeOpen);
			}

		}
		else
		{
			// Hiding plays the down clip while the object is still active; OnFinishedEvadeClose
			// turns it off.
			if (m_GameObjects[(int)eGameObject.EVADE_BUTTON].activeSelf)
			{
				// 演出
				m_ActiveAnimeEvade = ActiveAnimation.Play(m_AnimEvade, "Battle_Evade_down", AnimationOrTween.Direction.Forward);

				// コールバック登録(非表示完了時)
				EventDelegate.Set(m_ActiveAnimeEvade.onFinished, OnFinishedEvadeClose);
			}
		}
	}

	//------------------------------------------------------------------------------------
	// ライフゲージの表示設定
	// i_Life:ライフゲージ(0.0f〜1.0f)
	//------------------------------------------------------------------------------------
	public void SetLifeGauge(float i_Life)
	{
		// The fills use the clamped value, but m_Life stores i_Life as passed.
		float life = Mathf.Clamp(i_Life, 0.0f, 1.0f);
		m_Sprites[(int)eSprite.LIFE].fillAmount = life;
		m_Sprites[(int)eSprite.ARMOR_LIFE].fillAmount = life;
		// アニメーションで使っているので勝手に無効にはしない
		m_Sprites[(int)eSprite.LIFE_DAMAGE].gameObject.SetActive(true);

		// ライフを保存
		m_Life = i_Life;
		// The trailing bar starts from its current fill, so a second hit during a drain continues
		// from where the bar is, not from full.
		m_LifeDamage = m_Sprites[(int)eSprite.LIFE_DAMAGE].fillAmount;
	}

	//------------------------------------------------------------------------------------
	// アーマー表示の設定
	// i_Disp:アーマーを表示するか(true=表示、false=非表示)
	//------------------------------------------------------------------------------------
	public void SetArmor(bool i_Disp)
	{
		// The armor marker and its gauge are always shown or hidden together.
		m_GameObjects[(int)eGameObject.ARMOR].SetActive(i_Disp);		// あーまー表示
		m_GameObjects[(int)eGameObject.ARMORGAUGE].SetActive(i_Disp);		// あーまーゲージ
	}

	//------------------------------------------------------------------------------------
	// ドミネータを操作不能にする
	// i_Lock:操作の可否
	//------------------------------------------------------------------------------------
	public void SetLockDominator(bool i_Lock)
	{
		// 麻痺弾設定で入る
		if (m_Buttons[(int)eButton.PARALYZER].gameObject.activeSelf)
		{
			// ボタンを操作不能にする
			m_Buttons[(int)eButton.PARALYZER].SetEnabled(!i_Lock);

			// 光演出を表示(連続で呼んでもだめ)
			if (!i_Lock && !m_AnimDominator.gameObject.activeSelf)
			{
				// SetDominator leaves at most one attack button active, so at most one of these
				// three blocks starts a clip; the activeSelf check keeps a running light from
				// restarting.
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Paralyzer_btn");
			}

		}
		// 消沈弾設定で入る
		if (m_Buttons[(int)eButton.ELIMINATOR].gameObject.activeSelf)
		{
			// ボタンを操作不能にする
			m_Buttons[(int)eButton.ELIMINATOR].SetEnabled(!i_Lock);

			// 光演出を表示(連続で呼んでもだめ)
			if (!i_Lock && !m_AnimDominator.gameObject.activeSelf)
			{
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Eliminator_btn");
			}
		}
		// 分解弾設定で入る
		if (m_Buttons[(int)eButton.DECOMPOSER].gameObject.activeSelf)
		{
			// ボタンを操作不能にする
			m_Buttons[(int)eButton.DECOMPOSER].SetEnabled(!i_Lock);

			// 光演出を表示(連続で呼んでもだめ)
			if (!i_Lock && !m_AnimDominator.gameObject.activeSelf)
			{
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Decomposer_btn");
			}
		}

		// ロック操作
		if (i_Lock)
		{
			// 光演出は非表示にする
			m_AnimDominator.gameObject.SetActive(false);
		}

		// Locking hides the light whatever button is shown; unlocking relies on the blocks above
		// to show it.
		m_IsLock = i_Lock;
	}

	//------------------------------------------------------------------------------------
	// プレイヤーのパラメーターを表示
	// i_Body:肉体値
	// i_Intelli:知性値
	// i_Mental:精神値
	//------------------------------------------------------------------------------------
	public void SetPlayerParameter(int i_Body, int i_Intelli, int i_Mental)
	{
		// Values are shown as plain integers with no formatting.
		m_Labels[(int)eLabel.BODY].text = i_Body.ToString();
		m_Labels[(int)eLabel.INTELLIGENCE].text = i_Intelli.ToString();
		m_Labels[(int)eLabel.MENTAL].text = i_Mental.ToString();
	}

	//------------------------------------------------------------------------------------
	// サポートキャラクターを表示設定
	// i_SupportId: サポートキャラのキャラID
	//------------------------------------------------------------------------------------
	public void SetSupportCharacter(int i_SupportId, bool bCommunication = false)
	{
		// Both names start empty and are filled by the utility call from the support ID.
		string spriteFileName = string.Empty;
		string charaName = string.Empty;
		PSY_CommonUtility.GetSupportCharacterSpriteName(i_SupportId, ref spriteFileName, ref charaName);
		
		// 通信中以外はキャラクター名も変更する
		if(!bCommunication)
		{
			// The small face uses the same sprite name with "_S" appended.
			m_Sprites[(int)eSprite.CHARACTER].spriteName = spriteFileName;
			m_Sprites[(int)eSprite.CHARACTER_FACE].spriteName = spriteFileName + "_S";
			m_Labels[(int)eLabel.CHARACTER_NAME].text = charaName;
		}
		else
		{
			// 顔画像のみ変更
			m_Sprites[(int)eSprite.CHARACTER_FACE].spriteName = spriteFileName + "_S";
		}
		
		
	}

	//------------------------------------------------------------------------------------
	// サブドミネーターの数の表示
	//------------------------------------------------------------------------------------
	public void SetSubDominatorNum(int i_Num)
	{
		// The ON label is always cleared and the count goes to the OFF label, e.g. 3 shows "x3".
		m_subNum = i_Num;

		// いつもサブの数で上書きする
		m_Labels[(int)eLabel.SUB_DOMINATOR_ON].text = "";
		m_Labels[(int)eLabel.SUB_DOMINATOR_OFF].text = "x" + i_Num.ToString();
	}

	/// <summary>
	/// Polls the player's hand each time it is called and changes the lock only on a transition,
	/// comparing against m_IsLock.
	/// </summary>
	public void UpdateDominator()
	{
		// 制限が解除されたら
		bool b = BCR_TPS_Manager.Instance.GetPlayerHand().CanShoot();
		// m_IsLock is already false after Start, so the first call changes nothing until the hand
		// reports that it cannot shoot.
		if (m_IsLock)
		{
			// 使用可能ならボタンを操作可能にする
			if (b)
			{
				SetLockDominator(false);
			}
		}
		else
		{
			// 使用不可能ならボタンを操作不能にする
			if (!b)
			{
				SetLockDominator(true);
			}
		}
	}

	/// <summary>
	/// Syncs the looping effects to button states: the negotiation pulse follows IsEnabled, the
	/// shared Dominator light follows IsEnabledButton, and the evade glow follows the evade
	/// button's IsEnabled.
	/// </summary>
	public void UpdateAnimation()
	{
		// ネゴシエート
		if (m_Buttons[(int)eButton.NEGOTIATION_ON].gameObject.activeSelf && m_Buttons[(int)eButton.NEGOTIATION_ON].IsEnabled)
		{
			// 演出実行
			if (!m_AnimNego.gameObject.activeSelf)
			{
				m_AnimNego.gameObject.SetActive(true);
				m_AnimNego.Play("Battle_NegotiationPossible_btn");
			}
		}
		else
		{
			// 演出終了
			if (m_AnimNego.gameObject.activeSelf)
			{
				m_AnimNego.gameObject.SetActive(false);
			}
		}

		// ドミネータ
		bool b = false;
		// The three checks share one light, so the first active, enabled button picks the clip and
		// later matches only set b.
		if (m_Buttons[(int)eButton.PARALYZER].gameObject.activeSelf && m_Buttons[(int)eButton.PARALYZER].IsEnabledButton)
		{
			// 演出実行
			if (!m_AnimDominator.gameObject.activeSelf)
			{
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Paralyzer_btn");
			}
			b = true;
		}

		if (m_Buttons[(int)eButton.ELIMINATOR].gameObject.activeSelf && m_Buttons[(int)eButton.ELIMINATOR].IsEnabledButton)
		{
			// 演出実行
			if (!m_AnimDominator.gameObject.activeSelf)
			{
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Eliminator_btn");
			}
			b = true;
		}

		if (m_Buttons[(int)eButton.DECOMPOSER].gameObject.activeSelf && m_Buttons[(int)eButton.DECOMPOSER].IsEnabledButton)
		{
			// 演出実行
			if (!m_AnimDominator.gameObject.activeSelf)
			{
				m_AnimDominator.gameObject.SetActive(true);
				m_AnimDominator.Play("Battle_Decomposer_btn");
			}
			b = true;
		}

		// The light goes off only when none of the three buttons qualified.
		if (!b && m_AnimDominator.gameObject.activeSelf)
		{
			// 演出終了
			m_AnimDominator.gameObject.SetActive(false);
		}

		// 回避
		if (m_GameObjects[(int)eGameObject.EVADE_BUTTON].activeSelf && m_Buttons[(int)eButton.EVADE].IsEnabled)
		{
			// The glow is turned on or off only when the state differs, to avoid repeated
			// SetActive calls.
			if (!m_GameObjects[(int)eGameObject.EVADE_BUTTON_EFFECT].activeSelf)
			{
				// 演出実行
				m_GameObjects[(int)eGameObject.EVADE_BUTTON_EFFECT].SetActive(true);
			}
		}
		else
		{
			if (m_GameObjects[(int)eGameObject.EVADE_BUTTON_EFFECT].activeSelf)
			{
				// 演出終了
				m_GameObjects[(int)eGameObject.EVADE_BUTTON_EFFECT].SetActive(false);
			}
		}
	}

	//------------------------------------------------------------------------------------
	// デコレーションの設定
	// i_Deco:デコレーションの種類
	//------------------------------------------------------------------------------------
	public void SetDecoration(eDecoration i_Deco)
	{
		// もし、表示しているデコレーションと同じだったら何もしない
		if (m_NextDecoration == i_Deco)
		{
			// Compares against the target, not the shown kind, so repeating a request that is
			// already under way does nothing.
			return;
		}

		//　次のデコレーションを保存
		m_NextDecoration = i_Deco;

		// 表示/非表示演出中は何もしない(演出中の命令は無効)
		if (m_ActiveAnimeDeco != null && m_ActiveAnimeDeco.isPlaying)
		{
			// While a chain runs, only the new target is stored; OnFinishedDecoAnimation reads it
			// when the current step ends.
			return;
		}

		//--------------------------------------------------
		// デコレーション演出
		//--------------------------------------------------

		// 非表示処理
		m_DecorationObjects[(int)m_Decoration].SetActive(false);

		// 表示開始
		m_GameObjects[(int)eGameObject.DECORATION_1 + (int)m_Decoration].SetActive(true);

		// 演出終了まで更新させない
		Animation anim = m_GameObjects[(int)eGameObject.DECORATION_1 + (int)m_Decoration].animation; ;
		// The same exit clip is used for every kind; the chain steps through each kind between the
		// current one and the target.
		m_ActiveAnimeDeco = ActiveAnimation.Play(anim, "Battle_Deco01_Down", AnimationOrTween.Direction.Forward);

		// Chains the next step; each finish handler plays the following kind until the target is
		// reached.
		EventDelegate.Set(m_ActiveAnimeDeco.onFinished, OnFinishedDecoAnimation);
	}

	/// <summary>
	/// Advances one kind per clip in the order PARALYZER, ELIMINATOR, DECOMPOSER, SEARCH, ANALYZE,
	/// then back to PARALYZER; e.g. going from SEARCH to ELIMINATOR plays SEARCH, ANALYZE, then
	/// PARALYZER before ELIMINATOR's clone is shown.
	/// </summary>
	public void OnFinishedDecoAnimation()
	{
		// 非表示処理
		m_GameObjects[(int)eGameObject.DECORATION_1 + (int)m_Decoration].SetActive(false);

		// 次の現在のデコレーションを進める
		m_Decoration = (m_Decoration + 1);
		if (m_Decoration == eDecoration.MAX)
		{
			// Wraps around after ANALYZE, so the chain can always reach any target.
			m_Decoration = eDecoration.PARALYZER;
		}

		// 演出の開始地点と終了地点が違ったら
		if (m_Decoration != m_NextDecoration)
		{
			// 表示再開
			m_GameObjects[(int)eGameObject.DECORATION_1 + (int)m_Decoration].SetActive(true);

			// 演出終了まで更新させない
			Animation anim = m_GameObjects[(int)eGameObject.DECORATION_1 + (int)m_Decoration].animation; ;
			// A later kind is shown and played as another step; its finish calls this handler
			// again.
			m_ActiveAnimeDeco = ActiveAnimation.Play(anim, "Battle_Deco01_Down", AnimationOrTween.Direction.Forward);

			EventDelegate.Set(m_ActiveAnimeDeco.onFinished, OnFinishedDecoAnimation);
		}
		else
		{
			// 表示再開
			m_DecorationObjects[(int)m_Decoration].SetActive(true);
		}
	}

	public void OnFinishedEvadeOpen()
	{

	}

	public void OnFinishedEvadeClose()
	{
		// The object is turned off only after the down clip ends, so SetVisibleEvade can see it as
		// active during the clip.
		m_GameObjects[(int)eGameObject.EVADE_BUTTON].SetActive(false);
	}

	public void OnFinishedWindowOpen()
	{
		// メッセージウインドウが開いたら表示時間設定
		m_Timer = m_DispTime;

		// コミュニケーション表示は派手なエフェクトを表示
		if (m_IsCmWindow)
		{
			// In communication mode the noise and frame appear only once the window is fully open.
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_NOIZE].gameObject.SetActive(true);
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_CH_FRAME].gameObject.SetActive(true);
		}
		else
		{
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_NOIZE].gameObject.SetActive(false);
			m_Sprites[(int)eSprite.MESSAGE_WINDOW_CH_FRAME].gameObject.SetActive(false);			
		}
	}

	public void OnFinishedWindowClose()
	{
		// The window stays active during the close clip, so IsDispMessageWindow reports true until
		// this runs.
		m_GameObjects[(int)eGameObject.MESSAGE_WINDOW].SetActive(false);
	}

	// ネゴシエーションボタンの当たり判定設定
	public void SetNegotiationButtonCollider(bool i_Flag)
	{
		// The negotiation and evade buttons use SetEnabled, while the attack buttons use
		// SetEnabledButton; UpdateAnimation reads the matching flags.
		m_Buttons[(int)eButton.NEGOTIATION_ON].SetEnabled(i_Flag);
	}

	// 攻撃ボタンの当たり判定設定
	public void SetAttackButtonCollider(bool i_Flag)
	{
		// All three attack buttons change at once, whichever one is shown.
		m_Buttons[(int)eButton.DECOMPOSER].SetEnabledButton(i_Flag);
		m_Buttons[(int)eButton.ELIMINATOR].SetEnabledButton(i_Flag);
		m_Buttons[(int)eButton.PARALYZER].SetEnabledButton(i_Flag);
	}

	// 回避ボタンの当たり判定設定
	public void SetEvadeButtonCollider(bool i_Flag)
	{
		m_Buttons[(int)eButton.EVADE].SetEnabled(i_Flag);
	}

	// 回避ゲージボタンの当たり判定
	public void SetEvadeBlankButtonCollider(bool i_Flag)
	{
		// Toggles negotiation, attack and evade input together.
		SetNegotiationButtonCollider(i_Flag);
		SetAttackButtonCollider(i_Flag);
		SetEvadeButtonCollider(i_Flag);
	}

	//------------------------------------------------------------------------------------
	// メッセージウィンドウ表示中
	// return:true=表示、false=非表示
	//------------------------------------------------------------------------------------
	public bool IsDispMessageWindow()
	{
		// Treats an unresolved slot as hidden instead of looking it up.
		int id = (int)eGameObject.MESSAGE_WINDOW;
		if (m_GameObjects[id] == null)
		{
			return false;
		}
		return m_GameObjects[id].activeSelf;
	}

	// ドミネーターを発射
	public void ShootDominator(eDominator i_Dominator)
	{
		// The Paralyzer costs nothing and does not refresh the lamps.
		if (i_Dominator == eDominator.PARALYZER)
		{
			// 麻痺はバッテリー消費なし
		}
		// 殺害
		else if (i_Dominator == eDominator.ELIMINATOR)
		{
			m_Battery -= CONSUME_ELIMINATOR;
			// The result is clamped to 0..100, e.g. 30 minus 33 becomes 0, so SetBulletNum then
			// shows no lamps.
			m_Battery = Mathf.Clamp(m_Battery, 0, FULL_BATTERY);
			// リロードカウント
			SetBulletNum(eDominator.ELIMINATOR);
		}
		// 分解
		else if (i_Dominator == eDominator.DECOMPOSER)
		{
			m_Battery -= CONSUME_DECOMPOSER;
			// The value is clamped like the Eliminator case; three Decomposer shots take 100 down
			// to 1.
			m_Battery = Mathf.Clamp(m_Battery, 0, FULL_BATTERY);
			// リロードカウント
			SetBulletNum(eDominator.DECOMPOSER);
		}
	}

	/// <summary>
	/// Returns the evade button's own object, not the EVADE_BUTTON container that SetVisibleEvade
	/// turns on and off.
	/// </summary>
	public GameObject objEvadeButton()
	{
		return m_Buttons[(int)eButton.EVADE].gameObject;
	}
}
