using UnityEngine;

/// <summary>
/// TPSバトルの時間管理.
/// スロー演出(タイムスケール)とポーズをまとめて扱い、実時間も取得できる.
/// </summary>
public static class BCR_TPS_Time
{
	private static float	s_timeScale	= 1.0f;		// 設定されたタイムスケール
	private static bool		s_isPause	= false;	// ポーズ中か

	/// <summary>
	/// 初期化(等倍・ポーズ解除).
	/// </summary>
	public static void Initialize()
	{
		s_timeScale	= 1.0f;
		s_isPause	= false;
		Apply();
	}

	/// <summary>
	/// タイムスケールを設定する(ポーズ中は解除後に反映).
	/// </summary>
	public static void SetTimeScale( float a_timeScale )
	{
		s_timeScale = a_timeScale;
		Apply();
	}

	/// <summary>
	/// 現在のタイムスケール(ポーズ中は0).
	/// </summary>
	public static float GetTimeScale()
	{
		return s_isPause ? 0.0f : s_timeScale;
	}

	/// <summary>
	/// ポーズする/解除する.
	/// </summary>
	public static void Pose( bool a_isPause )
	{
		s_isPause = a_isPause;
		Apply();
	}

	/// <summary>
	/// タイムスケールのかかった経過時間(秒).
	/// </summary>
	public static float GetDeltaTime()
	{
		return Time.deltaTime;
	}

	/// <summary>
	/// タイムスケールのかからない経過時間(秒).
	/// </summary>
	public static float GetRealDeltaTime()
	{
		return Time.unscaledDeltaTime;
	}

	/// <summary>
	/// タイムスケールのかかったゲーム時間(秒).
	/// </summary>
	public static float GetTime()
	{
		return Time.time;
	}

	/// <summary>
	/// 実時間(秒).
	/// </summary>
	public static float GetRealTime()
	{
		return Time.realtimeSinceStartup;
	}

	private static void Apply()
	{
		Time.timeScale = GetTimeScale();
	}
}
