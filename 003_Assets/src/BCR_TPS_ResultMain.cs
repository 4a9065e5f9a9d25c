/*
 * Runs the end-of-stage result screen. During play, the Report methods fill a Data record. Play
 * then copies its totals into the point displays, queues one popup per points row and hands the
 * details to three panels before starting the slide-in animation. Update steps a state machine:
 * slide-in, then points popups (each one counts the grand total up), then one star per rank step,
 * then the button entry, then Active, where swipes rotate the panel carousel. A touch during the
 * popups jumps straight to Active with the final values. The forward button's Decision sets Init,
 * which IsEnd reports.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_ResultMain")]
public class BCR_TPS_ResultMain : MonoBehaviour
{
	/// <summary>
	/// Pairs how many times something happened with the points it earned; both start at zero.
	/// </summary>
	public class Score
	{
		public int count;
		public int points;

		public Score( )
		{
			count = 0;
			points = 0;
		}
	}

	/// <summary>
	/// One earned clear bonus; its bonusType is later cast to int to index ClearBonusContentsTable.
	/// </summary>
	public class ClearBonus
	{
		public BCR_TPS_ClearBonus bonusType;
		public int score;

		public ClearBonus( )
		{
			bonusType = BCR_TPS_ClearBonus.HandGunMaster;
			score = 0;
		}
	}

	public class Props
	{
		public BCR_TPS_Cover.Category category;
		public int count;
		public int points;
	}

	/// <summary>
	/// Result record for one run. The enemy counts fix the icon array size at construction; every
	/// other tally starts at zero or empty.
	/// </summary>
	public class Data
	{
		public int enemyKillCount;
		public int enemyKillScore;
		public EnemyIconType[] enemyIconTypeArray;
		public int enemySoliderNum;
		public Score[] enemyKillBonusArray;

		public int propsDestructionCount;
		public Dictionary<string, Props> propsDestruction;
		public Score goldSkull;
		public Score silverSkull;

		public List<ClearBonus> clearBonusList;

		public int normalCardPackCount;
		public int rareCardPackCount;
		public int rank;

		public float clearTime;

		public int maxComboCount;

		/// <summary>
		/// The icons are filled from the end backwards, so the final layout is soldiers, then
		/// tanks, then helicopters. Example with 2 soldiers, 1 tank and 1 heli: count starts at 4,
		/// the heli goes to index 3, the tank to 2, and the soldiers to 1 and 0.
		/// </summary>
		public Data( int a_enemySoldierNum, int a_enemyTankNum, int a_enemyHeliNum )
		{
			int count = a_enemySoldierNum + a_enemyTankNum + a_enemyHeliNum;
			enemyIconTypeArray = new EnemyIconType[count];
			enemySoliderNum = a_enemySoldierNum;

			for (int i = 0; i<a_enemyHeliNum; i++)
			{
				--count;
				enemyIconTypeArray[count] = EnemyIconType.HeliMiss;
			}

			for (int i = 0; i<a_enemyTankNum; i++)
			{
				--count;
				enemyIconTypeArray[count] = EnemyIconType.TankMiss;
			}

			for (int i = 0; i<a_enemySoldierNum; i++)
			{
				--count;
				enemyIconTypeArray[count] = EnemyIconType.SoldierMiss;
			}

			// Thirteen kill-bonus slots, each starting empty; Play sums every slot's count and
			// points into the technical bonus row.
			enemyKillBonusArray = new Score[13];

			for( int i = 0; i<enemyKillBonusArray.Length; i++)
			{
				enemyKillBonusArray[i] = new Score( );
			}

			propsDestruction = new Dictionary<string, Props>( );

			goldSkull = new Score( );
			silverSkull = new Score( );

			// The 7 is only an initial capacity; the list grows if more bonuses are reported.
			clearBonusList = new List<ClearBonus>(7);
		}

		/// <summary>
		/// The checks use exact GetType matches, so a subclass of the tank or helicopter type falls
		/// to the soldier branches. Bit 0 of a_killBonus selects the head-shot icon. The kill count
		/// and score rise even when no matching miss icon is left to replace.
		/// </summary>
		public void ReportEnemyKill( BCR_TPS_Enemy a_enemy, int a_score, int a_killBonus )
		{
			// 報酬情報を設定.
			if( a_enemy.GetType( ) == typeof( BCR_TPS_EnemyTank) )
			{
				ReplaceEnemyIconType( EnemyIconType.TankMiss, EnemyIconType.TankDestruction );
			}
			else if( a_enemy.GetType( ) == typeof( BCR_TPS_EnemyHelicopter ))
			{
				ReplaceEnemyIconType( EnemyIconType.HeliMiss, EnemyIconType.HeliDestruction );
			}
			else if(( a_killBonus & 0x01 )!= 0)
			{
				ReplaceEnemyIconType( EnemyIconType.SoldierMiss, EnemyIconType.SoldierHeadShotKill );
			}
			else
			{
				ReplaceEnemyIconType( EnemyIconType.SoldierMiss, EnemyIconType.SoldierKill );
			}

			++enemyKillCount;
			enemyKillScore += a_score;

		}

		/// <summary>
		/// Only the first matching icon changes, so repeated kills of one enemy kind fill that
		/// kind's slots from the lowest index up. If no match remains, the array is left as it is.
		/// </summary>
		private void ReplaceEnemyIconType( EnemyIconType a_target, EnemyIconType a_replace )
		{
			for(int i = 0; i<enemyIconTypeArray.Length; i++)
			{
				if( enemyIconTypeArray[i] == a_target )
				{
					enemyIconTypeArray[i] = a_replace;
					break;
				}
			}
		}

		/// <summary>
		/// Props with the same name id share one entry. The category is recorded only on the first
		/// report for that id, and later reports add to the existing count and points.
		/// </summary>
		public void ReportPropsDestruction( string a_nameId, BCR_TPS_Cover.Category a_category, int a_score )
		{
			Props target;

			if( propsDestruction.TryGetValue( a_nameId, out target ) == false)
			{
				target = new Props( );

				propsDestruction.Add( a_nameId, target );

				target.category = a_category;
			}

			target.points += a_score;
			++target.count;

			// The total across all ids; IsDemolitionMan compares it with 20.
			++propsDestructionCount;
		}

		/// <summary>
		/// Needs kills to equal the enemy count exactly, so a stage with no enemies gives false.
		/// </summary>
		public bool IsTerminator( )
		{
			if( enemyIconTypeArray.Length > 0 )
			{
				return enemyKillCount == enemyIconTypeArray.Length;
			}

			return false;
		}

		public bool IsSkullComplete( )
		{
			// Gold and silver skulls count together toward the six needed.
			return (goldSkull.count + silverSkull.count) >= SkullTotal;
		}

		public bool IsDemolitionMan( )
		{
			return propsDestructionCount >= 20;
		}

		public bool IsComboMaster( )
		{
			return maxComboCount >= 20;
		}

		public void ReportClearBonus( BCR_TPS_ClearBonus a_clearBonus, int a_score )
		{
			ClearBonus instance = new ClearBonus( );

			instance.bonusType = a_clearBonus;
			instance.score = a_score;

			clearBonusList.Add( instance );
		}
	}

	/// <summary>
	/// The enemy icon values are separate bits, so OR-ing them gives masks that test whether an
	/// icon belongs to the soldier or vehicle group.
	/// </summary>
	public const EnemyIconType EnemyIconTypeSoldierMask = EnemyIconType.SoldierMiss | EnemyIconType.SoldierKill | EnemyIconType.SoldierHeadShotKill;
	public const EnemyIconType EnemyIconTypeVehicleMask = EnemyIconType.TankMiss | EnemyIconType.TankDestruction | EnemyIconType.HeliMiss | EnemyIconType.HeliDestruction;

	private const int SkullTotal = 6;

	/// <summary>
	/// Kept in radians because LateUpdate compares it with the result of Mathf.Acos.
	/// </summary>
	private const float PanelCullingAngle = 85.0f * Mathf.Deg2Rad;

	public class ClearBonusContents
	{
		public int iconIndex;
		public string captionKey;
		public string descriptionKey;
	}         

	/// <summary>
	/// Indexed by (int)BCR_TPS_ClearBonus in Play, so the row order must follow that enum's order;
	/// there are fourteen rows.
	/// </summary>
	public static readonly ClearBonusContents[] ClearBonusContentsTable =
	{ 
		new ClearBonusContents( ) { iconIndex = 16, captionKey = "_TXT_BDR_Menu_HandGunMaster",			descriptionKey = "_TXT_BDR_Menu_HandGunMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 19, captionKey = "_TXT_BDR_Menu_AssaultRifleMaster",		descriptionKey = "_TXT_BDR_Menu_AssaultRifleMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 18, captionKey = "_TXT_BDR_Menu_MachineGunMaster",		descriptionKey = "_TXT_BDR_Menu_MachineGunMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 17, captionKey = "_TXT_BDR_Menu_SubMachineGunMaster",	descriptionKey = "_TXT_BDR_Menu_SubMachineGunMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 20, captionKey = "_TXT_BDR_Menu_SniperRifleMaster",		descriptionKey = "_TXT_BDR_Menu_SniperRifleMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 21, captionKey = "_TXT_BDR_Menu_ShotGunMaster",			descriptionKey = "_TXT_BDR_Menu_ShotGunMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 22, captionKey = "_TXT_BDR_Menu_RocketLauncherMaster",	descriptionKey = "_TXT_BDR_Menu_RocketLauncherMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 23, captionKey = "_TXT_BDR_Menu_GrenadeMaster",			descriptionKey = "_TXT_BDR_Menu_GrenadeMaster_Des" },
		new ClearBonusContents( ) { iconIndex = 24, captionKey = "_TXT_BDR_Menu_NoDamageClear",			descriptionKey = "_TXT_BDR_Menu_NoDamageClear_Des"	},
		new ClearBonusContents( ) { iconIndex = 25, captionKey = "_TXT_BDR_Menu_SkullFullComplete",		descriptionKey = "_TXT_BDR_Menu_SkullFullComplete_Des"	},
		new ClearBonusContents( ) { iconIndex = 26, captionKey = "_TXT_BDR_Menu_DemolitionMan",		descriptionKey = "_TXT_BDR_Menu_DemolitionMan_Des"	},
		new ClearBonusContents( ) { iconIndex = 27, captionKey = "_TXT_BDR_Menu_Terminator",			descriptionKey = "_TXT_BDR_Menu_Terminator_Des"		},
		new ClearBonusContents( ) { iconIndex = 28, captionKey = "_TXT_BDR_Menu_SpeedKing",				descriptionKey = "_TXT_BDR_Menu_SpeedKing_Des"		},
		new ClearBonusContents( ) { iconIndex = 29, captionKey = "_TXT_BDR_Menu_Assassin",				descriptionKey = "_TXT_BDR_Menu_Assassin_Des"		},
	};

	public enum EnemyIconType
	{
		SoldierMiss = 0x01 << 0,
		SoldierKill = 0x01 << 1,
		SoldierHeadShotKill = 0x01 << 2,
		TankMiss = 0x01 << 3,
		TankDestruction = 0x01 << 4,
		HeliMiss = 0x01 << 5,
		HeliDestruction = 0x01 << 6,
	}

	/// <summary>
	/// Listed in the order the screen moves through them; AcceptSkip jumps from the popup states
	/// straight to Active.
	/// </summary>
	private enum State
	{
		Init,
		SlideIn,
		PointsPopup,
		StarPopup,
		ButtonEnter,
		Active,
	}

	[System.Serializable]
	public class ClearBonusDips
	{
		public UILabel caption;
		public BCR_TPS_ResultPoints points;
	}

	public Camera m_camera;
	public Animation	m_slideInAnimation;

	public Transform	m_panelRotationPivot;
	public float m_panelRotationSpeed = 180.0f;
	public BCR_TPS_Tween.Interpolation m_panelRotationInterpolationType = BCR_TPS_Tween.Interpolation.EaseOut2;

	public Transform[]	m_panelGuideArray;
	public Transform	m_activePanelEffect;
	public Animation	m_activePanelEffectAnim;

	public BCR_TPS_UIButton m_forwardButton;

	public BCR_TPS_ResultPoints m_totalKillPointsDisp;
	public BCR_TPS_UIDigitArray	m_totalKillCountDips;

	public BCR_TPS_ResultPoints m_technicalBonusPointsDisp;
	public BCR_TPS_UIDigitArray m_technicalBonusCountDisp;

	public BCR_TPS_ResultPoints m_objectBreakPointsDips;
	public BCR_TPS_UIDigitArray m_objectBreakCountDips;

	public ClearBonusDips[]	m_clearBonusDispArray;

	public BCR_TPS_ResultPoints m_totalPointsDisp;
	public GameObject[] m_starArray;

	public Transform m_rewardRoot;
	BCR_TPS_UIReward m_rewardPanel;

	public GameObject[] m_panelArray;

	public BCR_TPS_ResultKillPanel		m_killIconPanel;
	public BCR_TPS_ResultDestructionPanel m_destructionPanel;
	public BCR_TPS_ResultClearBonusPanel m_clearBonusPanel;

	State	m_state;
	float m_stateTimer;

	BCR_TPS_Tween m_panelTween;
	/// <summary>
	/// Start sets this from whether a BCR_TPS_Manager instance exists; when false, LateUpdate
	/// leaves the panels' active flags alone.
	/// </summary>
	bool m_isPanelCulling = true;
	bool m_isPanelRotationAccept;
	float m_panelRotation;
	int m_activePanelIndex;

	//ポイントポップアップ関係.
	public float m_pointsPopupInterval = 0.5f;
	public float m_pointsCountUpTime = 0.4f;

	public BCR_TPS_ResultPointsPopupEffect m_pointsPopupEffectAsset;
	/// <summary>
	/// A fixed pool of ten. EntryPopupPoints fills it in order without a bounds check, so Play's
	/// three fixed rows plus the clear bonuses it shows must total ten or fewer.
	/// </summary>
	BCR_TPS_ResultPointsPopupEffect[] m_pointsPopupEffectArray;

	int m_popupPointsCount;
	int m_pointsPopupIndex;

	/// <summary>
	/// Together these drive the count-up: OnDisplayPoints sets the start and end values, and the
	/// timer runs from 0 to 1.
	/// </summary>
	int		m_totalPoints;
	float	m_totalPointsCountUpStart;
	float	m_totalPointsCountUpEnd;
	float	m_totalPointsCountUpTimer;

	public float m_starPopupInterval = 0.5f;
	int m_starPopupIndex;

	BCR_TPS_ResultMain.Data m_data;

	void Awake( )
	{
		m_camera.transparencySortMode = TransparencySortMode.Orthographic;

		// The tween is added at runtime to the rotation pivot, and UpdateActive drives it on each
		// swipe.
		m_panelTween = m_panelRotationPivot.gameObject.AddComponent<BCR_TPS_Tween>( );

		m_forwardButton.SetEventCallback( OnForwardButtonEvent );

		m_pointsPopupEffectArray = new BCR_TPS_ResultPointsPopupEffect[10];

		for(int i = 0; i<m_pointsPopupEffectArray.Length; i++)
		{
			// Each copy is parented to the first panel and its local transform reset, so Entry's
			// local positions are measured in that panel's space.
			GameObject go = Instantiate( m_pointsPopupEffectAsset.gameObject ) as GameObject;
			go.transform.parent = m_panelArray[0].transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;

			go.SetActive( false );

			m_pointsPopupEffectArray[i] = go.GetComponent<BCR_TPS_ResultPointsPopupEffect>( );
		}

		SetState( State.Init );
	}

	void Start( )
	{
		// When the manager exists, the screen hides itself until Play reactivates it, and panel
		// culling is enabled.
		BCR_TPS_Manager result = BCR_TPS_Manager.Instance;

		if(result != null)
		{
			gameObject.SetActive( false );

			m_isPanelCulling = true;
		}
		else
		{
			m_isPanelCulling = false;
		}

		for(int i = 0; i <m_starArray.Length; i++)
		{
			// 4000 is Unity's Overlay queue, so the stars draw after the geometry and transparent
			// queues.
			m_starArray[i].renderer.material.renderQueue = 4000;
		}

		ChangePanelGuide( 0 );
	}

	void Update( )
	{
		 float deltaTime = BCR_TPS_Time.GetDeltaTime( );

		switch(m_state)
		{
			case State.Init:
				break;
			case State.SlideIn:
				UpdateSlideIn( );
				break;
			case State.PointsPopup:
				UpdatePointsPopup( );
				break;
			case State.StarPopup:
				UpdateStarPopup( );
				break;
			case State.ButtonEnter:
				UdpateButtonEnter( );
				break;
			case State.Active:
				UpdateActive( );
				break;

		}

		// The timer advances after the dispatch, so a state's first frame reads zero; popups keyed
		// to that timer fire immediately.
		m_stateTimer += deltaTime;
	}

	void LateUpdate( )
	{
		if(m_isPanelCulling == false) return;

		for(int i = 0; i<m_panelArray.Length; i++)
		{
			// Both forwards are unit vectors, so the dot product is the cosine of the angle
			// between them. Example: a panel turned 90 degrees gives a dot of 0, an Acos of about
			// 1.571 rad, which is above the 85-degree limit of about 1.484 rad, so the panel is
			// hidden.
			float angle = Mathf.Acos( Vector3.Dot( m_panelArray[i].transform.forward, m_slideInAnimation.transform.forward ) );
			bool active = (angle < PanelCullingAngle);

			// Calls SetActive only when the flag actually changes.
			if(m_panelArray[i].activeSelf != active)
			{
				m_panelArray[i].SetActive( active );
			}
		}
	}

	void SetState( State a_state )
	{
		m_stateTimer = 0.0f;
		m_state = a_state;
	}

	void SlideIn( )
	{
		m_slideInAnimation.Play( );

		SetState( State.SlideIn );
	}

	void UpdateSlideIn( )
	{
		// Points popups start only once the slide-in animation has finished.
		if(m_slideInAnimation.isPlaying == false )
		{
			PlayPointsPopup( );
		}
	}

	void UpdatePointsPopup( )
	{
		//スキップ判定.
		if(AcceptSkip( ) == true) return;

		// The step is the fraction of the count-up that passes this frame. With 0.4 s and a 0.02 s
		// frame, the step is 0.05, so the timer reaches 1 after 20 frames.
		float speed = ((1.0f / m_pointsCountUpTime) * BCR_TPS_Time.GetDeltaTime( ));

		m_totalPointsCountUpTimer = Mathf.Min( m_totalPointsCountUpTimer + speed, 1.0f );

		// The value is truncated to int after EaseOut2 interpolation between the previous total
		// and the new total.
		int value = (int)BCR_TPS_Tween.Interpolate( m_totalPointsCountUpStart, m_totalPointsCountUpEnd, m_totalPointsCountUpTimer, BCR_TPS_Tween.Interpolation.EaseOut2 );
		m_totalPointsDisp.SetNumber( value );
		m_rewardPanel.UpdateScore( value );

		// Once every entry has been triggered, the state ends when the last entry's effect stops
		// playing. Play always enters at least three, so that index is valid.
		if(m_pointsPopupIndex < m_popupPointsCount)
		{
			// At most one popup starts per frame, spaced by the interval. Example with 0.5 s: at a
			// timer of 0, next is 1 and index 0 starts; at 0.5, next is 2 and index 1 starts.
			int next = 1 + (int)(m_stateTimer / m_pointsPopupInterval);

			if(next > m_pointsPopupIndex)
			{
				m_pointsPopupEffectArray[m_pointsPopupIndex].Play( );
				++m_pointsPopupIndex;
			}
		}
		else if(m_pointsPopupEffectArray[m_popupPointsCount - 1].IsPlaying( ) == false) // <=- 終了判定
		{
			SetState( State.StarPopup );
		}
	}

	void UpdateStarPopup( )
	{
		//スキップ判定Star.
		if(AcceptSkip( ) == true) return;

		// Stars 0 through rank are shown, so rank 2 lights three stars, one per interval.
		if(m_starPopupIndex <= m_data.rank)
		{
			int next = 1 + (int)(m_stateTimer / m_starPopupInterval);

			if(next > m_starPopupIndex)
			{
				m_starArray[m_starPopupIndex].gameObject.SetActive( true );
				m_starArray[m_starPopupIndex].animation.Play( "anim_UI_Result_Rank_Star_In" );

				++m_starPopupIndex;
			}
		}
		else if(m_starArray[m_data.rank].animation.isPlaying == false)
		{
			// Runs after the last star's intro ends; every shown star switches to the loop
			// animation before the button enters.
			for(int i = 0; i <= m_data.rank; i++)
			{
				m_starArray[i].animation.Play( "anim_UI_Result_Rank_Star_loop");
			}

			m_forwardButton.gameObject.SetActive( true );
			m_forwardButton.Enter( );

			SetState( State.ButtonEnter );
		}
	}

	void UdpateButtonEnter( )
	{
		// Holds for two seconds while the button's entry plays before input is handled in Active.
		if(m_stateTimer < 2.0f ) return;

		SetState( State.Active );
	}

	void UpdateActive( )
	{
		// Only the first touch is read.
		if(BCR_TPS_Input.GetTouchCount( ) > 0)
		{
			BCR_TPS_Input.Touch touch = BCR_TPS_Input.GetTouch( 0 );

			// The button receives the ray only while no swipe is being tracked, so a swipe in
			// progress never presses it.
			if(m_isPanelRotationAccept == false)
			{
				Ray ray = m_camera.ScreenPointToRay( touch.position );
				m_forwardButton.Control( ray, touch.phase );
			}

			switch(touch.phase)
			{
				case TouchPhase.Began:
				// A touch that starts while buttons are locked never starts a swipe.
				if(BCR_TPS_UIButton.IsLock( ) == false)
					{
						m_isPanelRotationAccept = true;
					}

					break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					m_isPanelRotationAccept = false;
					break;

				default:
					// The flag clears as soon as a swipe is detected, so one touch turns the
					// panels at most once.
					if(m_isPanelRotationAccept == true && BCR_TPS_Input.IsSwipe( 0 ) )
					{
						m_isPanelRotationAccept = false;

						// A leftward swipe (negative x) adds 90 degrees and moves the guide to the
						// next panel; a rightward swipe does the opposite.
						if(touch.deltaPosition.x < 0.0f)
						{
							m_panelRotation += 90.0f;
							ChangePanelGuide( m_activePanelIndex + 1 );
						}
						else
						{
							m_panelRotation -= 90.0f;
							ChangePanelGuide( m_activePanelIndex - 1);
						}

						// The target is an absolute yaw built from the accumulated
						// m_panelRotation, so swipes add up past 360 while the guide index wraps
						// separately.
						m_panelTween.TurnToSpeed( Quaternion.Euler( 0.0f, m_panelRotation, 0.0f ), m_panelRotationSpeed, m_panelRotationInterpolationType, Space.Self );
					}
					break;
			}
		}
	}

	/// <summary>
	/// Any touch skips. Skipping the effects first runs their callbacks for points not yet shown,
	/// which brings m_totalPoints to its final value before it is displayed. EnterImmediate and the
	/// jump to Active bypass the ButtonEnter wait.
	/// </summary>
	bool AcceptSkip( )
	{
		if(BCR_TPS_Input.GetTouchCount( ) == 0) return false;

		for(int i = 0; i <m_popupPointsCount; i++)
		{
			m_pointsPopupEffectArray[i].Skip( );
		}

		m_totalPointsDisp.SetNumber( m_totalPoints );
		m_rewardPanel.UpdateScore( m_totalPoints );

		for(int i = 0; i <= m_data.rank; i++)
		{
			m_starArray[i].gameObject.SetActive( true );
			m_starArray[i].animation.Play( "anim_UI_Result_Rank_Star_loop" );
		}

		m_forwardButton.gameObject.SetActive( true );
		m_forwardButton.EnterImmediate( );

		SetState( State.Active );

		return true;
	}


	void OnForwardButtonEvent(BCR_TPS_UIButton.Event a_event)
	{
		// Returning to Init stops Update's handling and makes IsEnd true.
		if(a_event == BCR_TPS_UIButton.Event.Decision)
		{
			SetState( State.Init );
		}
	}

	void EntryPopupPoints(BCR_TPS_ResultPoints a_pointsDisp, int a_points)
	{
		// Takes the next pool slot; the order of calls sets the order in which the popups play.
		m_pointsPopupEffectArray[m_popupPointsCount].Entry( a_pointsDisp.gameObject, a_points, OnDisplayPoints );

		++m_popupPointsCount;
	}

	/// <summary>
	/// Each reported amount restarts the count-up from the old total. Example: at 1200 with 300
	/// added, the display eases from 1200 to 1500.
	/// </summary>
	void OnDisplayPoints(int a_points)
	{
		m_totalPointsCountUpStart = m_totalPoints;
		m_totalPoints += a_points;
		m_totalPointsCountUpEnd = m_totalPoints;

		m_totalPointsCountUpTimer = 0.0f;
	}

	void PlayPointsPopup( )
	{
		m_pointsPopupIndex = 0;
		SetState( State.PointsPopup );	
	}

	/// <summary>
	/// Keeps the data and the reward panel, then reactivates the object that Start hid. Every
	/// display, popup entry and panel is filled before SlideIn starts the sequence.
	/// </summary>
	public void Play(BCR_TPS_ResultMain.Data a_data, BCR_TPS_UIReward a_rewardPanel)
	{
		m_data = a_data;
		m_rewardPanel = a_rewardPanel;

		gameObject.SetActive( true );

		m_totalKillCountDips.SetNumber( m_data.enemyKillCount );
		m_totalKillPointsDisp.SetNumber( m_data.enemyKillScore );
		EntryPopupPoints( m_totalKillPointsDisp, m_data.enemyKillScore );

		int killbonusPoints = 0;
		int killbonusCount = 0;

		for( int i = 0; i<m_data.enemyKillBonusArray.Length; i++ )
		{
			killbonusPoints += m_data.enemyKillBonusArray[i].points;
			killbonusCount += m_data.enemyKillBonusArray[i].count;
		}

		m_technicalBonusCountDisp.SetNumber( killbonusCount );
		m_technicalBonusPointsDisp.SetNumber( killbonusPoints );
		EntryPopupPoints( m_technicalBonusPointsDisp, killbonusPoints );

		int propsDestructionPoint = 0;
		int propsDestructionCount = 0;

		foreach( KeyValuePair<string, Props> pair in m_data.propsDestruction )
		{
			propsDestructionPoint += pair.Value.points;
			propsDestructionCount += pair.Value.count;
		}

		// Gold and silver skull counts and points are folded into the object-break row.
		propsDestructionPoint += m_data.goldSkull.points;
		propsDestructionCount += m_data.goldSkull.count;

		propsDestructionPoint += m_data.silverSkull.points;
		propsDestructionCount += m_data.silverSkull.count;

		m_objectBreakCountDips.SetNumber( propsDestructionCount );
		m_objectBreakPointsDips.SetNumber( propsDestructionPoint );
		EntryPopupPoints( m_objectBreakPointsDips, propsDestructionPoint );

		for(int i = 0; i<m_data.clearBonusList.Count; i++)
		{
			ClearBonus clearBonus = m_data.clearBonusList[i];

			// Bonuses beyond the display slots get no caption and no popup, but the clear bonus
			// panel still receives the full list.
			if(i < m_clearBonusDispArray.Length)
			{
				// The caption text comes from the message manager's BDEMenu sheet, using the table
				// row's caption key.
				m_clearBonusDispArray[i].caption.text = OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage( BCR_ParamMessageManager.Sheet.BDEMenu, ClearBonusContentsTable[(int)clearBonus.bonusType].captionKey );
				m_clearBonusDispArray[i].points.SetNumber( clearBonus.score );
				EntryPopupPoints( m_clearBonusDispArray[i].points, clearBonus.score );
			}
		}

		// Unused slots show a dash and hide their points.
		for(int i = m_data.clearBonusList.Count; i<m_clearBonusDispArray.Length; i++)
		{
			m_clearBonusDispArray[i].caption.text = "-";
			m_clearBonusDispArray[i].points.gameObject.SetActive( false );
		}

		// The grand total starts at zero and grows only through OnDisplayPoints callbacks.
		m_totalPointsDisp.SetNumber( 0 );

		m_rewardPanel.StartResultMode( m_rewardRoot );

		for(int i = 0; i<m_starArray.Length; i++)
		{
			m_starArray[i].gameObject.SetActive( false );
		}

		m_forwardButton.gameObject.SetActive( false );

		// The kill panel receives the kill score and the bonus points combined into one figure.
		m_killIconPanel.ApplyData( m_data.enemyIconTypeArray, m_data.enemySoliderNum, m_data.enemyKillCount, m_data.IsTerminator( ), m_data.enemyKillBonusArray, m_data.enemyKillScore + killbonusPoints );

		m_destructionPanel.ApplyData( m_data.propsDestruction, m_data.IsSkullComplete( ), m_data.goldSkull, m_data.silverSkull, propsDestructionPoint );
		m_clearBonusPanel.ApplyData( m_data.clearBonusList, m_data.maxComboCount );

		SlideIn( );
	}

	public bool IsDisplayFix( )
	{
		// True once the animated phases are over, that is in ButtonEnter, Active or Init.
		return((m_state != State.SlideIn) &&
			   (m_state != State.PointsPopup) &&
			   (m_state != State.StarPopup));
	}

	public bool IsEnd( )
	{
		return m_state == State.Init;
	}

	void ChangePanelGuide( int a_activePanelIndex )
	{
		// Mathf.Repeat wraps the index in both directions. With four guides, -1 becomes 3 and 4
		// becomes 0.
		m_activePanelIndex = (int)Mathf.Repeat(a_activePanelIndex, m_panelGuideArray.Length);

		Vector3 pos = m_panelGuideArray[m_activePanelIndex].localPosition;
		// Sets the effect's local z to -1, which offsets it from the guide's own depth.
		pos.z = -1.0f;
		m_activePanelEffect.localPosition = pos;

		// Rewinding makes the effect replay from the start even if it is still playing.
		m_activePanelEffectAnim.Rewind( );
		m_activePanelEffectAnim.Play( );
	}
}
