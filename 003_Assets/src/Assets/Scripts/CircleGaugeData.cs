/*
 * Models one clockwise arc of a full ring and maps a remaining-time fraction onto it. maxFillRate
 * is the arc's share of a full turn. UpdateOfCalc scales that share by the fraction and derives
 * currAngle, which moves from 360 minus the arc length at full to 360 at empty; this matches
 * startAngle to endAngle when endAngle is 360.
 */
using UnityEngine;

//!
//! 円形ゲージの情報クラス
//!
public class CircleGaugeData
{
	//!
	//! いまのところ時計回りの高さ1、幅が大きいゲージ
	//! スタートからエンド（高さがない場所）がゲージを持たさられる始まりと終わり
	//! 
	//!	例）
	//!　 　i_StartGaugeAngle < i_EndGaugeAngle
	//!		U~~R
	//!		+~~|
	//!		D__+
	//!
	//!　	ゲージ開始地点： i_StartGaugeAngle = 180.0f
	//! 	ゲージ終了地点：	i_EndGaugeAngle = 360.0f
	//! 
	
	public float startAngle;			//!< 開始角度
	public float currAngle;				//!< 現在角度
	public float endAngle;				//!< 終了角度
	public float lengthAngle;			//!< ゲージ範囲角度
	public float fillAmount;			//!< Sprite（UISprite）のfilledで使う判定の開始位置情報
	public float maxFillRate;			//!< ゲージの最大割合（レストタイム割り当て用）

	public CircleGaugeData( float i_StartGaugeAngle, float i_EndGaugeAngle )
	{
		startAngle	= i_StartGaugeAngle;
		currAngle	= i_StartGaugeAngle;
		endAngle	= i_EndGaugeAngle;

		lengthAngle = i_EndGaugeAngle - i_StartGaugeAngle;
		// Example: an arc from 180 to 360 gives lengthAngle 180 and maxFillRate 0.5.
		maxFillRate = lengthAngle / 360.0f;
	}
	
	//=====================================
	//
	//	設定
	//
	//=====================================
	public void SetSpriteGaugeData( GameObject i_GaugeObject, ref UISprite i_SpriteGauge )
	{
		// A null object leaves the passed sprite reference unchanged.
		if ( i_GaugeObject == null ) return;
		
		i_SpriteGauge = i_GaugeObject.GetComponent<UISprite>();

		//	判定の始点をゲージのすべての値に設定
		i_SpriteGauge.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, -endAngle );

		//	UISprite.filledで流量として指定する変数をゲージの最大割合で設定
		if ( i_SpriteGauge.type == UIBasicSprite.Type.Filled ) i_SpriteGauge.fillAmount = maxFillRate;
	}
	

	//=====================================
	//
	//	判定
	//
	//=====================================
	public bool IsInGaugeAngle( float i_CurrAngle )
	{
		//	ゲージ始点より下
		if ( i_CurrAngle < startAngle )		return false;
		
		//	ゲージ終了地点以上
		if ( i_CurrAngle >= endAngle ) 		return false;

		//	終了条件
		return true;
	}
	
	/// <summary>
	/// There is no wrap-around: any angle at or beyond endAngle counts as ended.
	/// </summary>
	public bool IsEnd( float i_CurrAngle )
	{
		return i_CurrAngle >= endAngle ? true : false;
	}
	
	//=====================================
	//
	//	計算
	//
	//=====================================
	public void UpdateOfCalc( float i_FillRate )
	{
		// Example: maxFillRate 0.5 and a rate of 0.4 give fillAmount 0.2 and currAngle 288.
		fillAmount = maxFillRate * i_FillRate;
		
		//	360のゲージの現在角度を求める
		currAngle = 360.0f - ( 360.0f * fillAmount );
	}
}
