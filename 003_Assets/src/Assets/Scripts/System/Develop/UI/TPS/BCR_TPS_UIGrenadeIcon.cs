/*
 * Warning icon for a live grenade near the player. Bind sets the target and shows the root with
 * the main icon hidden. Update hides the root once the target is gone or inactive, and flashes
 * both icons red whenever the blink countdown runs out. The main icon appears only once the fuse
 * is within BlinkPeriod and the player is within VisibleRange. The icon then sits at the grenade's
 * UI position clamped to fixed bounds, with the arrow turned toward the unclamped position.
 * SetPlayer must be called before the main icon can appear.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIGrenadeIcon")]
public class BCR_TPS_UIGrenadeIcon : MonoBehaviour
{
	private const float BlinkIntervalMax = 0.2f;
	private const float BlinkIntervalMin = 0.03f;
	private const float BlinkPeriod = 2.0f;
	private const float VisibleRange = 5.0f;

	public OBMEREX_MeshModifier m_mainModifier;
	public OBMEREX_MeshModifier m_arrowModifier;

	// 追跡する手榴弾
	private BCR_TPS_Grenade m_target;

	// 前回点滅時刻
	private float m_lastIgnitionTime;

	// 次の点滅までの時間
	private float m_blinkIntervalTime;

	// プレイヤーのトランスフォーム
	private Transform m_playerTrans;

	void Start()
	{
		// カメラが無いなら
		if( null == BCR_TPS_Camera.GetInstance() )
		{
			enabled = false;
		}
	}
	
	void Update()
	{
		// 対象が存在しなくなったら
		if( m_target == null || !m_target.gameObject.activeInHierarchy )
		{
			// オブジェクトを無効化する
			this.gameObject.SetActive( false );
			return;
		}

		// 爆発までの残り時間を取得
		float ignitionTime = m_target.GetIgnitionRemainTime();

		// 前回点滅点から次の点滅までの時間を経過させる
		m_blinkIntervalTime -= m_lastIgnitionTime - ignitionTime;

		// 点滅する場合
		if( m_blinkIntervalTime <= 0.0f )
		{
			m_mainModifier.SetColor( Color.red );
			m_arrowModifier.SetColor( Color.red );		

			// 次の点滅までの時間を計算する
			m_blinkIntervalTime = CalcBlinkIntervalTime( ignitionTime );
		}
		// 点滅しない場合
		else
		{
			m_mainModifier.SetColor( Color.white );
			m_arrowModifier.SetColor( Color.white );		
		}

		// 前回の点滅時刻を記録しておく
		m_lastIgnitionTime = ignitionTime;

		// 表示していなかったら
		if( !m_mainModifier.gameObject.activeInHierarchy )
		{
			// 爆発時刻まで猶予があったら表示しない
			if( ignitionTime > BlinkPeriod )
			{
				// These fuse and distance checks gate only the main icon's first appearance after
				// Bind; nothing here hides it again.
				return;
			}

			// 一定以上離れていたら表示しない
			if( (m_playerTrans.position - m_target.transform.position).magnitude > VisibleRange )
			{
				return;
			}
		
			m_mainModifier.gameObject.SetActive( true );
		}

		// 対象オブジェクトへのベクトルを求める
		Vector3 targetUIPos = BCR_TPS_Camera.WorldToUIPoint( m_target.transform.position );
		targetUIPos.z = 0.0f;

		// UI座標位置を補正
		Vector3 pos = targetUIPos;
		pos.x = Mathf.Clamp( targetUIPos.x, -260.0f, 260.0f );
		pos.y = Mathf.Clamp( targetUIPos.y, -330.0f, 380.0f );
		
		// アイコンテクスチャを考慮し、少し中心点に近づける
		// アイコンのサイズに依存した値なので、調整するならPGU_MeshModifierを編集してください
		pos.y += ( pos.y <= 0.0f ) ? 64.0f : -64.0f;

		// 表示位置をもちい
		pos.z = 80.0f;
		transform.localPosition = pos;

		// 対象の座標へ向ける
		Vector3 iconVec = Vector3.down;
		
		// 対象へのベクトル
		Vector3 targetVec = (targetUIPos - pos).normalized;
		
		// 矢印回転
		m_arrowModifier.transform.localRotation = Quaternion.FromToRotation( iconVec, targetVec );
	}

	public void SetPlayer( Transform a_trans )
	{
		m_playerTrans = a_trans;
	}

	// 対象を指定する
	public void Bind( BCR_TPS_Grenade a_target )
	{
		// 対象を覚えておく
		m_target = a_target;

		// オブジェクトを無効化する
		m_mainModifier.gameObject.SetActive( false );

		// オブジェクトを有効化する
		gameObject.SetActive( true );

		// 爆発時刻を記録し
		// 点滅間隔時間を算出しておく
		m_lastIgnitionTime = m_target.GetIgnitionRemainTime();
		m_blinkIntervalTime = CalcBlinkIntervalTime( m_lastIgnitionTime );
	}

	// 爆発時刻から次のライトの点滅までの時間を算出する
	private float CalcBlinkIntervalTime( float a_ignitionTime )
	{
		// blinkPeriod 前から a_ignatiomTime が経過してい時から、
		// 0.0 〜 1.0 の値に変換する
		float rate = Mathf.Clamp01( a_ignitionTime / BlinkPeriod );

		// 遅い最大間隔時間から早い最小間隔時間へ線形補間する
		return ( BlinkIntervalMin * (1.0f - rate) + BlinkIntervalMax * rate );
	}
}
