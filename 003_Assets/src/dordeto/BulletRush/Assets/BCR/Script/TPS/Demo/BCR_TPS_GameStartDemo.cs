/*
 * Plays the mission start sequence. Play activates the object and starts the wipe, the start
 * effect and the rolling mission texts, then Update steps through WipeOut, Wait, WipeIn and End,
 * reporting each wipe boundary through the caller's callback. After WipeIn the object stays active
 * until the effect animation and every roll text have finished, then it hides itself and returns
 * to Idle.
 */
using UnityEngine;

/// <summary>
/// ゲーム開始演出
/// </summary>
[AddComponentMenu("BCR/TPS/TPS_StartDemo")]
public class BCR_TPS_GameStartDemo : MonoBehaviour {
	// Types
	public enum Event {
		WipeOutStart,	//!< ワイプアウト開始
		WipeOutEnd,		//!< ワイプアウト終了
		WipeInStart,	//!< ワイプイン開始
		WipeInEnd,		//!< ワイプイン終了
	}

	public delegate void EventCallback( Event a_event );
	
	private enum State {
		Idle,
		WipeOut,	//!< ワイプアウト中
		Wait,		//!< 切り替え時の待ち時間
		WipeIn,		//!< ワイプイン中
		End,		//!< ゲームレディ演出が終了した
	}


	// Variables
	public OBMEREX_UVFrameAnimation	m_wipe;					//!< ワイプ
	public BCR_TPS_UIRollText[]	m_rollTextArray;		//!< ロールテキスト配列
	public GameObject			m_missionStartEffect;	//!< スタートエフェクトオブジェクト

	public float				m_waitTime;				//!< ゲーム始まるよ～文字が出ている時間

	private State				m_state;				//!< 現在のステート
	private EventCallback		m_eventCallback;
	private float				m_waitTimer;


	// MonoBehaviour implements
	private void Awake() {
		m_state = State.Idle;
		gameObject.SetActive( false );
	}

	private void Start() {
	}

	private void Update() {
		switch( m_state ) {
		case State.Idle:
			break;

		case State.WipeOut:
			if( !m_wipe.IsPlaying() ) {
				m_eventCallback(Event.WipeOutEnd );
				// Wait counts down in real delta time and moves on only once the timer drops below
				// zero.
				m_waitTimer = m_waitTime;
				m_state = State.Wait;
			}
			break;

		case State.Wait:
			m_waitTimer -= BCR_TPS_Time.GetRealDeltaTime();
			if( m_waitTimer < 0.0f ) {
				m_eventCallback(Event.WipeInStart );
				m_wipe.PlayReverse();
				m_state = State.WipeIn;
			}
			break;

		case State.WipeIn:
			if( !m_wipe.IsPlaying() ) {
				m_eventCallback(Event.WipeInEnd );
				m_state = State.End;
			}
			break;
			
		case State.End:
			//	エフェクトが終わったか
			bool clear = true;
			// Rechecked every frame. End finishes only when the effect has stopped and no roll
			// text is still active.
			if( m_missionStartEffect.animation.isPlaying ) {
				clear = false;
			}

			//	テキスト流れが終わったか
			foreach( BCR_TPS_UIRollText rollText in m_rollTextArray ) {
				if( rollText.IsActive() ) {
					clear = false;
				}
			}

			if( clear ) {
				gameObject.SetActive( false );
				m_state = State.Idle;
			}
			break;
		}
	}

	/// <summary>
	/// ゲームレディ演出開始
	/// </summary>
	public void Play( EventCallback a_eventCallback, string a_missionText ) {
		//	有効にしておく
		gameObject.SetActive( true );

		// The callback is invoked directly, here and in Update, so it must not be null.
		m_eventCallback = a_eventCallback;

		//	ワイプ開始
		m_wipe.Play();

		//	スタートエフェクト
		m_missionStartEffect.animation.Play();

		//	ロールテキスト
		string[] missionTextArray = a_missionText.Split(';');
		// The mission text is split on ';'. Extra pieces beyond the array are dropped, and empty
		// slots are cleared: "A;B" with three slots fills two and clears the third.
		for( int i = 0; i < m_rollTextArray.Length; i++ ) {
			if( i < missionTextArray.Length ) {
				//	テキストを設定
				m_rollTextArray[ i ].SetText( missionTextArray[ i ] );
				m_rollTextArray[ i ].RollIn();
			} else {
				//	テキストが無い
				m_rollTextArray[ i ].Clear();
			}
		}

		// Sent before the state becomes WipeOut, so the callback runs while the wipe has only just
		// started.
		m_eventCallback(Event.WipeOutStart );

		m_state = State.WipeOut;
	}
	
	private void UpdateTextRollingAudio() {
	}
}
