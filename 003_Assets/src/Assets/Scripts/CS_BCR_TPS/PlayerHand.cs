/*
 * Creates a hand object from a prefab and passes weapon, animation and shooting calls on to it.
 * Setup must be called first: it registers with the manager, instantiates the hand and moves the
 * state to Setup. Update then waits in Setup until the hand reports ready. At that point it
 * initializes the hand with the move speed and the per-type shot delays, attaches this object to
 * the world camera at a fixed local pose, and becomes Active. While Active, Update passes the
 * frame delta to the hand, and LateUpdate passes it on every frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class BCR_TPS_PlayerHand : MonoBehaviour
{
	//--------------------------------------
	//	種別
	//--------------------------------------
	public enum DominatorType
	{
		paralyzer,
		eliminator,
		decomposer,
	};

	private enum State
	{
		Init,
		Setup,
		Active,
	};

	private enum AimMode
	{
		Auto,
		SemiAuto,
		Manual,
	};

	// コントローラ
	public GameObject handPrefab;
	private BCR_TPS_Hand m_hand;

	private State m_state;
	private	BCR_TPS_Manager	m_manager;

	// カメラ
	private BCR_TPS_PlayerCamera m_playerCamera;

	public int m_baseMoveSpeed;

	// 撃ってから次撃つまでのディレイ
	public static int m_delayFrame_ShootParalyzer;
	public static int m_delayFrame_ShootEliminator;
	/// <summary>
	/// Frames to wait between shots for each weapon type. Only the decomposer has an initializer;
	/// the other two start at 0 unless something assigns them.
	/// </summary>
	public static int m_delayFrame_ShootDecomposer = 110;

	// 型から撃ってから次撃つまでの待ち時間（フレーム）
	public static int GetDelayFrame( DominatorType type )
	{
		switch( type )
		{
		case DominatorType.paralyzer:
			return m_delayFrame_ShootParalyzer;
		case DominatorType.eliminator:
			return m_delayFrame_ShootEliminator;
		case DominatorType.decomposer:
			return m_delayFrame_ShootDecomposer;
		}
		// This is reached only for a value outside the three defined members, for example an int
		// cast to the enum, and it then means no delay.
		return 0;
	}

	// 型から撃ってから次撃つまでの待ち時間（秒）
	public static float GetDelayTime( DominatorType type )
	{
		int frame = GetDelayFrame( type );
		// The conversion assumes 60 frames per second, so the decomposer's 110 frames become about
		// 1.83 seconds.
		float seconds = frame * (1/60f);
		return seconds;
	}

	//	初期化
	void Awake()
	{
		m_state = State.Init;
	}

	//	開始処理
	void Start()
	{
	}

	//	更新処理
	void Update()
	{
		switch( m_state )
		{
			case State.Init:
				break;

			case State.Setup:
				// The state stays in Setup and this check repeats every frame until the hand is
				// ready.
				if( m_hand.IsReady() )
				{
					// 手の初期化
					// 横からすっと現れるアニメーション
					m_hand.Initialize(BCR_TPS_Hand.InitializedAnimation.GunSetUp);
					m_hand.SetSpeed(m_baseMoveSpeed);
					// The ints are passed by value, so later changes to the static fields do not
					// reach this hand unless this call is made again.
					m_hand.SetDelayFrame(m_delayFrame_ShootParalyzer,m_delayFrame_ShootEliminator,m_delayFrame_ShootDecomposer);

					Camera playerCamera = BCR_TPS_Camera.GetWorldCamera();
					transform.parent = playerCamera.transform;
					transform.SetParentKeepLocalTransform(playerCamera.transform);

					// This is a fixed pose relative to the camera: slightly left, below and behind
					// it, tilted by -8.3 degrees on x.
					Vector3 localPos = new Vector3( -0.04f, -0.205f, -0.136f );//x:左右
					transform.localPosition = localPos;	// 中央下
					Vector3 localRot = new Vector3( -8.3f,	 0f,     0.4142741f );//z:引いて見る
					transform.localEulerAngles = localRot;

					// From here IsReady returns true and UpdateActive runs each frame.
					m_state = State.Active;
				}
				break;

			case State.Active:
				UpdateActive();
				break;
		}
	}

	private void UpdateActive()
	{
		float deltaTime = BCR_TPS_Time.GetDeltaTime();

		m_hand.OnUpdate( deltaTime );
	}

	public void SetAimPoint( Vector3 aimPoint )
	{

	}

	private void LateUpdate()
    {
		float deltaTime = BCR_TPS_Time.GetDeltaTime();
		
		m_hand.OnLateUpdate( deltaTime );
	}

	public void Setup()
	{
		// プレイヤーのセットアップ

		//	制御クラス参照を取得し、プレイヤーの手を登録する
		m_manager = BCR_TPS_Manager.Instance;
		m_manager.EntryPlayerHand( this );

		// handPrefab must carry a BCR_TPS_Hand component, because every forwarding method below
		// uses m_hand.
		m_hand = ((GameObject)Instantiate( handPrefab )).GetComponent<BCR_TPS_Hand>();
		m_hand.transform.SetParentKeepLocalTransform( transform );
		
		m_playerCamera = BCR_TPS_Camera.GetPlayerCamera();

		m_hand.Setup();

		m_state = State.Setup;
		// Enabling the component makes Update run and drive the state machine from Setup onward.
		enabled = true;
	}

	//	準備完了判定
	public bool IsReady()
	{
		return m_state == State.Active;
	}

	public Quaternion GetPlayerRotation()
	{
		return m_hand.transform.rotation;
	}
	
	public void AddAnimation( List< AnimationClip > a_clips)
	{
		for (int i = 0; i < a_clips.Count; ++i)
		{
			AddAnimation(a_clips[i]);
		}
	}

	public void AddAnimation( AnimationClip a_clip)
	{
		m_hand.AddAnimation(a_clip);
	}

	public void PlayAnimation(string a_animName)
	{
		m_hand.PlayAnimation(a_animName);
	}

	public void ChangeWeapon( DominatorType a_change_gun )
	{
		m_hand.ChangeWeapon( a_change_gun );
	}
	
	public bool IsChangeWeapon()
	{
		return m_hand.IsChangeWeapon();
	}

	
	public DominatorType GetGunType()
	{
		return m_hand.GetGunType();
	}

	public void Shoot(Transform a_target, Vector3 a_aimPoint)
	{
		m_hand.Shoot(a_target, a_aimPoint);
	}

	public void HandUp()
	{
		m_hand.HandUp();
	}
	
	public void HandDown()
	{
		m_hand.HandDown();
	}
	
	/// <summary>
	/// A value of 0 maps to decomposer, 3000 or more to eliminator, and every other value to
	/// paralyzer, including negatives and 1 to 2999. So 2500 gives paralyzer and 3000 gives
	/// eliminator.
	/// </summary>
	public DominatorType getDominatorType( int in_CrimeCoefficent  )
	{
		
		if(in_CrimeCoefficent == 0)
		{
			return DominatorType.decomposer;
		}
		else if(in_CrimeCoefficent >= 3000)
		{
			return DominatorType.eliminator;
		}
		else if(in_CrimeCoefficent >= 1000)
		{
			return DominatorType.paralyzer;
		}

		return DominatorType.paralyzer;
	}

	public bool IsOutOfBullet()
	{
		return m_hand.IsOutOfBullet();
	}
	public void EnergizeGun()
	{
		m_hand.EnergizeGun();
	}

	public bool CanShoot()
	{
		return m_hand.CanShoot();
	}
}
