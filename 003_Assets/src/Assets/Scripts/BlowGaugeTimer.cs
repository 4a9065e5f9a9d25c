/*
 * Runs the blue countdown ring and its rotating marker that show how long a blow can land. The
 * constructor binds a CircleGaugeData spanning 60 to 360 degrees to the blue sprite and starts it
 * empty and inverted. Each UpdateGauge call drains m_RestTime by frame time unless the timer is
 * stopped or ended, turns the remaining share into a fill and an angle, and rotates the marker to
 * that angle. Reaching zero sets IsEnd, and IsEndTrigger stays true for that one update only,
 * because the next call clears it.
 */
using UnityEngine;

//!
//! 衝撃力を与えられる時間を表示するためのクラス
//!
public class BlowGaugeTimer
{
	//=====================================

	//!< インスタンス
	private GameObject				m_RestTimeMark;			//!< オブジェクト参照
	
	//! ゲージと判定する始点終点
	private CircleGaugeData			m_GaugeData;
	
	private UISprite				m_SpriteGaugeFront;
	
	private float					m_RestTime;
	private float					m_EndTime;
	private bool					m_IsEnd;
	private bool					m_IsStop;				//!< タイマーを止めるためのトリガー
	private bool					m_IsEndTrigger;			//!< BossEnemyから終了を監視される
	
	//=====================================

	private static readonly string REST_TIME_PATH = "UIRoot/UiBattle_Fighting/BlowButton/HitTimerRing/HitTimming_RotateCenter";
	private static readonly string GAUGE_BLUE_PATH = "UIRoot/UiBattle_Fighting/BlowButton/HitTimerRing/BlowRingBlue";
	/// <summary>
	/// The 300 degree span gives maxFillRate 300/360, about 0.83.
	/// </summary>
	private static readonly float ANGLE_START = 60.0f;
	private static readonly float ANGLE_END = 360.0f;
	
	//=====================================

	public CircleGaugeData GaugeData	{ get{ return m_GaugeData; } }
	public float RestTime				{ get{ return m_RestTime; } }
	public float EndTime				{ get{ return m_EndTime; } }
	public bool IsEnd					{ get{ return m_IsEnd; } }
	
	//! タイマーを止めているか
	public bool IsStopTimer				{ get{ return m_IsStop; } }
	//! タイマーが終了したらtrue タイマーを実行しなおしたらfalse
	public bool IsEndTrigger			{ get{ return m_IsEndTrigger; } }
	
	//! 判定の長さ（引数省略用）
	//! ゲージターゲットのBossに参照で持たせる
	public float BlowTiming
	{
		get{ return m_EndTime; }
		// Setting this restarts the countdown at full but leaves IsEnd unchanged, so an ended
		// timer stays ended until Reset.
		set
		{
			m_RestTime = value;
			m_EndTime = value;
		}
	}
	
	//=====================================

	public BlowGaugeTimer( float i_RestTime )
	{
		//	オブジェクト取得
		m_RestTimeMark = GameObject.Find( REST_TIME_PATH );
		m_RestTimeMark.transform.localEulerAngles = new Vector3(0, 0, -(ANGLE_START % 360));
		
		m_GaugeData = new CircleGaugeData( ANGLE_START, ANGLE_END );
		m_GaugeData.SetSpriteGaugeData( GameObject.Find( GAUGE_BLUE_PATH ), ref m_SpriteGaugeFront );
		m_SpriteGaugeFront.invert = true;
		m_SpriteGaugeFront.fillAmount = 0.0f;
		m_SpriteGaugeFront.Update();
		
		//	タイマの設定
		m_RestTime = i_RestTime;
		m_EndTime = i_RestTime;
	}
	
	//=====================================
	//
	//	--> Update
	//
	//=====================================
	public void UpdateGauge()
	{
		//	終了していれば処理終わり（リセットするまで終わらない）
		if( IsEnd == true ) { m_IsEndTrigger = false; return; }
		
		//	ストップしていればなにもしない
		if( IsStopTimer == true ) return;
		
		//===================================
		
		//	レストタイム計算
		m_RestTime = Mathf.Max(0.0f, m_RestTime - Time.deltaTime );
		
		//	レストタイムの割合を元にゲージの値計算
		float rate = Mathf.Clamp01( m_RestTime / m_EndTime );		//!< Clamp01で0~1の範囲に納める
		// Example: m_EndTime 3 s and m_RestTime 1.5 s give rate 0.5, a data fill of about 0.417,
		// currAngle 210 and a front fill of about 0.583.
		if ( rate < m_GaugeData.maxFillRate || rate < 1.0f )
		{
			m_GaugeData.UpdateOfCalc( rate );
			
			//	Spriteのfilledで経過した時間ゲージを見る場合
			m_SpriteGaugeFront.fillAmount = 1.0f - m_GaugeData.fillAmount;
			m_SpriteGaugeFront.Update();
		}
		
		m_RestTimeMark.transform.localEulerAngles = new Vector3( 0, 0, -( m_GaugeData.currAngle % 360 ) );
		// The exact comparison works because the Mathf.Max above pins the rest time at 0.
		m_IsEnd = ( m_RestTime == 0.0f ) ? true : false;
		m_IsEndTrigger = m_IsEnd;
	}
	
	//===================================
	//
	//	タイマーコントロール用関数
	//
	//===================================
	public void StartTimer( bool bReset )
	{
		// Passing false only unpauses; once the timer has ended it must be true, because otherwise
		// IsEnd keeps UpdateGauge returning early.
		if( bReset == true ) Reset();
		m_IsStop = false;
	}
	
	public void StopTimer()
	{
		m_IsStop = true;
	}
	
	public void Reset()
	{
		m_IsEnd = false;
		m_IsEndTrigger = false;
		m_SpriteGaugeFront.invert = true;
		m_SpriteGaugeFront.fillAmount = 0.0f;
		m_SpriteGaugeFront.Update();
		m_RestTime = m_EndTime;
		m_RestTimeMark.transform.localEulerAngles = new Vector3(0, 0, -(ANGLE_START % 360));
	}
}
