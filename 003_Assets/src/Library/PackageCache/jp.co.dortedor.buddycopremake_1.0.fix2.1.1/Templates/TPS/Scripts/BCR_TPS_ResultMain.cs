/*
 * Three components fill in the rows and panels of a results screen from score data passed in by
 * the caller. BCR_TPS_ResultDestructionRow shows or blanks one destroyed-object line.
 * BCR_TPS_ResultKillBonusRow shows one bonus line and dims it when its count is zero.
 * BCR_TPS_ResultKillPanel clones one bonus row per table entry in Awake, so Awake must run before
 * its ApplyData. ApplyData then builds the soldier icon grid, colours soldier and vehicle icons by
 * outcome, and feeds each cloned row its localized text, count and points.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_ResultDestructionRow")]
public class BCR_TPS_ResultDestructionRow : MonoBehaviour
{
	//==========================================================================
	// フィールド.
	//==========================================================================
	public OBMEREX_UVFrameAnimation m_icon;
	public UILabel m_caption;
	/// <summary>
	/// Used for the caption of every category except Explosive, which takes m_explosiveColor
	/// instead.
	/// </summary>
	public Color m_normalColor = Color.white;
	public Color m_explosiveColor = Color.white;
	public BCR_TPS_UIDigitArray m_multiple;
	/// <summary>
	/// Each of the four widgets is shown by ApplyData and hidden by Blank.
	/// </summary>
	public BCR_TPS_ResultPoints m_points;

	//==========================================================================
	// プライベート定数.
	//==========================================================================
	private static readonly int[] DestructionCategoryIconTable = new int[]
	{
			0,	//	Box.
			1,	//	House.
			2,	//	Tower.
			3,	//	Ship.
			4,	//	Car.
			5,	//	Static.
			6,	//	Explosive.
			0,	//	Max.
			0,	//	None.
	};

	//==========================================================================
	// MonoBehaviour感数.
	//==========================================================================
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	//==========================================================================
	// パブリック関数.
	//==========================================================================
	/// <summary>
	/// データ設定.
	/// </summary>
	/// <param name="a_category">破壊カテゴリ.</param>
	/// <param name="a_objectName">オブジェクト名.</param>
	/// <param name="a_count">乗数.</param>
	/// <param name="a_points">ポイント数.</param>
	public void ApplyData(BCR_TPS_Cover.Category a_category,
						  string a_objectName,
						  int a_count,
						  int a_points)
	{
		// The caption colour is chosen once here and applied after the text is set below.
		Color captionColor = (a_category == BCR_TPS_Cover.Category.Explosive) ? m_explosiveColor : m_normalColor;
		//	破壊アイコン.
		{
			// The category's integer value indexes the table, so a value outside the nine entries
			// throws IndexOutOfRangeException; the last two entries both map to frame 0.
			int iconIndex = DestructionCategoryIconTable[(int)a_category];

			// Each widget is re-enabled here because Blank may have hidden it when this row was
			// last used.
			m_icon.gameObject.SetActive(true);
			m_icon.SetFrame(iconIndex);
		}
		//	文字列.
		{
			m_caption.gameObject.SetActive(true);
			m_caption.text = a_objectName;
			m_caption.color = captionColor;
		}
		//	乗数.
		{
			m_multiple.gameObject.SetActive(true);
			m_multiple.SetNumber(a_count);
		}
		//	ポイント数.
		{
			m_points.gameObject.SetActive(true);
			m_points.SetNumber(a_points);
		}
	}

	/// <summary>
	/// 空表示.
	/// </summary>
	public void Blank()
	{
		// Hides every widget that ApplyData fills, leaving an empty row; ApplyData shows them
		// again.
		m_icon.gameObject.SetActive(false);
		m_caption.gameObject.SetActive(false);
		m_multiple.gameObject.SetActive(false);
		m_points.gameObject.SetActive(false);
	}
}

[AddComponentMenu("BCR/TPS/TPS_ResultKillBonusRow")]
public class BCR_TPS_ResultKillBonusRow : MonoBehaviour
{
	//==========================================================================
	// フィールド.
	//==========================================================================
	public OBMEREX_UVFrameAnimation m_icon;
	public UILabel m_captionLabel;
	public UILabel m_descriptionLabel;
	public BCR_TPS_UIDigitArray m_multiple;
	/// <summary>
	/// The "×" mark beside the multiplier, tinted together with the rest of the row.
	/// </summary>
	public OBMEREX_MeshModifier m_multipleMark;
	public BCR_TPS_ResultPoints m_points;
	public Color m_activeColor = Color.white;
	/// <summary>
	/// Used when the bonus count is zero or less, so unearned bonuses appear dimmed.
	/// </summary>
	public Color m_deactiveColor = Color.white;

	//==========================================================================
	// MonoBehaviour感数.
	//==========================================================================
	/// <summary>
	/// Start is called the first frame update.
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{

	}

	//==========================================================================
	// パブリック関数.
	//==========================================================================
	/// <summary>
	/// データ設定.
	/// </summary>
	/// <param name="a_iconIndex">アイコンインデックス.</param>
	/// <param name="a_caption">項目名.</param>
	/// <param name="a_description">説明文.</param>
	/// <param name="a_count">乗数.</param>
	/// <param name="a_points">ポイント数.</param>
	public void ApplyData(int a_iconIndex,
						  string a_caption,
						  string a_description,
						  int a_count,
						  int a_points)
	{
		//	アイコン.
		m_icon.SetFrame(a_iconIndex);
		//	文字列.
		m_captionLabel.text = a_caption;
		m_descriptionLabel.text = a_description;
		//	ポイント.
		m_multiple.SetNumber(a_count);
		// Text and numbers are written whatever the count; only the tint below depends on it.
		m_points.SetNumber(a_points);

		// A count of 3 gives m_activeColor; a count of 0 gives m_deactiveColor.
		Color modulateColor = ((0 < a_count) ? m_activeColor : m_deactiveColor);

		//	カラーの一括化.
		m_icon.GetMeshModifier().SetColor(modulateColor);
		// The same tint goes to the icon mesh, both labels, the digits and the mark, so the whole
		// row changes together.
		m_captionLabel.color = modulateColor;
		m_descriptionLabel.color = modulateColor;
		m_multiple.SetColor(modulateColor);
		m_multipleMark.SetColor(modulateColor);
	}
}

[AddComponentMenu("BCR/TPS/TPS_ResultKillPanel")]
public class BCR_TPS_ResultKillPanel : MonoBehaviour
{
	//==========================================================================
	// フィールド.
	//==========================================================================
	//	キルボーナス生成.
	public UIGrid m_killBonusRoot;
	public BCR_TPS_ResultKillBonusRow m_killBonusRowAsset;
	/// <summary>
	/// Filled in Awake with one clone per KillBonusContentsTable entry, in table order.
	/// </summary>
	private BCR_TPS_ResultKillBonusRow[] m_killBonusRowArray;
	// キル数アイコン生成.
	public GameObject m_killIconSoldierAsset;
	/// <summary>
	/// Default spacing for soldier icons: 29 units between columns and 68 between rows.
	/// </summary>
	public Vector2 m_killIconSoldierOffset = new Vector2(29, 68);
	public Transform m_killIconSoldierLocator0;
	public Transform m_killIconSoldierLocator1;
	/// <summary>
	/// Total vertical space (8*17 = 136) shared among rows once there are more than 30 soldiers.
	/// </summary>
	public float m_killIconSoliderMaxOffsetY = 8*17;
	//	パーフェクト.
	public GameObject m_perfectDisp;
	//	キル数表示.
	public BCR_TPS_UIDigitArray m_killCountDisp;
	public BCR_TPS_UIDigitArray m_killCountTotalDisp;
	//	車両アイコンの参照.
	public OBMEREX_MeshModifier[] m_killIconVehicleArray;
	/// <summary>
	/// Rebuilt by CreateKillIconSoldier on every ApplyData call, one entry per enemy soldier.
	/// </summary>
	private OBMEREX_MeshModifier[] m_killIconSoldierArray;
	//	キル数アイコンのカラー.
	public Color m_missColor = Color.white;
	public Color m_killColor = Color.white;
	public Color m_headShotColor = Color.white;
	//	車両アイコンのUVオフセット.
	public Vector2 m_tankUVOffset = Vector2.zero;
	/// <summary>
	/// Vehicle icons share one texture; the offset picks the tank or heli image at scale one.
	/// </summary>
	public Vector2 m_heliUVOffset = Vector2.zero;
	//	ポイント数.
	public BCR_TPS_ResultPoints m_totalPointsDisp;

	//	キルボーナス参照テーブル.
	private class KillBonusContents
	{
		public int iconIndex;
		public string captionKey;
		public string descriptionKey;
		/// <summary>
		/// Its integer value indexes the score array passed to ApplyData.
		/// </summary>
		public BCR_TPS_KillBonus killBonus;
	}
	
	/// <summary>
	/// Row order on screen follows this table. Entry 0 leaves iconIndex and killBonus unset, so it
	/// uses frame 0 and the enum's zero value.
	/// </summary>
	private static readonly KillBonusContents[] KillBonusContentsTable = new KillBonusContents[]
	{
			new KillBonusContents()		//	0.
			{
				captionKey = "_TXT_BDR_HeadShot",
				descriptionKey = "_TXT_BDR_HeadShot_Des",
			},
			new KillBonusContents()		//	1.
			{
				iconIndex = 1,
				captionKey = "_TXT_BDR_Explosion",
				descriptionKey = "_TXT_BDR_Explosion_Des",
				killBonus = BCR_TPS_KillBonus.Explosion,
			},
			new KillBonusContents()		//	2.
			{
				iconIndex = 2,
				captionKey = "_TXT_BDR_LongShot",
				descriptionKey = "_TXT_BDR_LongShot_Des",
				killBonus = BCR_TPS_KillBonus.LongShot,
			},
			new KillBonusContents()		//	3.
			{
				iconIndex = 5,
				captionKey = "_TXT_BDR_StopRunning",
				descriptionKey = "_TXT_BDR_StopRunning_Des",
				killBonus = BCR_TPS_KillBonus.Headcase,
			},
			new KillBonusContents()		//	4.
			{
				iconIndex = 6,
				captionKey = "_TXT_BDR_FallOff",
				descriptionKey = "_TXT_BDR_FallOff_Des",
				killBonus = BCR_TPS_KillBonus.FallOff,
			},
			new KillBonusContents()		//	5.
			{
				iconIndex = 7,
				captionKey = "_TXT_BDR_GrenadeKill",
				descriptionKey = "_TXT_BDR_GrenadeKill_Des",
				killBonus = BCR_TPS_KillBonus.GrenadeKill,
			},
			new KillBonusContents()		//	6.
			{
				iconIndex = 8,
				captionKey = "_TXT_BDR_BreakShot",
				descriptionKey = "_TXT_BDR_BreakShot_Des",
				killBonus = BCR_TPS_KillBonus.BreakShot,
			},
			new KillBonusContents()		//	7.
			{
				iconIndex = 9,
				captionKey = "_TXT_BDR_Stealth",
				descriptionKey = "_TXT_BDR_Stealth_Des",
				killBonus = BCR_TPS_KillBonus.Stealth,
			},
			new KillBonusContents()		//	8.
			{
				iconIndex = 11,
				captionKey = "_TXT_BDR_DangerOverhead",
				descriptionKey = "_TXT_BDR_DangerOverhead_Des",
				killBonus = BCR_TPS_KillBonus.DangerOverhead,
			}
	};

	//==========================================================================
	// MonoBehaviour感数.
	//==========================================================================
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		// With nine table entries, nine rows are created, named Row00 to Row08.
		m_killBonusRowArray = new BCR_TPS_ResultKillBonusRow[KillBonusContentsTable.Length];

		for (int i = 0; i < m_killBonusRowArray.Length; ++i)
		{
			//	クローンの生成.
			GameObject cloneObject = Instantiate(m_killBonusRowAsset.gameObject) as GameObject;
			//	親子設定.
			cloneObject.transform.parent = m_killBonusRoot.transform;
			//	位置の調整.
			cloneObject.transform.localPosition = Vector3.zero;
			// The clone keeps its world position when reparented, so its local transform is reset
			// to sit at the grid root.
			cloneObject.transform.localRotation = Quaternion.identity;
			cloneObject.transform.localScale = Vector3.one;
			//	名前の調整.
			cloneObject.name = "Row" + i.ToString("d2");

			//	原料の取得.
			m_killBonusRowArray[i] = cloneObject.GetComponent<BCR_TPS_ResultKillBonusRow>();
		}
	}

	/// <summary>
	/// Start is called the first frame update.
	/// </summary>
	void Start()
	{

	}

	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update()
	{

	}

	//==========================================================================
	// パブリック関数.
	//==========================================================================
	/// <summary>
	/// キルボーナス情報表示.
	/// </summary>
	/// <param name="a_iconTypeArray">アイコン情報.</param>
	/// <param name="a_enemySoldierNum">敵兵士の数(キルアイコンの量).</param>
	/// <param name="a_enemyKillCount">キル数.</param>
	/// <param name="a_isPerfect">パーフェクト判定.</param>
	/// <param name="a_killBonusArray">キルボーナス.</param>
	/// <param name="a_totalPoints">ポイント数.</param>
	public void ApplyData(BCR_TPS_ResultMain.EnemyIconType[] a_iconTypeArray,
						  int a_enemySoldierNum,
						  int a_enemyKillCount,
						  bool a_isPerfect,
						  BCR_TPS_ResultMain.Score[] a_killBonusArray,
						  int a_totalPoints)
	{
		//	パーフェクト.
		m_perfectDisp.SetActive(a_isPerfect);
		//	キル数.
		m_killCountDisp.SetNumber(a_enemyKillCount);
		// The total shown is the length of the icon array, counting vehicles as well, not
		// a_enemySoldierNum.
		m_killCountTotalDisp.SetNumber(a_iconTypeArray.Length);
		//	キル数アイコンの生成.
		CreateKillIconSoldier(a_enemySoldierNum);

		//	兵士
		int iconSoldierIndex = 0;
		//	車両
		int iconVehicleIndex = 0;

		//	キル数アイコン.
		for (int i = 0; i < a_iconTypeArray.Length;  ++i)
		{
			// The soldier mask is tested first, so a value matching both masks is counted as a
			// soldier.
			if ((a_iconTypeArray[i] & BCR_TPS_ResultMain.EnemyIconTypeSoldierMask) != 0)
			{
				// Soldier entries beyond the icons created for a_enemySoldierNum are skipped, not
				// drawn.
				if (iconSoldierIndex >= m_killIconSoldierArray.Length)
				{
					continue;
				}

				// Stays white for any soldier value not listed in the switch.
				Color iconColor = Color.white;
				switch (a_iconTypeArray[i])
				{
				case BCR_TPS_ResultMain.EnemyIconType.SoldierMiss:
					iconColor = m_missColor;
					break;
				case BCR_TPS_ResultMain.EnemyIconType.SoldierKill:
					iconColor = m_killColor;
					break;
				case BCR_TPS_ResultMain.EnemyIconType.SoldierHeadShotKill:
					iconColor = m_headShotColor;
					break;
				}
				
				//	カラー設定.
				m_killIconSoldierArray[iconSoldierIndex].SetColor(iconColor);
				//	アクティブ.
				m_killIconSoldierArray[iconSoldierIndex].gameObject.SetActive(true);
				//	インクリメント.
				iconSoldierIndex += 1;
			}
			else if ((a_iconTypeArray[i] & BCR_TPS_ResultMain.EnemyIconTypeVehicleMask) != 0)
			{
				// Vehicle icons are a fixed, scene-assigned set, so extra vehicle entries are
				// dropped.
				if (iconVehicleIndex >= m_killIconVehicleArray.Length)
				{
					continue;
				}

				// Both colour and UV offset keep their defaults for an unlisted vehicle value.
				Color iconColor = Color.white;
				Vector2 iconUVOffset = Vector2.zero;
				switch (a_iconTypeArray[i])
				{
				case BCR_TPS_ResultMain.EnemyIconType.TankMiss:
					iconColor = m_missColor;
					iconUVOffset = m_tankUVOffset;
					break;
				case BCR_TPS_ResultMain.EnemyIconType.TankDestruction:
					iconColor = m_killColor;
					iconUVOffset = m_tankUVOffset;
					break;
				case BCR_TPS_ResultMain.EnemyIconType.HeliMiss:
					iconColor = m_missColor;
					iconUVOffset = m_heliUVOffset;
					break;
				case BCR_TPS_ResultMain.EnemyIconType.HeliDestruction:
					iconColor = m_killColor;
					iconUVOffset = m_heliUVOffset;
					break;
				}

				//	カラー設定.
				m_killIconVehicleArray[iconVehicleIndex].SetColor(iconColor);
				//	UVオフセット.
				m_killIconVehicleArray[iconVehicleIndex].SetUVOffsetScale(iconUVOffset, Vector2.one);
				//	アクティブ.
				m_killIconVehicleArray[iconVehicleIndex].gameObject.SetActive(true);
				//	インクリメント.
				iconVehicleIndex += 1;
			}
		}
		//	余りは非アクティブ.
		for (; iconSoldierIndex < m_killIconSoldierArray.Length; ++iconSoldierIndex)
		{
			// Picks up where the placement loop stopped and hides the icons that no entry used.
			m_killIconSoldierArray[iconSoldierIndex].gameObject.SetActive(false);
		}
		// Vehicle icons persist between calls, so any left visible by an earlier call with more
		// vehicles are hidden here.
		for (; iconVehicleIndex < m_killIconVehicleArray.Length; ++iconVehicleIndex)
		{
			m_killIconVehicleArray[iconVehicleIndex].gameObject.SetActive(false);
		}
		
		// キルボーナス.
		for (int i = 0; i < m_killBonusRowArray.Length; ++i)
		{
			// Each row reads the score at its table entry's killBonus index, so a_killBonusArray
			// must be long enough for every referenced value.
			m_killBonusRowArray[i].ApplyData(
				KillBonusContentsTable[i].iconIndex,
				OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(
					BCR_ParamMessageManager.Sheet.BDEMenu,
					KillBonusContentsTable[i].captionKey
				),
				OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(
					BCR_ParamMessageManager.Sheet.BDEMenu,
					KillBonusContentsTable[i].descriptionKey
				),
				a_killBonusArray[(int)KillBonusContentsTable[i].killBonus].count,
				a_killBonusArray[(int)KillBonusContentsTable[i].killBonus].points
			);
		}
		
		// 合計.
		m_totalPointsDisp.SetNumber(a_totalPoints);
	}

	//==========================================================================
	// プライベート関数.
	//==========================================================================
	/// <summary>
	/// キル数アイコン(兵士)の生成.
	/// </summary>
	private void CreateKillIconSoldier(int a_enemySoldierNum)
	{
		// The array is replaced on each call and sized to the soldier count; a count of zero
		// creates no icons.
		m_killIconSoldierArray = new OBMEREX_MeshModifier[a_enemySoldierNum];
		
		for (int i = 0; i < m_killIconSoldierArray.Length; ++i)
		{
			//	クローンの生成.
			GameObject iconObject = Instantiate(m_killIconSoldierAsset) as GameObject;
			//	原料の取得.
			m_killIconSoldierArray[i] = iconObject.GetComponent<OBMEREX_MeshModifier>();

			//	列.
			int column = i%10;
			//	行.
			int row = i/10;

			//	親子設定.
			Transform locator;
			// Icons are laid out ten per row, the first five columns under locator 0 and the next
			// five under locator 1.
			if (column < 5)
			{
				locator = m_killIconSoldierLocator0;
			}
			else
			{
				locator = m_killIconSoldierLocator1;
			}
			iconObject.transform.parent = locator;

			// 敵兵士の数(キルアイコンの量)がマスクサイズより大きい場合の縦方方向改善対応.
			float offsetY;
			// Up to 30 soldiers (three rows) use the fixed row spacing; more than that compresses
			// the spacing to fit.
			if (a_enemySoldierNum > 30)
			{
				// The integer division counts whole rows. For 45 soldiers, 45/10 = 4 gives 136/4 =
				// 34 per row, so row 4 sits at -136.
				offsetY = m_killIconSoliderMaxOffsetY/(a_enemySoldierNum/10);
			}
			else
			{
				offsetY = m_killIconSoldierOffset.y;
			}
			
			Vector3 iconOffset;
			// Columns 0–4 and 5–9 both map to 0–4 under their own locator. For i = 13: column 3,
			// row 1, x = 29*3 = 87, y = -68.
			iconOffset.x = m_killIconSoldierOffset.x * (column % 5);
			iconOffset.y = -offsetY * row;
			// Each row is pushed 0.2 toward the camera, so lower rows draw over upper ones where
			// they overlap.
			iconOffset.z = -0.2f * row;
			
			//	位置の調整.
			iconObject.transform.localPosition = iconOffset;
			iconObject.transform.localRotation = Quaternion.identity;
			iconObject.transform.localScale = Vector3.one;
		}
	}
}
