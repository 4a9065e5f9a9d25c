/*
 * Moves and turns the attached transform toward targets over time, using separate move and turn
 * tracks. MoveToTime and TurnToTime record the start in the chosen space and call Begin, which
 * resets the track timer and sets its rate; TurnToSpeed first converts an angular speed into a
 * duration. Each Update takes one delta from the replaceable time function, advances each active
 * track, eases its timer with Interpolate and writes a Lerp or Slerp back. IsEnd is true once both
 * tracks finish.
 */
using UnityEngine;

/// <summary>
/// 移動と回転のトゥイーン.
/// 目標の位置・回転へ、時間指定または速度指定で補間しながら動かす.
/// </summary>
[AddComponentMenu("BCR/TPS/TPS_Tween")]
public class BCR_TPS_Tween : MonoBehaviour
{
	/// <summary>
	/// 補間の種類
	/// </summary>
	public enum Interpolation
	{
		Liner,			// 線形
		Step,			// 終了時に切り替え
		EaseIn2,		// 2次 加速
		EaseOut2,		// 2次 減速
		EaseInOut2,		// 2次 加速→減速
	}

	/// <summary>
	/// 経過時間を返す関数
	/// </summary>
	public delegate float DeltaTimeFunc();

	/// <summary>
	/// 1つのトゥイーン(移動か回転)
	/// </summary>
	private class Track
	{
		public bool				active;
		public float			timer;			// 0～1
		public float			speed;			// 1秒あたりのtimerの増分
		public Interpolation	interpolation;
		public Space			space;
	}

	private Track			m_move = new Track();
	private Vector3			m_moveFrom;
	private Vector3			m_moveTo;

	private Track			m_turn = new Track();
	private Quaternion		m_turnFrom;
	private Quaternion		m_turnTo;

	/// <summary>
	/// Defaults to the battle's scaled delta, Time.deltaTime, so tweens slow with the time scale
	/// and stop while it is 0.
	/// </summary>
	private DeltaTimeFunc	m_deltaTimeFunc = BCR_TPS_Time.GetDeltaTime;

	//--------------------------------------------------------------------------
	// 補間
	//--------------------------------------------------------------------------

	/// <summary>
	/// 補間率(0～1)を補間の種類に応じて変換する.
	/// </summary>
	private static float Interpolate( float a_rate, Interpolation a_interpolation )
	{
		float t = Mathf.Clamp01( a_rate );
		switch( a_interpolation )
		{
		case Interpolation.Step:		return t < 1.0f ? 0.0f : 1.0f;
		case Interpolation.EaseIn2:		return t * t;
		case Interpolation.EaseOut2:	return 1.0f - (1.0f - t) * (1.0f - t);
		// Two quadratics meet at 0.5: t = 0.25 gives 0.125 and t = 0.75 gives 0.875.
		case Interpolation.EaseInOut2:	return t < 0.5f ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t);
		default:						return t;
		}
	}

	/// <summary>
	/// a_fromからa_toへ補間する.
	/// </summary>
	public static float Interpolate( float a_from, float a_to, float a_rate, Interpolation a_interpolation )
	{
		// Example: from 10 to 20 at rate 0.5 with EaseIn2 gives 10 + 10 * 0.25 = 12.5.
		return a_from + (a_to - a_from) * Interpolate( a_rate, a_interpolation );
	}

	//--------------------------------------------------------------------------
	// 設定
	//--------------------------------------------------------------------------

	/// <summary>
	/// 経過時間の取得関数を差し替える(スロー中も実時間で動かす等).
	/// </summary>
	public void SetDeltaTimeFunc( DeltaTimeFunc a_func )
	{
		m_deltaTimeFunc = a_func ?? BCR_TPS_Time.GetDeltaTime;
	}

	/// <summary>
	/// 指定時間でa_toへ移動する.
	/// </summary>
	public void MoveToTime( Vector3 a_to, float a_time, Interpolation a_interpolation, Space a_space )
	{
		// The start is read at call time in the requested space, so calling during a move restarts
		// from the current position.
		m_moveFrom	= GetPosition( a_space );
		m_moveTo	= a_to;
		Begin( m_move, a_time, a_interpolation, a_space );
	}

	/// <summary>
	/// 指定時間でa_toへ回転する.
	/// </summary>
	public void TurnToTime( Quaternion a_to, float a_time, Interpolation a_interpolation, Space a_space )
	{
		m_turnFrom	= GetRotation( a_space );
		m_turnTo	= a_to;
		Begin( m_turn, a_time, a_interpolation, a_space );
	}

	/// <summary>
	/// 指定速度(1秒あたりの角度)でa_toへ回転する.
	/// </summary>
	public void TurnToSpeed( Quaternion a_to, float a_angleSpeed, Interpolation a_interpolation, Space a_space )
	{
		float angle = Angle( GetRotation( a_space ), a_to );
		// Example: a 90 degree gap at 45 degrees per second lasts 2 seconds; zero or negative
		// speed gives time 0, an instant turn.
		TurnToTime( a_to, a_angleSpeed > 0.0f ? angle / a_angleSpeed : 0.0f, a_interpolation, a_space );
	}

	/// <summary>
	/// 指定速度(1秒あたりの角度)でワールドの回転a_toへ回転する.
	/// </summary>
	public void TurnToSpeed( Quaternion a_to, float a_angleSpeed, Interpolation a_interpolation )
	{
		TurnToSpeed( a_to, a_angleSpeed, a_interpolation, Space.World );
	}

	/// <summary>
	/// 移動も回転も終わったか.
	/// </summary>
	public bool IsEnd()
	{
		return !m_move.active && !m_turn.active;
	}

	//--------------------------------------------------------------------------
	// 更新
	//--------------------------------------------------------------------------

	void Update()
	{
		float dt = m_deltaTimeFunc();

		if( m_move.active )
		{
			float rate = Advance( m_move, dt );
			// Advance may mark the track finished this frame, but the final pose at rate 1 is
			// still applied.
			SetPosition( m_move.space, Vector3.Lerp( m_moveFrom, m_moveTo, Interpolate( rate, m_move.interpolation ) ) );
		}
		if( m_turn.active )
		{
			float rate = Advance( m_turn, dt );
			SetRotation( m_turn.space, Quaternion.Slerp( m_turnFrom, m_turnTo, Interpolate( rate, m_turn.interpolation ) ) );
		}
	}

	//--------------------------------------------------------------------------

	private static void Begin( Track a_track, float a_time, Interpolation a_interpolation, Space a_space )
	{
		a_track.active			= true;
		a_track.timer			= 0.0f;
		// Zero or negative time makes the speed infinite, which Advance treats as done on the next
		// update.
		a_track.speed			= a_time > 0.0f ? 1.0f / a_time : float.PositiveInfinity;
		a_track.interpolation	= a_interpolation;
		a_track.space			= a_space;
	}

	private static float Advance( Track a_track, float a_dt )
	{
		// Example: a 2 second tween has speed 0.5, so dt 0.1 adds 0.05; Min stops the timer at 1.
		a_track.timer = float.IsPositiveInfinity( a_track.speed ) ? 1.0f : Mathf.Min( a_track.timer + a_track.speed * a_dt, 1.0f );
		if( a_track.timer >= 1.0f )
		{
			a_track.active = false;
		}
		return a_track.timer;
	}

	private static float Angle( Quaternion a_a, Quaternion a_b )
	{
		// q and -q are the same rotation, so the absolute dot gives the shorter arc; Min keeps
		// Acos from rounding past 1, and identical rotations give 0 degrees.
		float dot = Mathf.Min( Mathf.Abs( a_a.x * a_b.x + a_a.y * a_b.y + a_a.z * a_b.z + a_a.w * a_b.w ), 1.0f );
		return Mathf.Acos( dot ) * 2.0f * Mathf.Rad2Deg;
	}

	private Vector3 GetPosition( Space a_space )
	{
		return a_space == Space.World ? transform.position : transform.localPosition;
	}

	private void SetPosition( Space a_space, Vector3 a_position )
	{
		if( a_space == Space.World )	{ transform.position = a_position; }
		else							{ transform.localPosition = a_position; }
	}

	private Quaternion GetRotation( Space a_space )
	{
		return a_space == Space.World ? transform.rotation : transform.localRotation;
	}

	private void SetRotation( Space a_space, Quaternion a_rotation )
	{
		if( a_space == Space.World )	{ transform.rotation = a_rotation; }
		else							{ transform.localRotation = a_rotation; }
	}
}
