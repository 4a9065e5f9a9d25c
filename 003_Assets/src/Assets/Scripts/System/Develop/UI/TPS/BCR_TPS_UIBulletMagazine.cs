/*
 * Row of bullet icons that shows the magazine count. Awake instantiates m_displayNum icons under
 * this object and adds an OBMEREX_MeshModifier to each. SetBulletNum applies a count at once.
 * UpdateBulletNum does the same, or, with slide animation on, stores a target count that Update
 * reaches one bullet at a time. Each step runs a timer from 1 down to 0 while the row slides left
 * by one stride, then lowers the shown count. Increases jump straight to the new count, and
 * OnEnable reapplies the stored count.
 */
using UnityEngine;

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIBulletMagazine")]
public class BCR_TPS_UIBulletMagazine : MonoBehaviour
{
	// 定数
	private const float BulletSlideSpeed = 15.0f;
	
	// エディタ側で設定できます。

	// 弾アイコン
	public GameObject m_iconAsset;
	// アイコン表示数
	public int m_displayNum;
	// アイコン配置間隔
	public float m_arrangeStride;
	// スライドアニメーション有効化
	public bool m_isSlideAnimationEnable = true;
	// UVの移動距離
	public float m_uvStride;
	#region
	// UVフレームを設定する
	public void SetUVFrame(int a_uvFrameIdx)
	{
		// Shifts each icon's UV offset horizontally by m_uvStride per frame index with unit scale;
		// index 2 with stride 0.25 gives offset 0.5.
		foreach (OBMEREX_MeshModifier icon in m_iconArray) {
			icon.SetUVOffsetScale(new Vector2(m_uvStride * a_uvFrameIdx, 0.0f), Vector2.one);
		}
	}
	#endregion
	// メンバ

	// 弾アイコンを配列で保持する
	private OBMEREX_MeshModifier[] m_iconArray;
	// ユーザが認識する弾数
	private int m_bulletNum;
	// 装着する弾数
	private int m_bulletDisplayNum;
	// スライドアニメーションのタイマー
	// アニメーション終了時、装着する弾数を減少させる。
	private float m_bulletSlideTimer;

	// 関数

	// アウェイク
	void Awake()
	{
		// アイコン配列の生成
		m_iconArray = new OBMEREX_MeshModifier[m_displayNum];

		for( int l_i=0; l_i<m_displayNum; l_i++ )
		{
			// 弾アイコンを生成
			GameObject l_iconObject = Instantiate( m_iconAsset ) as GameObject;
			l_iconObject.transform.parent = transform;
			l_iconObject.transform.localPosition = Vector3.zero;
			l_iconObject.gameObject.layer = gameObject.layer;

			// メッシュコンポーネント取得し配列に保存しておく
			m_iconArray[l_i] = l_iconObject.AddComponent<OBMEREX_MeshModifier>();
		}
	}
	
	// アップデイト
	void Update()
	{
		// スライド減少アニメーション中の場合は、アニメーションが終了したら
		// 表示する弾数を減少させる。
		if( m_bulletSlideTimer > 0 )
		{
			// スライドタイマーを進める
			m_bulletSlideTimer -=BulletSlideSpeed * BCR_TPS_Time.GetDeltaTime();

			// アニメーションを終了していたら表示する弾数を減少する。
			if( m_bulletSlideTimer <= 0 )
			{
				m_bulletDisplayNum --;
				m_bulletSlideTimer = 0;
			}

			// 装弾アイコンの配置
			ArrangeBulletIcon( m_bulletDisplayNum, m_bulletSlideTimer, m_iconArray );
		}
		else if( m_bulletNum < m_bulletDisplayNum )
		{
			// スライド減少アニメーションを開始する。
			m_bulletSlideTimer = 1.0f;
		}
		else if( m_bulletNum > m_bulletDisplayNum )
		{
			// 装弾アイコンを配置する
			SetBulletNum( m_bulletNum );
		}
	}

	// ゲームオブジェクトが表示化された時の関数
	void OnEnable()
	{
		// 現在のステータスで弾数調整
		SetBulletNum( m_bulletNum );
	}
		
	// 弾数設定
	public void SetBulletNum( int a_bulletNum )
	{
		// 弾数を保持する
		m_bulletNum = a_bulletNum;
		m_bulletDisplayNum = a_bulletNum;
		m_bulletSlideTimer = 0;

		// 装弾アイコンを配置する
		ArrangeBulletIcon( m_bulletDisplayNum, 0, m_iconArray );
	}
	
	// 弾数更新
	public void UpdateBulletNum( int a_bulletNum )
	{
		if( m_isSlideAnimationEnable )
		{
			// 弾数をメンバーに保持しておき、更新関数で弾数を調整する。
			m_bulletNum = a_bulletNum;
		}
		else 
		{
			// スライドアニメーションが無効な場合は、弾数表示を調整する。
			SetBulletNum( a_bulletNum );
		}
	}

	// 装弾アイコンの配置
	private void ArrangeBulletIcon( int a_bulletNum, float a_slideTimer, OBMEREX_MeshModifier[] a_iconArray )
	{
		// アイコンスライド量
		float l_slideRate = 0;
		if( a_slideTimer > 0 )
		{
			// Eases the slide with rate = 1 - timer squared, so timer 0.5 gives 0.75 of a stride.
			l_slideRate = 1.0f - Mathf.Pow( m_bulletSlideTimer, 2.0f );
		}

		// アイコンの配置
		float l_iconSlide = -m_arrangeStride * l_slideRate;
		for( int l_i=0; l_i<a_iconArray.Length; l_i++ )
		{
			OBMEREX_MeshModifier l_icon = a_iconArray[l_i];

			// アイコンスライドとアイコン配置間隔から位置決め
			l_icon.transform.localPosition = new Vector3( l_iconSlide + m_arrangeStride * l_i, 0, 0 );

			// ゲームオブジェクトの表示を調整
			bool l_isActive = ( l_i < a_bulletNum );
			l_icon.gameObject.SetActive( l_isActive );
		}
	}
}
