/*
 * Shows the bonus icons for one kill, one after another, at a point in the world. Popup stores a
 * bitmask and a world position and turns the object on. LateUpdate then walks KillBonusPopupOrder
 * through NextKillBonusPopup, showing the icon for each set bit for m_dispTime seconds, and turns
 * the object off once no set bit is left. The m_killBonusPopupCnt cursor keeps the place in the
 * table between frames.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIScorePopup")]
public class BCR_TPS_UIScorePopup : MonoBehaviour {

	private class KillBonusPopupInfo
	{
		public int							flag;
		public BCR_TPS_UIBonusIcon.BonusType	disp;
	}

	/// <summary>
	/// Bits are tested in this array order, which sets the display order: bonus 66 (2|64) shows
	/// Explosion, then LongShot. The entry for bit 1 sets no disp, so it passes the default
	/// BonusType value to SetBonusType.
	/// </summary>
	private static readonly KillBonusPopupInfo[] KillBonusPopupOrder =
	{
		new KillBonusPopupInfo() { flag = 1																	},
		new KillBonusPopupInfo() { flag = 2,	disp = BCR_TPS_UIBonusIcon.BonusType.Explosion		},
		new KillBonusPopupInfo() { flag = 4,	disp = BCR_TPS_UIBonusIcon.BonusType.Headcase		},
		new KillBonusPopupInfo() { flag = 8,	disp = BCR_TPS_UIBonusIcon.BonusType.FallOff		},
		new KillBonusPopupInfo() { flag = 16,	disp = BCR_TPS_UIBonusIcon.BonusType.Dive			},
		new KillBonusPopupInfo() { flag = 32,	disp = BCR_TPS_UIBonusIcon.BonusType.GrenadeKill	},
		new KillBonusPopupInfo() { flag = 64,	disp = BCR_TPS_UIBonusIcon.BonusType.LongShot		},
		new KillBonusPopupInfo() { flag = 128,	disp = BCR_TPS_UIBonusIcon.BonusType.Stealth		},
		new KillBonusPopupInfo() { flag = 256,	disp = BCR_TPS_UIBonusIcon.BonusType.DangerOverhead	},
		new KillBonusPopupInfo() { flag = 512,	disp = BCR_TPS_UIBonusIcon.BonusType.BreakShot		},
	};

	public BCR_TPS_UIBonusIcon	m_bonusIconAsset;
	
	public float				m_dispTime;
	private BCR_TPS_UIBonusIcon	m_killBonusDips;
	private Vector3				m_popupWorldPos;
	private int					m_killBonus;
	private int					m_killBonusPopupCnt;
	private float				m_dispTimer;

	void Awake()
	{
		m_killBonusDips = ((GameObject)Instantiate(m_bonusIconAsset.gameObject)).GetComponent<BCR_TPS_UIBonusIcon>();
		m_killBonusDips.transform.SetParentKeepLocalTransform(transform);
	}

	void LateUpdate()
	{
		// timer を進める
		if( m_dispTimer <= 0.0f && !NextKillBonusPopup() ){ gameObject.SetActive(false); }
		// The countdown runs after the check above, so each icon lasts m_dispTime seconds from the
		// frame it was chosen.
		m_dispTimer -= BCR_TPS_Time.GetRealDeltaTime();

		Vector3 screenPos = BCR_TPS_Camera.WorldToUIPoint(m_popupWorldPos);
		screenPos.z = 90.0f;
		transform.localPosition = screenPos;
	}

	public void Popup( int a_killBonus , Vector3 a_position )
	{
		m_popupWorldPos = a_position;
		m_killBonus = a_killBonus;
		m_killBonusPopupCnt = 0;
		// A zero timer makes the next LateUpdate pick the first icon at once. A bitmask of 0 turns
		// the popup off on that frame.
		m_dispTimer = 0.0f;
		m_killBonusDips.gameObject.SetActive(true);
		gameObject.SetActive(true);
	}

	private bool NextKillBonusPopup()
	{
		m_dispTimer = m_dispTime;
		while( m_killBonusPopupCnt < KillBonusPopupOrder.Length )
		{
			KillBonusPopupInfo killBonusInfo = KillBonusPopupOrder[m_killBonusPopupCnt];
			m_killBonusPopupCnt++;
			if( (m_killBonus & killBonusInfo.flag) != 0 )
			{
				m_killBonusDips.SetBonusType(killBonusInfo.disp);
				return true;
			}
		}
		return false;
	}
}
