/*
 * Health bar with a lagging damage bar. SetMaxLife and SetLife set both bars at once. UpdateLife
 * on a drop sets the life bar at once, and LateUpdate eases the damage bar from its old value down
 * to the new life over m_gaugeSyncTime of real time. A rise sets both bars at once. Each bar is an
 * OBMEREX_MeshModifier scaled on x by value over maximum. LateUpdate also follows an optional
 * locator through a caller-supplied projection and hides m_gaugeRoot while the projected z is
 * negative.
 */
using UnityEngine;

//体力ゲージ
public class BCR_TPS_UILife : MonoBehaviour
{
	/// <summary>
	/// Maps a world position to this bar's local position; a negative z in the result means the bar
	/// is not visible.
	/// </summary>
	public delegate Vector3 PositionTransformFunc( Vector3 a_position );

	// 本体のルートオブジェクト( 位置制御には用いず、テストなどに使う )
	public GameObject m_gaugeRoot;

	// 体力ゲージ
	public OBMEREX_MeshModifier m_lifeGauge;

	// ダメージゲージ
	public OBMEREX_MeshModifier m_damageGauge;

	// ゲージ追従時間
	public float m_gaugeSyncTime = 0.5f;

	// 体力がなくなってダメージゲージが余りなくなったら隠すか
	public bool m_autoHide = false;

	// 深さ
	public float m_depth = 0;

	// 最大HP
	private float m_maxLife = 1.0f;

	// 体力
	private float m_life = 0;

	// ダメージ量
	private float m_damage = 0;

	// ゲージ追従開始値
	private float m_syncStartGauge;

	// ゲージ追従中のタイマー
	private float m_gaugeSyncTimer = 0;

	// ゲージ追従速度
	private float m_gaugeSyncSpeed = 60.0f;

	// 追従対象の位置
	private Transform m_locator;

	// 対象位置へのオフセット
	private Vector3 m_locatorOffset;

	// トランスフォーム
	private Transform m_transform;

	// 位置算出関数
	BCR_TPS_UILife.PositionTransformFunc m_positionTransformFunc;

	void Awake()
	{
		m_transform = transform;

		// ゲージ追従時間からゲージ追従速度を算出
		if( m_gaugeSyncTime > 0f )
		{
			// Speed is timer units per second: a time of 0.5 s gives 2, so the timer goes from 0
			// to 1 in half a second. A time of 0 or less keeps the default of 60.
			m_gaugeSyncSpeed = 1f / m_gaugeSyncTime;
		}
	}
	
	void Start()
	{
	}

	void LateUpdate()
	{
		// ダメージゲージの更新
		if( m_gaugeSyncTimer < 1.0f )
		{
			// なめらかにアニメーション
			m_gaugeSyncTimer = Mathf.Clamp01( m_gaugeSyncTimer + m_gaugeSyncSpeed * BCR_TPS_Time.GetRealDeltaTime() );
			// Eases from m_syncStartGauge to m_life along BCR_TPS_Tween's EaseIn2 curve as the
			// timer goes from 0 to 1.
			m_damage = BCR_TPS_Tween.Interpolate( m_syncStartGauge, m_life, m_gaugeSyncTimer, BCR_TPS_Tween.Interpolation.EaseIn2 );
			
			// ダメージ量を調整
			SetGauge( m_damageGauge, m_damage, m_maxLife );

			// ゲージが最後になったら消す
			if( m_damage <= 0.0f && m_autoHide )
			{
				// With m_autoHide, the whole object hides once the damage bar reaches 0, which
				// needs life at 0 or below.
				this.gameObject.SetActive( false );
				return;
			}
		}

		// 座標が有効ならば
		if( m_locator != null && m_positionTransformFunc != null )
		{
			// ロケーターの座標にオフセットを足す
			Vector3 v = m_locator.position + m_locatorOffset;

			// 座標を変換
			v = m_positionTransformFunc(v);

			// 視界内
			if( v.z >= 0f )
			{
				// 見えないなら見えるように
				if( !m_gaugeRoot.activeSelf )
				{
					m_gaugeRoot.SetActive( true );
				}
				// 奥行きを固定
				v.z = m_depth;
				
				// ゲージを調整
				m_transform.localPosition = v;
			}
			else if( m_gaugeRoot.activeSelf )
			{
				// 見えなくする
				m_gaugeRoot.SetActive( false );
			}
		}
	}

	public void SetActive( bool a_isActive )
	{
		// ダメージが０鳴らば表示しない
		if( a_isActive && m_autoHide && m_damage <= 0.0f )
		{
			// With m_autoHide, showing is refused while the damage bar is empty, so a dead bar
			// stays hidden.
			return;
		}

		this.gameObject.SetActive( a_isActive );
	}

	// ロケーター指定
	public void SetLocator( Transform a_locator, Vector3 a_offset, BCR_TPS_UILife.PositionTransformFunc a_func )
	{
		m_locator = a_locator;
		m_locatorOffset = a_offset;
		m_positionTransformFunc = a_func;
	}

	// 体力を取得
	public int GetLife()
	{
		// Truncates toward zero, but life only ever comes from ints, so nothing is lost.
		return (int)m_life;
	}

	// 最大体力を指定
	public void SetMaxLife( int a_maxLife )
	{
		m_maxLife = a_maxLife;
		
		// 体力量を最大に戻しておく
		SetLife(a_maxLife);
	}
	
	// 体力を直接指定する
	public void SetLife( int a_life )
	{
		// 体力調整
		m_life = a_life;
		SetGauge( m_lifeGauge, m_life, m_maxLife );
		
		// ゲージを同期させておく
		SyncGauge();
	}
	
	// 体力更新
	public void UpdateLife( int a_life )
	{
		// 変化がない場合は何もしない
		if( m_life == a_life )
		{
			return;
		}

		// 体力調整
		m_life = a_life;
		SetGauge( m_lifeGauge, m_life, m_maxLife );
		
		// ゲージ調整
		// ダメージの場合はダメージゲージを追従させる
		if( m_life < m_damage )
		{
			// A hit during an ongoing ease restarts from the current damage value, so the bar
			// never jumps back up.
			m_syncStartGauge = m_damage;
			m_gaugeSyncTimer = 0;
		}
		// 回復の場合はゲージをそのまま合わせる
		else
		{
			m_gaugeSyncTimer = 1; // ゲージの同期無効
			SyncGauge();
		}
	}
	
	// ゲージの同期
	private void SyncGauge()
	{
		// ダメージゲージを固定する
		m_damage = m_life;
		// Matches the damage bar to the life bar by copying the life bar's m_scale.
		m_damageGauge.m_scale = m_lifeGauge.m_scale;
		
		// 計算が発動しないようにタイマーを１にしておく
		m_gaugeSyncTimer = 1;
	}
	
	// ゲージの設定
	// ゲージ値と最大値からゲージを算出する
	private void SetGauge( OBMEREX_MeshModifier a_gauge, float a_value, float a_max )
	{
		float l_ratio = 0;
		// A maximum of 0 or less draws an empty bar. Otherwise the ratio clamps to 0..1: 30 of 120
		// gives x scale 0.25, and 150 of 120 gives 1.
		if( a_max > 0 )
		{
			l_ratio = Mathf.Clamp01( a_value / a_max );
		}
		a_gauge.SetScale( new Vector3( l_ratio, 1, 1 ) );
	}
}
