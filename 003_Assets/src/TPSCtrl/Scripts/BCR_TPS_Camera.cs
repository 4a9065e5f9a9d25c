/*
 * A single scene-wide camera hub that other code reaches through static methods, which all act on
 * the instance recorded in s_instance by the first Awake. A world camera mode decides which of the
 * world, snipe or demo cameras GetWorldCamera returns, and the snipe and demo start and end
 * methods set that mode and turn the matching cameras on or off. SwitchCamera stores start and end
 * poses plus a 0-to-1 timer, and Update advances that timer each frame to move a caller-supplied
 * camera between the world camera and that camera.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Camera")]
public class BCR_TPS_Camera : MonoBehaviour
{
	/// <summary>
	/// Half the world-space height the snipe camera should frame at the target distance;
	/// StartSnipeMode turns it into a vertical field of view.
	/// </summary>
	private const float SnipeScreenHeightHalf = 2f;

	#region Script common parameters

	// Attribute parameters
	[SerializeField]
	private Camera m_worldCamera;     // ワールドカメラ
	[SerializeField]
	private Camera m_snipeCamera;      // スナイプカメラ
	[SerializeField]
	private Camera m_demoCamera;       // デモカメラ
	[SerializeField]
	private Camera m_screenCamera;      // スクリーンカメラ
	/// <summary>
	/// Read as an orthographic camera by GetUIRenderRect, which uses its orthographicSize as the
	/// half height of the UI area.
	/// </summary>
	[SerializeField]
	private Camera m_uiCamera;     // UIカメラ
	#endregion



	#region Script specific parameters

	// Preset parameters
	private enum WorldCameraMode
	{
		/// <summary>
		/// GetWorldCamera returns m_worldCamera in this mode; EndSnipeMode and EndDemoMode both
		/// return to it.
		/// </summary>
		Normal,
		/// <summary>
		/// Set by StartSnipeMode; GetWorldCamera then returns m_snipeCamera.
		/// </summary>
		Snipe,
		/// <summary>
		/// Set by StartDemoMode; GetWorldCamera then returns m_demoCamera.
		/// </summary>
		Demo
	}

	/// <summary>
	/// None makes Update do nothing. ToDemoCamera leaves the moved camera at the target pose once
	/// the timer reaches 1. ToWorldCamera hides the moved camera and re-enables the world cameras
	/// once the timer reaches 1.
	/// </summary>
	private enum DemoCameraInterpolationMode
	{
		None,
		ToDemoCamera,
		ToWorldCamera
	}

	// Public parameters

	// Protected parameters

	// Private parameters
	private BCR_TPS_RadialBlur m_radialBlur = null;		// ラジアルブラー
	/// <summary>
	/// Taken in Awake from the screen camera's object, so it stays null when there is no screen
	/// camera or the component is absent.
	/// </summary>
	private BCR_TPS_ScreenCapture m_screenCapture = null;       // スクリーンキャプチャ
	private WorldCameraMode m_worldCameraMode;    // ワールドカメラ
	/// <summary>
	/// Assigned only by the first Awake, so later copies never replace it. SetEnable, RadialBlur,
	/// SwitchCamera and similar methods read it without a null check, so they must not be called
	/// before that Awake.
	/// </summary>
	private static BCR_TPS_Camera s_instance;     // インスタンス
	/// <summary>
	/// Camera currently shown by SwitchCamera instead of the regular set; null means the regular
	/// cameras are in use, and _SwitchCamera branches on this.
	/// </summary>
	private Camera m_demoActiveCamera;    // デモ用使用カメラ
	private DemoCameraInterpolationMode m_demoCameraInterpolationMode; // デモ用カメラ補間モード
	/// <summary>
	/// Runs from 0 to 1 and is clamped at 1. Speed is 1 / interpolation time, so a 0.5 s switch
	/// gives speed 2 and, with 0.1 s frames, the timer goes 0.2, 0.4, up to 1.0 in five frames.
	/// </summary>
	private float m_demoCameraInterpolationTimer;                                                   // デモ用カメラ補間タイマー
	private float m_demoCameraInterpolationSpeed;                                                   // デモ用カメラ補間スピード
	/// <summary>
	/// Start pose, read from the camera being left when _SwitchCamera begins an interpolated
	/// switch.
	/// </summary>
	private Vector3 m_demoCameraPositionFrom;                                                       // デモ用カメラ補間開始位置
	private Quaternion m_demoCameraRotationFrom;                                                    // デモ用カメラ補間開始回転
	private float m_demoCameraFovFrom;                                                              // デモ用カメラ補間開始FOV
	/// <summary>
	/// End pose, read from the target camera, or from GetWorldCamera when switching back to the
	/// world view.
	/// </summary>
	private Vector3 m_demoCameraPositionTo;                                                         // デモ用カメラ補間終了位置
	private Quaternion m_demoCameraRotationTo;                                                      // デモ用カメラ補間終了回転
	private float m_demoCameraFovTo;                                                                // デモ用カメラ補間終了FOV
	#endregion



	#region Script built-in function

	// Standard script built-in function

	#endregion


	#region Script public function

	public static BCR_TPS_Camera GetInstance()
	{
		// Null until some instance has run Awake.
		return s_instance;
	}

	/// <summary>
	/// カメラの有効・無効を設定
	/// </summary>
	/// <param name="a_isEnable"></param>
	public static void SetEnable(bool a_isEnable)
	{
		// ワールドカメラ
		if (s_instance.m_worldCamera != null)
		{
			// Only the Camera component's enabled flag changes, not the game object's active state
			// that the snipe and demo methods use, so a camera whose object is inactive stays
			// hidden.
			s_instance.m_worldCamera.enabled = a_isEnable;
		}

		// スナイプカメラ
		if (s_instance.m_snipeCamera != null)
		{
			s_instance.m_snipeCamera.enabled = a_isEnable;
		}

		// デモカメラカメラ
		if (s_instance.m_demoCamera != null)
		{
			s_instance.m_demoCamera.enabled = a_isEnable;
		}

		// スクリーンカメラ
		if (s_instance.m_screenCamera != null)
		{
			s_instance.m_screenCamera.enabled = a_isEnable;
		}

		// UIカメラ
		if (s_instance.m_uiCamera != null)
		{
			s_instance.m_uiCamera.enabled = a_isEnable;
		}
	}

	/// <summary>
	/// UIカメラの有効・無効を設定
	/// </summary>
	/// <param name="a_isEnable"></param>
	public static void SetUICameraEnable(bool a_isEnable)
	{
		// UIカメラ
		if (s_instance.m_uiCamera != null)
		{
			s_instance.m_uiCamera.enabled = a_isEnable;
		}
	}

	/// <summary>
	/// カメラのステータスをStandardCameraに設定
	/// </summary>
	/// <param name="a_camera"></param>
	public static void SetStandardCamera(Camera a_camera)
	{
		// 色処理

		// ワールドカメラ
		if (s_instance.m_worldCamera != null)
		{
			// 背景色設定
			s_instance.m_worldCamera.backgroundColor = a_camera.backgroundColor;

			// FOV設定
			s_instance.m_worldCamera.fieldOfView = a_camera.fieldOfView;

			// ニアクリップ設定
			s_instance.m_worldCamera.nearClipPlane = a_camera.nearClipPlane;

			// ファークリップ設定
			s_instance.m_worldCamera.farClipPlane = a_camera.farClipPlane;
		}

		// スナイプカメラ
		if (s_instance.m_snipeCamera != null)
		{
			// 背景色設定
			s_instance.m_snipeCamera.backgroundColor = a_camera.backgroundColor;

			// FOV設定
			s_instance.m_snipeCamera.fieldOfView = a_camera.fieldOfView;

			// ニアクリップ設定
			s_instance.m_snipeCamera.nearClipPlane = a_camera.nearClipPlane;

			// ファークリップ設定
			s_instance.m_snipeCamera.farClipPlane = a_camera.farClipPlane;
		}

		// デモカメラ
		if (s_instance.m_demoCamera != null)
		{
			// 背景色設定
			s_instance.m_demoCamera.backgroundColor = a_camera.backgroundColor;

			// FOV設定
			s_instance.m_demoCamera.fieldOfView = a_camera.fieldOfView;

			// ニアクリップ設定
			s_instance.m_demoCamera.nearClipPlane = a_camera.nearClipPlane;

			// ファークリップ設定
			s_instance.m_demoCamera.farClipPlane = a_camera.farClipPlane;
		}
	}

	/// <summary>
	/// ワールドカメラを取得
	/// </summary>
	/// <returns></returns>
	public static Camera GetWorldCamera()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// Callers get null when no instance exists yet.
			return null;
		}

		// モードごとの処理
		switch (s_instance.m_worldCameraMode)
		{
			// 通常モードなら
			case WorldCameraMode.Normal:
				// Each mode maps to exactly one camera; the line after the switch is reached only
				// for a mode value outside the three listed.
				return s_instance.m_worldCamera;

			// スナイプモードなら
			case WorldCameraMode.Snipe:
				return s_instance.m_snipeCamera;

			// デモモードなら
			case WorldCameraMode.Demo:
				return s_instance.m_demoCamera;
		}

		// とりあえず通常モードで
		return s_instance.m_worldCamera;
	}

	/// <summary>
	/// プレイヤーカメラを取得
	/// </summary>
	/// <returns></returns>
	public static BCR_TPS_PlayerCamera GetPlayerCamera()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			return null;
		}

		// プレイヤーカメラを取得
		return s_instance.m_worldCamera.GetComponent<BCR_TPS_PlayerCamera>();
	}

	/// <summary>
	/// スナイプカメラの取得
	/// </summary>
	/// <returns></returns>
	public static Camera GetSnipeCamera()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			return null;
		}

		// スナイプカメラを取得
		return s_instance.m_snipeCamera;
	}

	/// <summary>
	/// スクリーンカメラを取得
	/// </summary>
	/// <returns></returns>
	public static Camera GetScreenCamera()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			return null;
		}

		// スクリーンカメラを取得
		return s_instance.m_screenCamera;
	}

	/// <summary>
	/// UIカメラを取得
	/// </summary>
	/// <returns></returns>
	public static Camera GetUICamera()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			return null;
		}

		// UIカメラを取得
		return s_instance.m_uiCamera;
	}

	/// <summary>
	/// UIカメラの描画範囲を取得
	/// </summary>
	/// <returns></returns>
	public static Rect GetUIRenderRect()
	{
		// 初期化
		Rect rect = new Rect();

		// ヌルチェック
		if (s_instance != null)
		{
			// 範囲を取得
			rect.yMax = s_instance.m_uiCamera.orthographicSize;
			rect.yMin = -s_instance.m_uiCamera.orthographicSize;
			// Half width is the half height times the screen aspect. With orthographicSize 5 on a
			// 1920x1080 screen, xMax = 5 * 1920 / 1080 ≈ 8.89, so the rect spans -8.89..8.89 by
			// -5..5.
			rect.xMax = s_instance.m_uiCamera.orthographicSize * Screen.width / Screen.height;
			rect.xMin = -rect.xMax;
		}

		return rect;
	}

	/// <summary>
	/// ワールド座標をUIカメラのスクリーン座標に変換
	/// </summary>
	/// <param name="a_point"></param>
	/// <returns></returns>
	public static Vector3 WorldToUIPoint(Vector3 a_point)
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// Returns Vector3.zero when no instance exists, which callers cannot tell apart from a
			// real result at the origin.
			return Vector3.zero;
		}

		// ワールド座標をUIカメラのスクリーン座標に変換して返す
		return s_instance.m_uiCamera.ViewportToWorldPoint(GetWorldCamera().WorldToViewportPoint(a_point));
	}

	/// <summary>
	/// ワールド座標をスクリーンカメラのスクリーン座標に変換
	/// </summary>
	public static Vector3 WorldToScreenPoint(Vector3 a_point)
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// The point goes through the active world camera's viewport (0..1 across the screen)
			// and is then placed at the same viewport spot in the screen camera's world space.
			return Vector3.zero;
		}

		// ワールド座標をスクリーンカメラのスクリーン座標に変換して返す
		return s_instance.m_screenCamera.ViewportToWorldPoint(GetWorldCamera().WorldToViewportPoint(a_point));
	}

	/// <summary>
	/// スナイプモード化
	/// </summary>
	/// <param name="a_eye"></param>
	/// <param name="a_at"></param>
	/// <param name="a_nearClip"></param>
	public static void StartSnipeMode(Vector3 a_eye, Vector3 a_at, float a_nearClip)
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// Without an instance the mode is left unchanged and no camera is touched.
			return;
		}

		// モードをスナイプモードに変更
		s_instance.m_worldCameraMode = WorldCameraMode.Snipe;

		// ワールドカメラを切る
		s_instance.m_worldCamera.enabled = false;

		// スナイプカメラをオン
		s_instance.m_snipeCamera.gameObject.SetActive(true);

		// スナイプカメラのFOVを距離から算出する
		float distance = (a_at - a_eye).magnitude;
		// Vertical FOV = 2·atan(half height / distance) in degrees. At distance 10 this is
		// 2·atan(0.2) ≈ 22.6°; at distance 4 it is 2·atan(0.5) ≈ 53.1°. A zero distance gives
		// atan(infinity), so about 180°.
		float fov = ((2f * Mathf.Atan(SnipeScreenHeightHalf / distance)) * Mathf.Rad2Deg);
		// Capped at 45°, so nearby targets (under about 4.83 units) all use 45° instead of a wider
		// view.
		s_instance.m_snipeCamera.fieldOfView = Mathf.Min(fov, 45f);

		// 更新処理
		UpdateSnipeMode(a_eye, a_at, a_nearClip);
	}

	/// <summary>
	/// スナイプモード更新
	/// </summary>
	/// <param name="a_eye"></param>
	/// <param name="a_at"></param>
	/// <param name="a_nearClip"></param>
	public static void UpdateSnipeMode(Vector3 a_eye, Vector3 a_at, float a_nearClip)
	{
		// 位置設定
		s_instance.m_snipeCamera.transform.position = a_eye;

		// 向き設定
		s_instance.m_snipeCamera.transform.LookAt(a_at);

		// ニアクリップ距離設定
		s_instance.m_snipeCamera.nearClipPlane = a_nearClip;
	}

	/// <summary>
	/// スナイプモード解除
	/// </summary>
	public static void EndSnipeMode()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// Undoes StartSnipeMode by re-enabling the world camera component and deactivating the
			// snipe object.
			return;
		}

		// モードをノーマルモードに変更
		s_instance.m_worldCameraMode = WorldCameraMode.Normal;

		// ワールドカメラをオン
		s_instance.m_worldCamera.enabled = true;

		// スナイプカメラをオフ
		s_instance.m_snipeCamera.gameObject.SetActive(false);
	}

	/// <summary>
	/// デモモード開始
	/// </summary>
	public static void StartDemoMode()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			// The demo camera takes the world camera's settings through Camera.CopyFrom before it
			// is shown, so the view starts out matching.
			return;
		}

		// モードをデモモードに変更
		s_instance.m_worldCameraMode = WorldCameraMode.Demo;

		// デモカメラにステータスをコピー
		s_instance.m_demoCamera.CopyFrom(s_instance.m_worldCamera);

		// カメラ切り替え
		s_instance.m_worldCamera.gameObject.SetActive(false);
		// Deactivating both the world and snipe objects leaves the demo camera as the only one of
		// these three that renders.
		s_instance.m_snipeCamera.gameObject.SetActive(false);
		s_instance.m_demoCamera.gameObject.SetActive(true);
	}

	/// <summary>
	/// デモモード解除
	/// </summary>
	public static void EndDemoMode()
	{
		// ヌルチェック
		if (s_instance == null)
		{
			return;
		}

		// モードをノーマルモードに変更
		s_instance.m_worldCameraMode = WorldCameraMode.Normal;

		// 通常カメラをオン
		s_instance.m_demoCamera.gameObject.SetActive(false);
		// The world camera object is reactivated, but the snipe camera deactivated in
		// StartDemoMode stays off.
		s_instance.m_worldCamera.gameObject.SetActive(true);
	}

	/// <summary>
	/// ラジアルブラー
	/// </summary>
	public static void RadialBlur(Vector3 a_blurCenter, float a_time)
	{
		// ラジアルブラー処理

		// ラジアルブラーオブジェクトがあれば
		if (s_instance.m_radialBlur != null)
		{
			// ラジアルブラー
			s_instance.m_radialBlur.Blur(a_blurCenter, a_time);
		}
	}

	/// <summary>
	/// ラジアルブラーを有効にするか
	/// </summary>
	public static void SetRadialBlurEnable(bool a_isEnable)
	{
		// ラジアルブラー処理

		// ラジアルブラーオブジェクトがあれば
		if (s_instance.m_radialBlur != null)
		{
			// 有効設定
			s_instance.m_radialBlur.SetEnable(a_isEnable);
		}
	}

	/// <summary>
	/// 画面をキャプチャする
	/// </summary>
	public static void CaptureScreen()
	{
		// キャプチャ処理

		// スクリーンキャプチャオブジェクトがあれば
		if (s_instance.m_screenCapture != null)
		{
			// スクリーンキャプチャ
			s_instance.m_screenCapture.Capture();
		}
	}

	/// <summary>
	/// キャプチャテクスチャを取得
	/// </summary>
	public static RenderTexture GetScreenCaptureTexture()
	{
		// テクスチャ取得処理

		// スクリーンキャプチャオブジェクトがあれば
		if (s_instance.m_screenCapture != null)
		{
			// テクスチャ返却
			return s_instance.m_screenCapture.GetTexture();
		}

		// Nullを返す
		return null;
	}

	/// <summary>
	/// カメラを切り替え
	/// </summary>
	/// <param name="a_camera"></param>
	/// <param name="a_interpolationTime"></param>
	public static void SwitchCamera(Camera a_camera, float a_interpolationTime)
	{
		// 切り替え処理

		// 切り替え処理
		s_instance._SwitchCamera(a_camera, a_interpolationTime);
	}
	#endregion



	#region Script private function

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// インスタンス化処理

		// インスタンスを登録
		if (s_instance == null)
		{
			// インスタンスを確立
			s_instance = this;
		}

		// ラジアルブラー処理

		// ラジアルブラーコンポーネントを取得
		m_radialBlur = m_worldCamera.GetComponent<BCR_TPS_RadialBlur>();

		// カメラ処理

		// スナイプカメラオブジェクトがあれば
		if (m_snipeCamera != null)
		{
			// スナイプカメラをオフ
			m_snipeCamera.gameObject.SetActive(false);
		}

		// デモカメラオブジェクトがあれば
		if (m_demoCamera != null)
		{
			// デモカメラをオフ
			m_demoCamera.gameObject.SetActive(false);
		}

		// スクリーンキャプチャ処理

		// スクリーンカメラオブジェクトがあれば
		if (m_screenCamera != null)
		{
			// カメラコンポーネント取得
			m_screenCapture = m_screenCamera.gameObject.GetComponent<BCR_TPS_ScreenCapture>();
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// カメラ補間処理

		// カメラ補間処理
		_UpdateCameraInterpolation();
	}

	/// <summary>
	/// カメラを切り替え
	/// </summary>
	/// <param name="a_camera"></param>
	/// <param name="a_interpolationTime"></param>
	void _SwitchCamera(Camera a_camera, float a_interpolationTime)
	{
		// 切り替え処理

		// 補間有りの場合は補間切り替え(ワールドカメラ表示中にワールドカメラへ戻す場合は除く)
		if (a_interpolationTime > 0f && (a_camera != null || m_demoActiveCamera != null))
		{
			// カメラ補間用の値を切り替える

			// 切り替え元カメラ取得

			// 切り替え元カメラ
			Camera interpolationFromCamera = null;

			// デモ用使用カメラがあれば
			if (m_demoActiveCamera != null)
			{
				// カメラ取得
				interpolationFromCamera = m_demoActiveCamera;

				// 使用中のカメラオブジェクトを切る
				m_demoActiveCamera.gameObject.SetActive(false);
				// Cleared now because the target branch below always assigns it again, either to
				// the new camera or back to this same camera.
				m_demoActiveCamera = null;
			}
			else
			{
				// カメラ取得
				interpolationFromCamera = GetWorldCamera();

				// ワールドカメラをオフ
				SetEnable(false);
			}

			// 切り替え元設定

			// 位置を設定
			m_demoCameraPositionFrom = interpolationFromCamera.transform.position;

			// 回転を設定
			m_demoCameraRotationFrom = interpolationFromCamera.transform.rotation;

			// FOVを設定
			m_demoCameraFovFrom = interpolationFromCamera.fieldOfView;

			// 切り替え先カメラ
			Camera interpolationToCamera = null;

			// 切り替え先カメラがあれば
			if (a_camera != null)
			{
				// 補間モードを切り替え先カメラへの補間モードに変更
				m_demoCameraInterpolationMode = DemoCameraInterpolationMode.ToDemoCamera;

				// 使用カメラを設定
				m_demoActiveCamera = a_camera;

				// カメラをアクティベート
				m_demoActiveCamera.gameObject.SetActive(true);

				// カメラ取得
				interpolationToCamera = a_camera;
			}
			else
			{
				// 補間モードをワールドカメラへの補間モードに変更
				m_demoCameraInterpolationMode = DemoCameraInterpolationMode.ToWorldCamera;

				// 切り替え元カメラを使用カメラに設定
				m_demoActiveCamera = interpolationFromCamera;

				// カメラをアクティベート
				m_demoActiveCamera.gameObject.SetActive(true);

				// カメラ取得
				interpolationToCamera = GetWorldCamera();
			}

			// 切り替え先設定

			// 位置
			m_demoCameraPositionTo = interpolationToCamera.transform.position;

			// 回転
			m_demoCameraRotationTo = interpolationToCamera.transform.rotation;

			// FOV
			m_demoCameraFovTo = interpolationToCamera.fieldOfView;

			// タイマー
			m_demoCameraInterpolationTimer = 0f;

			// タイマー速さ設定
			m_demoCameraInterpolationSpeed = 1f / a_interpolationTime;
		}
		// 補間しない場合は瞬間移動
		else
		{
			// 補間モードを無しに変更
			m_demoCameraInterpolationMode = DemoCameraInterpolationMode.None;

			// デモ用使用カメラがあれば
			if (m_demoActiveCamera != null)
			{
				// カメラをオフ
				m_demoActiveCamera.gameObject.SetActive(false);
				// The previous switched-in camera is hidden before the new one is shown. If none
				// was active, the regular cameras are disabled instead, and SetEnable(true) turns
				// them back on when the target is null.
				m_demoActiveCamera = null;
			}
			else
			{
				// ワールドカメラをオフ
				SetEnable(false);
			}

			// 使用カメラが有れば
			if (a_camera != null)
			{
				// 使用カメラを設定
				m_demoActiveCamera = a_camera;

				// カメラをアクティベート
				m_demoActiveCamera.gameObject.SetActive(true);
			}
			else
			{
				// ワールドカメラをオン
				SetEnable(true);
			}
		}
	}

	/// <summary>
	/// カメラ補間更新
	/// </summary>
	void _UpdateCameraInterpolation()
	{
		// 切り替え処理

		// 無効なら
		if (m_demoCameraInterpolationMode == DemoCameraInterpolationMode.None)
		{
			// 抜ける
			return;
		}

		// タイマー加算
		m_demoCameraInterpolationTimer += m_demoCameraInterpolationSpeed * BCR_TPS_Time.GetDeltaTime();

		// タイマーが超えないように補正
		m_demoCameraInterpolationTimer = Mathf.Min(m_demoCameraInterpolationTimer, 1f);

		// タイマーが1を超えたら
		if (m_demoCameraInterpolationTimer >= 1f)
		{
			// 補間モードがワールドカメラへの補間なら
			if (m_demoCameraInterpolationMode == DemoCameraInterpolationMode.ToWorldCamera)
			{
				// 補間モードを無効に変更
				m_demoCameraInterpolationMode = DemoCameraInterpolationMode.None;

				// 使用中のカメラオブジェクトを切る
				m_demoActiveCamera.gameObject.SetActive(false);
				// Ends a return to the world view by hiding the camera that was moved and
				// re-enabling the world, snipe, demo, screen and UI camera components in one call.
				m_demoActiveCamera = null;

				// ワールドカメラを有効に
				SetEnable(true);

				// 抜ける
				return;
			}
			// 補間モードが切り替え先カメラへの補間なら
			else
			{
				// 補間モードを無効に変更
				m_demoCameraInterpolationMode = DemoCameraInterpolationMode.None;
			}
		}

		// 位置を補間
		m_demoActiveCamera.transform.position = Vector3.Lerp(m_demoCameraPositionFrom, m_demoCameraPositionTo, m_demoCameraInterpolationTimer);

		// 回転を補間
		m_demoActiveCamera.transform.rotation = Quaternion.Slerp(m_demoCameraRotationFrom, m_demoCameraRotationTo, m_demoCameraInterpolationTimer);

		// FOVを補間
		m_demoActiveCamera.fieldOfView = Mathf.Lerp(m_demoCameraFovFrom, m_demoCameraFovTo, m_demoCameraInterpolationTimer);
	}
	#endregion
}
