/*
 * Shows a damage effect on demand. Awake instantiates the effect asset as a child and Start
 * deactivates the object. Popup moves the object to the hit position, restarts the child's
 * animation and activates it, and LateUpdate holds that position and deactivates the object once
 * the animation stops.
 */
using UnityEngine;

[AddComponentMenu("PSY/Battle/PSYDamageEffect")]
public class PSYDamageEffect : MonoBehaviour {
	public GameObject m_damageEffectAsset;
	public float m_fadeDelay = 0.4f;
	public float m_fadeTime = 0.5f;
	
	private Vector3 m_position;
	private Vector3 m_offset;
	private GameObject m_damageEffect;
	
	void Awake(){
		m_damageEffect  = Instantiate(m_damageEffectAsset) as GameObject;		
		m_damageEffect.transform.parent = gameObject.transform;
		m_damageEffect.transform.localPosition = new Vector3(0,0,0);
	}
	
	// Use this for initialization
	void Start () {
		
		//!< 念のため処理を終了 TPSカメラがあるのか判別素材が用意されていないので条件は緩い
		if ( BCR_TPS_Camera.GetInstance() == null ) enabled = false;
		
		//!< 非アクティブ化する
		gameObject.SetActive( false );
	}
	
	// Update is called once per frame
	void LateUpdate () {

		//!< 当たり判定の上に設定
		transform.localPosition = m_position;
		
		// Deactivating the object also stops LateUpdate until the next Popup activates it again.
		if ( !m_damageEffect.animation.isPlaying )
		{
			//!< 演出終了したら非アクティブ
			gameObject.SetActive( false );return;
		}
	}
	
	public void Popup (int a_damage,Vector3 a_position,Vector3 a_offset,bool a_isAttenuation)
	{
		//!< 設定
		m_position = a_position;
		m_offset = a_offset;
		//!< 本体の設定
		transform.localPosition = m_position;
		
		//!< アニメーション設定
		if ( m_damageEffect.animation != null )
		{
			m_damageEffect.animation.Rewind();
			m_damageEffect.animation.Play();
		}
		
		//!< 数値を見せる
		gameObject.SetActive( true );
	}
}
