/*
 * Hit marker that follows a target on screen while its Animation plays. Play stores the target,
 * starts the animation and shows the object. Update hides the object once the animation has
 * stopped, and Clear stops and hides it at once. LateUpdate moves it every frame to the target's
 * screen point from BCR_TPS_Camera.WorldToScreenPoint at a fixed depth.
 */
using UnityEngine;

// 敵攻撃標識コンポーネント
// 当たった時に表示する演出です。

// コンポーネント
[AddComponentMenu("BCR/TPS/TPS_UIAttackSign")]
public class BCR_TPS_UIAttackSign : MonoBehaviour
{
	// メンバ

	// UIオブジェクト
    private GameObject m_gameObject = null;
    private Transform m_transform = null;
    private Animation m_animation = null;

	// ターゲット情報
    private Transform m_target = null;

    // 関数

	// アウェイク
	void Awake()
	{
        // ゲームオブジェクトを取得
        m_gameObject = gameObject;

        // トランスフォームを取得
        m_transform = transform;

        // アニメーションを取得しておく
        m_animation = animation;
    }

	// スタート
	void Start()
	{
	}
	
	// 更新
	void Update()
	{
		// アニメーション終了を検知
		if( !m_animation.isPlaying )
		{
			m_gameObject.SetActive( false );
		}
	}
	
	// レイトアップデイト
	void LateUpdate()
	{
		// Runs after all Update calls, so it uses the target's final position for the frame;
		// m_target must already be set by Play.
		Vector3 l_position = BCR_TPS_Camera.WorldToScreenPoint( m_target.position );
		l_position.z = 70.0f;
		m_transform.localPosition = l_position;
    }

	// 表示開始
    public void Play( Transform a_target)
	{
		// ターゲットを指定
		m_target = a_target;

		// アニメーション再生
		m_animation.Play();

		// ゲームオブジェクト表示
		m_gameObject.SetActive( true );
    }

	// 消去
	public void Clear()
	{
		// アニメーション消去
		m_animation.Stop();

		// ゲームオブジェクト非表示
		m_gameObject.SetActive( false );
	}
}
