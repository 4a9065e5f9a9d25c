/*
 * Drives one red or yellow segment of the blow timing ring. Setup binds a CircleGaugeData arc to a
 * scene sprite, using the scene object itself for index 0 and a clone of it otherwise, and gives
 * the segment a time budget proportional to the arc's share of the timer sweep. UpdateGauge drains
 * that budget only while the timer angle it is given lies inside the arc, and sets IsEnd once the
 * angle reaches the arc's end, so Setup must run before it.
 */
using UnityEngine;

public class BlowGaugeOther
{
	//=====================================
	//! 列挙型

	//! ゲージの種類
	public enum eGaugeType
	{
		YELLOW,
		RED,
		NON,
	}
	
	
	//=====================================

	//! ゲージと判定する始点終点
	private CircleGaugeData		m_GaugeData;
	private eGaugeType			m_GaugeType;
	private float				m_RestTime;
	private float				m_EndTime;
	private GameObject			m_MyObject;					//!< 算出時に使用するクローン
	
	//! コピー元のオブジェクトをそのまま使用している
	private bool				m_IsObjPrefab;
	private bool				m_IsEnd;
	private static readonly int FIRST_INDEX = 0;
	
	private UISprite m_SpriteGauge;
	
	//=====================================

	public BlowGaugeOther( eGaugeType i_Type, float i_StartGaugeAngle, float i_EndGaugeAngle )
	{
		m_GaugeType = i_Type;
		m_GaugeData = new CircleGaugeData( i_StartGaugeAngle, i_EndGaugeAngle );
	}

	//=====================================
	
	private static readonly string GAUGE_RED_PATH = "UIRoot/UiBattle_Fighting/BlowButton/HitTimerRing/BlowRingRed";
	private static readonly string GAUGE_YEL_PATH = "UIRoot/UiBattle_Fighting/BlowButton/HitTimerRing/BlowRingYellow";

	//=====================================
	
	public eGaugeType GaugeType
	{
		get{ return m_GaugeType; }
	}

	public bool IsEnd
	{
		get{ return m_IsEnd; }
	}

	//=====================================

	public void Setup( int i_Index, float i_TimerLengthAngle, float i_TimerEndTime )
	{
		GameObject gaugeObject = GameObject.Find( GetGaugeObjectPath(m_GaugeType) );

		//	コピー
		if ( i_Index == FIRST_INDEX )
		{
			//	コピー元のオブジェクト
			m_MyObject = gaugeObject;
			m_IsObjPrefab = true;
		}
		else
		{
			m_MyObject = GameObject.Instantiate( gaugeObject ) as GameObject;
			m_MyObject.name = gaugeObject.name + "_" + i_Index;
		
			// The clone is parented first and its local position, rotation and scale are copied
			// afterwards, so it lands exactly on top of the original under the same parent.
			m_MyObject.transform.parent = gaugeObject.transform.parent;
			
			m_MyObject.transform.localPosition = gaugeObject.transform.localPosition;
			m_MyObject.transform.localRotation = gaugeObject.transform.localRotation;
			m_MyObject.transform.localScale = gaugeObject.transform.localScale;
		}
		
		//	ゲージデータの設定
		m_GaugeData.SetSpriteGaugeData( m_MyObject, ref m_SpriteGauge );

		//	タイマー設定
		SetRestAndEndTime( i_TimerLengthAngle, i_TimerEndTime );
	}
	
	public void UpdateGauge( float i_CurrTimerAngle )
	{
		if( IsEnd == true ) return;
		
		//===================================

		//	ゲージの範囲内（でのみ進むゲージ）
		//	短いゲージは画面上で左半分（※始点〜UP中）に配置されているので、
		//	回転角度１周で終了を迎えることがないので、ループ判定が必要。
		if ( IsInGaugeAngle(i_CurrTimerAngle) ) {

			//	レストタイム計算
			m_RestTime = Mathf.Max(0.0f, m_RestTime - Time.deltaTime );
		}
		
		//	レストタイムの割合を元にゲージの値計算
		float rate = Mathf.Clamp01( m_RestTime / m_EndTime );		//!< Clamp01で0~1の範囲に納める
		// rate is the unspent share of the budget: with m_EndTime 0.5 and m_RestTime 0.3 it is
		// 0.6, and UpdateOfCalc sets the arc's fill to maxFillRate times 0.6. Any rate below 1
		// passes, so when maxFillRate is at most 1 the call is skipped only while the budget is
		// full.
		if ( rate < m_GaugeData.maxFillRate || rate < 1.0f )
		{
			m_GaugeData.UpdateOfCalc( rate );
		}
		
		//===================================
		
		//	ゲージの角度終了判定
		//	長いゲージに関してはすべての回転角度を使用しているので、総計から回る周数が決められるため、
		//	ループで回ってもゲージゼロは来ないので終了判定が可能。
		m_IsEnd = m_GaugeData.IsEnd( i_CurrTimerAngle );
		
		//===================================
	}
	
	//===================================
	//	ゲージ終了判定のための範囲判定
	//===================================
	public bool IsInGaugeAngle( float i_CurrTimerAngle )
	{
		return m_GaugeData.IsInGaugeAngle( i_CurrTimerAngle ) ? true : false;
	}
	
	public void Reset()
	{
		m_IsEnd = false;
		m_RestTime = m_EndTime;
	}
	
	/// <summary>
	/// The budget is scaled by arc length: an arc from 180 to 360 (180 degrees), a timer length of
	/// 300 degrees and a timer end of 2.0 seconds give rate 0.6 and a budget of 1.2 seconds.
	/// </summary>
	void SetRestAndEndTime( float i_TimerLengthAngle, float i_TimerEndTime )
	{
		//	割合はデータを使わずもとまるのでこれでいける
		float rate = m_GaugeData.lengthAngle / i_TimerLengthAngle;
		m_EndTime = i_TimerEndTime * rate;

		m_RestTime = m_EndTime;

	}
	
	//=====================================
	
	private string GetGaugeObjectPath( eGaugeType i_Type )
	{
		string path = string.Empty;

		switch ( i_Type )
		{
		case eGaugeType.YELLOW: path = GAUGE_YEL_PATH; break;
		case eGaugeType.RED: path = GAUGE_RED_PATH; break;
		}
		
		return path;
	}
	
	//!
	//! 処理終了後にゲームオブジェクトを破棄する
	//!
	public void DestoryObjects()
	{
		// Clones are destroyed, but the index 0 object belongs to the scene, so it only has its
		// fill set to zero and can be reused by a later Setup.
		if ( !m_IsObjPrefab )
		{
			if ( m_MyObject != null ) GameObject.Destroy( m_MyObject.gameObject );
		}
		else
		{
			m_SpriteGauge.fillAmount = 0;
		}
	}
}
