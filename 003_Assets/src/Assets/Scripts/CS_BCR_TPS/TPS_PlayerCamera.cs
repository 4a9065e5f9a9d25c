/*
 * Drives a camera rig made of a pivot transform and this camera's local offset and rotation.
 * Path-node callbacks set target values: pivot position (shifted by m_phyCameraAdjust), pivot
 * rotation, camera offset and camera rotation. Only OnCameraNodeSet also snaps the working copies
 * to those targets. Each LateUpdate eases the working copies toward the targets, or turns the
 * pivot horizontally toward a look-at target if one is set. It then adds crouch height, a sine
 * swing and a decaying vibration to the camera position before writing camera and pivot. The class
 * also plays damage and avoid animations through a controller on the parent and copies bloom
 * settings from a background camera.
 */
using UnityEngine;

//--------------------------------------
//	class
//--------------------------------------
[AddComponentMenu( "BCR/TPS/TPS_PlayerCamera" )]
public class BCR_TPS_PlayerCamera : MonoBehaviour
    , BCR_TPS_PathNode.CameraHandler
{
	[SerializeField]
	private Transform m_pivot;

    /// <summary>
    /// This is a fraction applied per frame, so easing depends on frame rate. At 0.15 each
    /// LateUpdate closes 15% of the remaining gap, which is about 80% after 10 frames (1 -
    /// 0.85^10).
    /// </summary>
    public float m_delay = 0.15f;

	/// <summary>
	/// These are target values that the path-node callbacks write.
	/// </summary>
	private Vector3		m_pivotPosition;
	private Quaternion	m_pivotRotation;
	private Vector3		m_cameraOffset;
	private Quaternion	m_cameraRotation;


	/// <summary>
	/// These are the eased values that LateUpdate actually applies to the camera and pivot.
	/// </summary>
	private Vector3 m_workPivotPosition;
	private Quaternion m_workPivotRotation;
	private Vector3 m_workCameraOffset;
	private Quaternion m_workCameraRotation;

	[SerializeField]
	private Transform m_lookAtTarget;

	//	play-anim
	PSY_FPS_PlayerCameraAnimCtrl m_playerCameraAnimCtrl;

	//	physics
	public Vector3 m_phyCameraAdjust = new Vector3(0, -0.4f, 0);

	//	camera-adjust
	public float CameraAdjustHeight = 0.5f;
	public float CameraAdjustDepth	= 0.5f;
	public float CameraAdjustTime	= 0.2f;
	/// <summary>
	/// This starts true, so the crouch offsets stay at 0 until SetPlayerCrouch(false) is called.
	/// </summary>
	private bool m_isPlayerCrouch	= true;
	/// <summary>
	/// The speed is computed once in Awake as CameraAdjustHeight / CameraAdjustTime, so 0.5 / 0.2 =
	/// 2.5 units per second. Changing those fields later does not change it.
	/// </summary>
	private float m_cameraAdjustSpeed;
	private float m_cameraOffsetY;
	private float m_cameraOffsetZ;

	//	camera-swing
	public float CameraSwingCycle		= 4.0f;
	public float CameraSwingAmplitude	= 0.1f;
	/// <summary>
	/// This timer grows without bound and feeds the sine in UpdateCameraSwing.
	/// </summary>
	private float m_cameraSwingTimer	= 0.0f;

	//	camera-vibration
	public float CameraVibrationTime	= 0.25f;
	public float CameraVibrationCycle	= 0.1f;
	public float CameraVibrationPower	= 0.1f;
	private Vector3 m_cameraVibrationVec	= Vector3.zero;
	private float m_cameraVibrationPower;
	private float m_cameraVibrationCycle;
	private float m_cameraVibrationTime;
	/// <summary>
	/// The vibration is active while this is above 0, and new vibrations are refused during that
	/// time.
	/// </summary>
	private float m_cameraVibrationRemainTime = 0;

	#region handler
	//--------------------------------------
	//	ハンドラ
	//--------------------------------------
	//	コールバック（ノード配置時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraNodeSet( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		// Snapping the working copies here means the camera jumps straight to the node instead of
		// easing from its previous place.
		m_workPivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_workPivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_workCameraOffset = a_offset;
		m_cameraRotation = a_rotation;
		m_workCameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動開始時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraMoveStart( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		// The move callbacks set only the targets, so LateUpdate eases toward them over several
		// frames.
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraMove( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動完了時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraMoveEnd( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動開始時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraLadderMoveStart( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraLadderMove( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}

	//	コールバック（カメラ移動完了時）
	void BCR_TPS_PathNode.CameraHandler.OnCameraLadderMoveEnd( Vector3 a_pivotPosition, Quaternion a_pivotRotation, Vector3 a_offset, Quaternion a_rotation )
	{
		//	カメラの座標と回転をセットする
		m_pivotPosition = a_pivotPosition + m_phyCameraAdjust;
		m_pivotRotation = a_pivotRotation;
		m_cameraOffset = a_offset;
		m_cameraRotation = a_rotation;
	}
	#endregion
 
	//--------------------------------------
	//	初期化
	//--------------------------------------
	void Awake()
	{
		//	カメラが追従するターゲットをセットされていなければ、処理を停止する
		if ( m_pivot == null ) {
			// LateUpdate writes to m_pivot every frame, so without a pivot the component switches
			// itself off.
			enabled = false;
			return;
		}

		//	カメラの座標と回転をセットする
		m_pivotPosition = m_pivot.position;
		m_pivotRotation = m_pivot.rotation;
		m_cameraOffset	= transform.localPosition;
		m_cameraRotation = transform.localRotation;

		m_cameraAdjustSpeed = CameraAdjustHeight / CameraAdjustTime;
	}

	//	開始処理
	void Start()
	{
		// The camera-animation methods below rely on the parent object having this controller.
		m_playerCameraAnimCtrl = transform.parent.GetComponent< PSY_FPS_PlayerCameraAnimCtrl >();
	}

	//	更新処理
	void Update()
	{
	}

	void LateUpdate()
	{
		float deltaTime = BCR_TPS_Time.GetDeltaTime();


		if(m_lookAtTarget != null){
			
			//lookatあり
			m_workCameraOffset = Vector3.Lerp( m_workCameraOffset, m_cameraOffset, m_delay);
			m_workCameraRotation = Quaternion.Slerp( m_workCameraRotation, m_cameraRotation, m_delay );
			m_workPivotPosition = Vector3.Lerp( m_workPivotPosition, m_pivotPosition , m_delay);
			// ※ターゲットのＹ回転をキャンセルするやつ
			Vector3 target_lookat_vec = m_lookAtTarget.position - m_pivotPosition;
			target_lookat_vec.y = 0;
			m_workPivotRotation = Quaternion.Slerp( m_workPivotRotation, Quaternion.LookRotation(target_lookat_vec), m_delay );
		}else{

			m_workCameraOffset = Vector3.Lerp( m_workCameraOffset, m_cameraOffset, m_delay);
			m_workCameraRotation = Quaternion.Slerp( m_workCameraRotation, m_cameraRotation, m_delay );
			m_workPivotPosition = Vector3.Lerp( m_workPivotPosition, m_pivotPosition , m_delay);
			m_workPivotRotation = Quaternion.Slerp( m_workPivotRotation, m_pivotRotation, m_delay );
		}
		
		//	カメラの座標をセットする

		Vector3 cameraPosiotion = m_workCameraOffset;

		//	オフセットを更新
		UpdateCameraAdjust( deltaTime, ref cameraPosiotion );
		//	揺れを更新
		UpdateCameraSwing( deltaTime, ref cameraPosiotion );
		//	振動を更新
		UpdateCameraVibration( deltaTime, ref cameraPosiotion );

		//	更新された座標・回転をセットする
		transform.localPosition = cameraPosiotion;
		transform.localRotation = m_workCameraRotation;

		m_pivot.position = m_workPivotPosition;
		m_pivot.rotation = m_workPivotRotation;

	}

	//--------------------------------------
	//	プレイヤー関数
	//--------------------------------------
	//	屈伸
	public void SetPlayerCrouch( bool a_isCrouch )
	{
		m_isPlayerCrouch = a_isCrouch;
	}

	public void SetLookAtTarget( Transform a_target)
	{
		m_lookAtTarget = a_target;
	}

	public void UnsetLookAtTarget()
	{
		m_lookAtTarget = null;
	}

	//	位置微調整を更新
	private void UpdateCameraAdjust( float a_dt, ref Vector3 a_cameraPosition )
	{
		// When crouching, both offsets shrink toward 0; otherwise they grow toward
		// CameraAdjustHeight and CameraAdjustDepth and are clamped there. At 2.5 per second and dt
		// 0.05, each frame adds 0.125, so 0.5 is reached in 4 frames.
		if (m_isPlayerCrouch)
		{
			if (m_cameraOffsetY > 0)
			{
				m_cameraOffsetY		= Mathf.Max(m_cameraOffsetY - m_cameraAdjustSpeed * a_dt, 0);
			}
			if (m_cameraOffsetZ > 0)
			{
				m_cameraOffsetZ		= Mathf.Max(m_cameraOffsetZ - m_cameraAdjustSpeed * a_dt, 0);
			}
		}
		else
		{
			if (m_cameraOffsetY < CameraAdjustHeight)
			{
				m_cameraOffsetY		= Mathf.Min(m_cameraOffsetY + m_cameraAdjustSpeed * a_dt, CameraAdjustHeight);
			}
			if (m_cameraOffsetZ < CameraAdjustDepth)
			{
				m_cameraOffsetZ		= Mathf.Min(m_cameraOffsetZ + m_cameraAdjustSpeed * a_dt, CameraAdjustDepth);
			}
		}

		// Only the Y offset is applied to the position.
		a_cameraPosition.y += m_cameraOffsetY;
	}

	//	ゆれを更新
	private void UpdateCameraSwing( float a_dt, ref Vector3 a_cameraPosition )
	{
		//	周回する度に揺れの動きが大きくなってしまうバグの修正
		a_cameraPosition.y += CameraSwingAmplitude * Mathf.Sin(2 * Mathf.PI * m_cameraSwingTimer / CameraSwingCycle);
		// The swing is a pure sine of total elapsed time. With amplitude 0.1 and a cycle of 4
		// seconds it gives +0.1 at t = 1 s and -0.1 at t = 3 s. The timer advances after use, so
		// the first frame adds 0.
		m_cameraSwingTimer += a_dt;
	}

	//	カメラアニメ再生
	//	被ダメ
	public void PlayCameraAnim_Damage()
	{
		// Damage animations always pass AVOID_ANIM.NONE.
		m_playerCameraAnimCtrl.PlayAnim( PSY_FPS_PlayerCameraAnimCtrl.AnimType.Damage ,PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM.NONE);
	}

	//	回避
	public void PlayCameraAnim_Avoid( PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM avoidType = default( PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM ))
	{
		m_playerCameraAnimCtrl.PlayAnim( PSY_FPS_PlayerCameraAnimCtrl.AnimType.Avoid ,avoidType);
	}

	public bool IsPlayingCameraAnim()
	{
		return m_playerCameraAnimCtrl.isAnimPlaying();
	}

	public void ReferBloomSettingFromBGCamera()
	{
		// ブルームのリファレンス
		string bgCameraName = "BGRoot/Main Camera";

		// The lookup goes BGRoot, then a child camera tagged BGCamera (inactive ones included),
		// then its Bloom. If any step finds nothing, the method returns without changing anything.
		GameObject bgRoot = GameObject.Find("BGRoot");
		if (bgRoot == null)
		{
			return;
		}
		Camera bgCamera = null;
		Camera[] cameras = bgRoot.GetComponentsInChildren<Camera>(true);
		foreach (Camera cam in cameras)
		{
			if (cam.tag == "BGCamera")	// TagでBGCameraを見つけなおした
			{
				bgCamera = cam;
				break;
			}
		}
		if ( bgCamera == null)
		{
			return;
		}
		Bloom bgBloom = bgCamera.GetComponent<Bloom>();
		if (bgBloom == null)
		{
			return;
		}

		// Four settings are copied, and this camera's Bloom is switched on only if it has one.
		Bloom bloom = GetComponent<Bloom>();
		if( bloom != null ){
			bloom.bloomIntensity = bgBloom.bloomIntensity;
			bloom.bloomThreshhold = bgBloom.bloomThreshhold;
			bloom.bloomBlurIterations = bgBloom.bloomBlurIterations;
			bloom.sepBlurSpread = bgBloom.sepBlurSpread;
			bloom.enabled = true;
		}

	}

	//	カメラ振動
	public void VibrationCamera(Vector3 a_worldVec)
	{
		VibrationCamera(a_worldVec,CameraVibrationPower, CameraVibrationTime, CameraVibrationCycle);
	}

	public void VibrationCamera( Vector3 a_worldVec, float a_power, float a_time, float a_cycle )
	{
		// A vibration that is still running is neither restarted nor stacked; the new request is
		// ignored.
		if ( m_cameraVibrationRemainTime > 0 )
		{
			return;
		}

		m_cameraVibrationPower = a_power;
		// The Vector3 is widened with w = 0, so only rotation and scale of the world-to-local
		// matrix apply and the result is a direction rather than a point.
		m_cameraVibrationVec = transform.worldToLocalMatrix * a_worldVec;
		m_cameraVibrationCycle = a_cycle;
		m_cameraVibrationTime = a_time;
		m_cameraVibrationRemainTime = a_time;
		
	}
	
	// 揺れを更新
	private void UpdateCameraVibration( float a_dt, ref Vector3 a_cameraPosition )
	{
		if ( m_cameraVibrationRemainTime <= 0 )
		{
			return;
		}
		
		// The phase starts at 0, so the first frame gives full displacement along the vector, and
		// with a 0.1 s cycle it swings ten times per second. Amplitude is power × remaining/total,
		// decaying linearly: power 0.1, time 0.25 and 0.125 remaining give 0.05.
		Vector3 vibrationVec = m_cameraVibrationVec * Mathf.Cos( 2.0f * Mathf.PI * ( m_cameraVibrationRemainTime - m_cameraVibrationTime ) / m_cameraVibrationCycle );
		vibrationVec *= m_cameraVibrationPower * (m_cameraVibrationRemainTime / m_cameraVibrationTime);
		a_cameraPosition = a_cameraPosition + vibrationVec;
		
		m_cameraVibrationRemainTime -= a_dt;
	}
}
