/*
 * Touch button that goes from Idle to Active when a touch begins on its collider. A moving or held
 * touch that leaves the collider sets Deactive, and an end while Active sets Decision. A static
 * s_activeButton lets only one button own input at a time. It is taken on activation and released
 * when the decision fires, when a touch ends without a decision, on cancel, or on destroy. The
 * Decision event reaches the callback only after m_decisionDelay seconds of real time, counted in
 * Update. SetEventCallback must be called before input arrives, because the callback is invoked
 * without a null check.
 */
using UnityEngine;

// クラス定義
[AddComponentMenu("BCR/TPS/TPS_UIButton")]
public class BCR_TPS_UIButton : MonoBehaviour
{
	// 列挙

	// ボタンイベント
	public enum Event
	{
		// アクティブ
		Active,

		// 非アクティブ
		Deactive,

		// 決定
		Decision,
	};

	// ボタンの状態
	private enum State
	{
		// 待機状態
		Idle,
		
		// アクティブ
		Active,

		// 非アクティブ
		// タイマー用途で設定
		Deactive,

		// 決定
		Decision,
	};

	// デリゲート
	public delegate void EventCallback(Event a_event);
	
	// メンバ

	#region

	// 共有ボタン

	// ボタンの操作権利を同時には与えないようにする。

	// アクティブボタン
	static private BCR_TPS_UIButton s_activeButton = null;

	// ロック
	// ここ以外で処理する予定はなし
	static private void Lock( BCR_TPS_UIButton a_button )
	{
		// Overwrites any holder; Control calls this only after checking that no other button holds
		// the lock.
		s_activeButton = a_button;
	}

	// ロック解除
	// ここ以外で処理する予定はなし
	static private void Unlock( BCR_TPS_UIButton a_button )
	{
		// Only the holder can release, so a destroyed or idle button never frees another button's
		// lock.
		if( s_activeButton == a_button )
		{
			s_activeButton = null;
		}
	}

	// ボタンをロックしているかどうか
	static public bool IsLock()
	{
		// True while any button is being touched or is waiting out its decision delay.
		return ( s_activeButton != null );
	}

	#endregion

	#region エディタ側で設定できます

	// アニメーション
	public BCR_TPS_Animation m_animation;

	// アニメーションクリップ

	// UIが表示された時のアニメーション
	public AnimationClip m_enterAnimClip;

	// UIがアクティブになった時のアニメーション
	public AnimationClip m_activeAnimClip;

	// ボタンを押した時のアニメーション
	public AnimationClip m_decisionAnimClip;

	// 決定音
	public string m_decisionAudioId = string.Empty;

	// ボタンの当たり判定
	public Collider m_collider;

	// 決定時の遅延完了
	public float m_decisionDelay;

	#endregion

	// ボタンの現在のステータス
	private State m_state;

	// イベント通知
	private EventCallback m_eventCallback;

	// 決定遅延タイマー
	private float m_decisionDelayTimer;

	// 関数

	// アウェイク
	void Awake()
	{
		// 参照が設定されていない場合はここで取得する
		if( m_animation == null )
		{
			m_animation = GetComponent<BCR_TPS_Animation>();
		}

		// コライダー参照が設定されていない場合はここで取得する
		if( m_collider == null )
		{
			m_collider = collider;
		}

		// 待機状態に設定する
		m_state = State.Idle;
	}

	// スタート
	void Start()
	{
	}
	
	// アップデイト
	void Update()
	{
		// 決定後の処理は一定時間遅れる
		if( m_state == State.Decision )
		{
			// ステータス終了判定
			if( m_decisionDelayTimer <= 0.0f )
			{
				// 決定イベント
				m_eventCallback( Event.Decision );

				// 制御権を開放する
				Unlock( this );

				// 待機状態
				m_state = State.Idle;
			}
			
			// タイマー減算
			m_decisionDelayTimer -= BCR_TPS_Time.GetRealDeltaTime();
		}	
	}

	// デストロイ
	void OnDestroy()
	{
		// 制御権を開放する
		Unlock( this );
	}
	
	// イベント通知関数の設定
	public void SetEventCallback( EventCallback a_eventCallback )
	{
		m_eventCallback = a_eventCallback;
	}	

	// 表示アニメーション開始
	public void Enter()
	{
		if( m_enterAnimClip != null )
		{
			m_animation.Play( m_enterAnimClip.name );
		}
	}

	// 表示アニメーションを終端まで進める
	public void EnterImmediate()
	{
		if( m_enterAnimClip != null )
		{
			m_animation.Sample( m_enterAnimClip.name, 1.0f );
		}
	}
	
	// 操作
	public void Control( Ray a_touchRay, TouchPhase a_touchPhase )
	{
		// 他を操作中ならば何もしない
		if( s_activeButton != null && s_activeButton != this )
		{
			// Touches are ignored while another button holds the lock.
			return;
		}

		// 決定中ならば何もしない
		if( m_state == State.Decision )
		{
			// Input is also ignored while this button waits to fire its decision.
			return;
		}

		// タッチフェイズ
		switch( a_touchPhase )
		{
		// タッチ開始
		case TouchPhase.Began:
			{
				// 当たり判定
				RaycastHit l_hit;
				// Only a touch that starts on this collider activates the button and takes the
				// lock; a miss changes neither state nor lock.
				if( m_collider.Raycast( a_touchRay, out l_hit, float.MaxValue ) )
				{
					// アクティブ通知
					m_eventCallback( Event.Active );

					// アクティブアニメーション
					PlayActivateAnimation();
					
					// ステータスをアクティブに変更
					m_state = State.Active;

					// 共有ボタン
					Lock( this );
				}
			}
			break;
		// タッチ移動
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			{
				// 当たり判定
				RaycastHit l_hit;
				
				// 当たらない場合はアクティブを解除する
				bool l_hitResult	= m_collider.Raycast( a_touchRay, out l_hit, float.MaxValue );
				// Once Deactive, moving back onto the collider does not reactivate the button. It
				// keeps the lock and stays Deactive until the touch ends, then returns to Idle
				// with no decision.
				if( m_state == State.Active && l_hitResult == false )
				{
					// ボタンの演出を非アクティブにする
					PlayDeactiveAnimation();

					// 非アクティブ通知
					m_eventCallback( Event.Deactive );

					// ステータスを非アクティブに変更
					m_state = State.Deactive;
				}
			}
			break;
		// タッチ終了
		case TouchPhase.Ended:
			{
				// アクティブな場合は決定
				{
					// アクティブ中だったら決定を記録してタイマー開始
					if( m_state == State.Active )
					{
						// ボタンの演出を決定する
						PlayDecisionAnimation();

						// オーディオ再生
						BCR_TPS_Audio.Instance.Play( m_decisionAudioId );

						// タイマーを設定する
						m_decisionDelayTimer = m_decisionDelay;

						// ステータス変更
						m_state = State.Decision;
					}
					else {
						// 制御権を解放する
						Unlock( this );

						// 待機状態
						m_state = State.Idle;
					}
				}
			}
			break;
		// タッチ取り消し
		case TouchPhase.Canceled:
			{
				// 非アクティブ通知
				m_eventCallback( Event.Deactive );

				// 演出を終了する
				PlayDeactiveAnimation();

				// 制御権を開放する
				Unlock( this );

				// 待機状態
				m_state = State.Idle;
			}
			break;
		}
	}

	// アクティブ演出を開始する
	private void PlayActivateAnimation()
	{
		if( m_activeAnimClip != null )
		{
			m_animation.Play( m_activeAnimClip.name );
		}
	}

	// 非アクティブ演出を開始する
	private void PlayDeactiveAnimation()
	{
		if( m_activeAnimClip != null )
		{
			// Deactivation plays the active clip backwards, so without an active clip there is no
			// deactivation effect.
			m_animation.PlayReverse( m_activeAnimClip.name );
		}
	}

	// 決定演出を開始する
	private void PlayDecisionAnimation()
	{
		if( m_decisionAnimClip != null )
		{
			m_animation.Play( m_decisionAnimClip.name );
		}
		else {
			// 決定演出を非アクティブ演出で代用
			// 現状は決定演出は存在していない事が多い
			PlayDeactiveAnimation();
		}
	}
}
