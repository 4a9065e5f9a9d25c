/*
 * A physics prop that catches fire after an explosion. Activate shows it, pushes its rigidbody
 * with an explosion impulse and enters IgnitionDelay. Once the body has been still for
 * m_ignitionTime seconds, the fire child appears, and if a start clip is set it plays and the
 * source is added to the manager's fire audio. After m_burnTime seconds the end clip plays; when
 * it finishes, the source is removed from the audio and the object hides. Initialize puts it back
 * to hidden Idle from any state.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_FireSource")]
[RequireComponent(typeof(BoxCollider))] // 物理シミュレーションに登録されます. 統合された物理シミュレーションは Rigidbody が付属していないコライダーを静的と考えます
[RequireComponent(typeof(Rigidbody))] // 物理シミュレーションに登録されます. Rigidbodyが付属していないコライダーは、静的と考えられています
public class BCR_TPS_FireSource : MonoBehaviour {
	public GameObject	m_fireAsset;			//!< 炎アセット
	public AnimationClip	m_startAnimation;		//!< 燃え始めるアニメーション
	public AnimationClip	m_endAnimation;			//!< 燃え尽きるアニメーション

	public float	m_ignitionTime = 0.1f;	//!< 着火時間・燃えるまでの時間[秒]
	public float	m_burnTime = 5.0f;		//!< 燃えて消えるまでの時間[秒]
	
	private enum State {
		Idle,
		IgnitionDelay,
		Active,
		Dying
	}
	private State		m_state;

	private GameObject	m_fireObject;	//!< 炎オブジェクト
	private float		m_timer;		//!< 状態遷移用タイマー
	private float		m_ignitionTimer;//!< 着火時間用タイマー

	private void Awake() {	
		// The fire is instantiated once, kept hidden, and reused on every activation.
		m_fireObject = Instantiate( m_fireAsset ) as GameObject;
		m_fireObject.transform.SetParentKeepLocalTransform( transform );
		m_fireObject.SetActive( false );

		m_state = State.Idle;
	}

	private void Update() {
		switch( m_state ) {
		case State.Idle:
			break;

		case State.IgnitionDelay:
			//	静止チェック
			if( Mathf.Approximately( rigidbody.velocity.magnitude, 0.0f ) ) {
				// The check runs before the increment, so ignition happens on the frame after the
				// accumulated time reaches the threshold.
				if( m_ignitionTimer >= m_ignitionTime ) {
					//	着火
					m_fireObject.SetActive( true );
					if( m_startAnimation != null ) {
						m_fireObject.animation.clip = m_startAnimation;
						m_fireObject.animation.Play();

						//	SEの再生
						BCR_TPS_Manager.Instance.AddFireAudioSource( this );
					}

					m_timer = 0.0f;
					m_state = State.Active;
				}
				m_ignitionTimer += BCR_TPS_Time.GetDeltaTime();
			}
			else {
				m_ignitionTimer = 0.0f;
			}

			break;

		case State.Active:
			m_timer += BCR_TPS_Time.GetDeltaTime();
			if( m_timer >= m_burnTime ) {
				if( m_endAnimation != null ) {
					m_fireObject.animation.clip = m_endAnimation;
					m_fireObject.animation.Play();
				}
				m_state = State.Dying;
			}

			break;

		case State.Dying:
			// With no end clip, Dying finishes on its first update.
			if( m_endAnimation == null || !m_fireObject.animation.isPlaying ) {
				//	SEの停止
				BCR_TPS_Manager.Instance.RemoveFireAudioSource( this );

				gameObject.SetActive( false );
				m_state = State.Idle;
			}

			break;
		}
	}

	/// <summary>
	/// 振動& 燃焼
	/// </summary>
	/// <param name="a_force">爆発の力</param>
	/// <param name="a_position">爆発源</param>
	/// <param name="a_radius">爆発半径</param>
	public void Activate( float a_force, Vector3 a_position, float a_radius ) {
		gameObject.SetActive( true );
		// Uses an upward modifier of 0 and ForceMode.Impulse, so the push is applied once.
		rigidbody.AddExplosionForce( a_force, a_position, a_radius, 0.0f, ForceMode.Impulse );
		
		m_state = State.IgnitionDelay;
	}

	public void Initialize() {
		BCR_TPS_Manager.Instance.RemoveFireAudioSource( this );

		rigidbody.velocity = Vector3.zero;
		m_fireObject.SetActive( false );

		gameObject.SetActive( false );
		m_state = State.Idle;
	}
}
