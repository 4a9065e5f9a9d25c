/*
 * Wraps Unity's touch input in a static buffer of five slots. Update refreshes the slots once per
 * frame from Input.touches, copying each touch into this class's own Touch struct. Each slot also
 * keeps gesture data: start time and position, distance moved in screen widths, and a smoothed
 * velocity. The tap, swipe and flick queries only read this buffer, so Initialize must run before
 * Update and the queries, and answers reflect the most recent Update. SetEnable drives a
 * three-state switch that lets one frame report held touches as Canceled before input goes quiet.
 */
using UnityEngine;

public class BCR_TPS_Input
{
    //----------------------------------------------------------------------------
	// 定数
	//============================================================================
	private const int TouchMax = 5;

	// スワイプ判定閾値
	public const float SwipeThreshold = 0.01f;

	/// <summary>
	/// Starts as Enable, the enum's first value, so input is live without any call to SetEnable.
	/// </summary>
	private static InputState s_inputState;
	private static TouchObserver[] s_touchBuffer = null;
    /// <summary>
    /// Taken from Input.touchCount while enabled, so it can exceed TouchMax; only the first five
    /// touches get slots. It is left unchanged during the PreDisable frame.
    /// </summary>
    private static int s_touchCount = 0;
	/// <summary>
	/// Stands in for an absent finger; its Canceled phase makes every Ended check in the queries
	/// fail.
	/// </summary>
	public static Touch NullTouch = new Touch() {
		deltaPosition	= new Vector2( 0.0f, 0.0f ),
		phase			= TouchPhase.Canceled,
		position		= new Vector2( 0.0f, 0.0f ),
	};

    //----------------------------------------------------------------------------
	// 初期化
	//============================================================================
	public static void Initialize()
	{
        // Allocates fresh slots, so calling it again drops any gesture in progress.
        s_touchBuffer = new TouchObserver[TouchMax];
		for( int i0=0; i0<TouchMax; ++i0 )
		{
			s_touchBuffer[i0] = new TouchObserver();
			s_touchBuffer[i0].touchStartTime = 0.0f;
			s_touchBuffer[i0].touchStartPosition = Vector2.zero;
			s_touchBuffer[i0].accumMoveDistance = 0.0f;
		}
	}

    //----------------------------------------------------------------------------
	// 更新
	//============================================================================
	public static void Update()
	{
        if (s_touchBuffer == null)
        {
    		return;
        }

		// PreDisable has no case here, so that frame keeps the previous frame's count and still
		// fills those slots.
		switch (s_inputState)
		{
		case InputState.Enable:
			s_touchCount = _GetTouchCount();
			break;

		case InputState.Disable:
			s_touchCount = 0;
			break;
		}

		// タッチ状況取得・記録
		for( int i0=0; i0<TouchMax; ++i0 )
		{
			// Slots follow the index order of Input.touches, not fingerId, so when an earlier
			// finger lifts, later fingers shift into lower slots.
			TouchObserver touchObserver = s_touchBuffer[i0];

			// 指の本数チェック
			if( i0 < s_touchCount )
			{
				// タップした瞬間からの情報を記録する
				touchObserver.touch = _GetTouch( i0 );

				if (s_inputState == InputState.PreDisable)
				{
					// During the single frame between SetEnable(false) and Disable, every held
					// touch is reported as Canceled so callers can end their gestures.
					touchObserver.touch.phase = TouchPhase.Canceled;
				}

				switch( touchObserver.touch.phase )
				{
				case TouchPhase.Began:
					{
						// 指が触れた
						touchObserver.touchStartTime = Time.time;
						touchObserver.touchStartPosition = touchObserver.touch.position;
						touchObserver.accumMoveDistance = 0.0f;
						touchObserver.movedVec = Vector2.zero;
						touchObserver.lastMovedTime = 0f;
					}
					break;

				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					{
						// 指が画面に触れたまま動いた
						touchObserver.accumMoveDistance += (touchObserver.touch.deltaPosition / Screen.width).magnitude;

						Vector2 tmpVec = Vector2.zero;
						// Skips the division when Unity reports no elapsed time, leaving a zero
						// velocity.
						if (touchObserver.touch.deltaTime > 0f)
						{
							// Velocity in screen widths per second.
							tmpVec = (touchObserver.touch.deltaPosition / Screen.width) / touchObserver.touch.deltaTime;
						}

						// Only fast moves feed the flick vector: 20 pixels in 0.016 s on a 1000
						// pixel wide screen gives 1.25, which is averaged with the previous value,
						// so older samples lose half their weight each time.
						if (tmpVec.magnitude >= 1f)
						{
							touchObserver.movedVec = (touchObserver.movedVec + tmpVec) * 0.5f;
							touchObserver.lastMovedTime = Time.time;
						}
						else
						{
							// A slow frame clears the vector only after 0.08 s without a fast
							// move, so a brief slowdown just before release still leaves a flick.
							if (Time.time - touchObserver.lastMovedTime > 0.08f)
							{
								// 一定以上動かしてからとりあえず数サイクルは待つ
								touchObserver.movedVec = Vector2.zero;
							}
						}
					}
					break;

				// Nothing is reset on release, so on the Ended frame the queries still see this
				// gesture's distance and the velocity from its last fast frame.
				case TouchPhase.Ended:
					{
						// 指が離れた
					}
					break;

				case TouchPhase.Canceled:
					break;
				}
			}
			else
			{
				// ダミータッチ
				// 無入力を表現しているので、処理の分岐をしないようにダミータッチ情報を入れる
				touchObserver.touch = NullTouch;
			}
		}

		// Done after the loop so the Canceled frame is reported exactly once.
		if (s_inputState == InputState.PreDisable)
		{
			s_inputState = InputState.Disable;
		}
	}

	/// <summary>
	/// Disabling passes through PreDisable; enabling from either off state takes effect on the next
	/// Update.
	/// </summary>
	public static void SetEnable(bool a_isEnable)
	{
		switch (s_inputState)
		{
		case InputState.Enable:
			if( ! a_isEnable )
			{
				s_inputState = InputState.PreDisable;
			}
			break;

		case InputState.PreDisable:
		case InputState.Disable:
			if( a_isEnable )
			{
				s_inputState = InputState.Enable;
			}
			break;
		}
	}

    //----------------------------------------------------------------------------
	// 指の本数を取得
	//============================================================================
	public static int GetTouchCount()
	{
        // Can be larger than the number of slots; GetTouch for indices at or past TouchMax returns
        // NullTouch.
        return s_touchCount;
	}

    //----------------------------------------------------------------------------
	// 指の情報を取得
	//============================================================================
	public static Touch GetTouch( int a_touchIdx )
	{
        TouchObserver touchObserver = GetTouchObserver( a_touchIdx );
        if( touchObserver != null )
        {
            return touchObserver.touch;
        }
        return NullTouch;
    }

    //----------------------------------------------------------------------------
	// 最初に触ったポジションを取得
	//============================================================================
    public static Vector2 GetTouchStartPosition( int a_touchIdx )
    {
        TouchObserver touchObserver = GetTouchObserver( a_touchIdx );
        if( touchObserver != null )
        {
            return touchObserver.touchStartPosition;
        }

        return Vector2.zero;
    }

    //----------------------------------------------------------------------------
	// フリック状態か
	//============================================================================
    public static bool IsFlick( int a_touchIdx, out Vector2 a_flickVec )
	{
		// The default requires an averaged release velocity of at least 1.5 screen widths per
		// second.
		return IsFlick(a_touchIdx, out a_flickVec, 1.5f);
	}

    //----------------------------------------------------------------------------
	// フリック状態か（フリック判定を手動で調整する）
	//============================================================================
    public static bool IsFlick( int a_touchIdx, out Vector2 a_flickVec, float a_threshold )
	{
        a_flickVec = Vector2.zero;

        TouchObserver touchObserver = GetTouchObserver( a_touchIdx );
        if( touchObserver != null )
        {
			// True only on the release frame; a_flickVec still receives the velocity when it falls
			// below the threshold, but stays zero for other phases.
			if( touchObserver.touch.phase == TouchPhase.Ended )
			{
				a_flickVec = touchObserver.movedVec;
				if (touchObserver.movedVec.magnitude >= a_threshold)
				{
					return true;
				}
			}
        }
        return false;
    }

    //----------------------------------------------------------------------------
	// スワイプ状態
	// 指が触れていても判定可能
	// 軌跡を考慮するので指が離れた瞬間の動きを推測する形になります
	//============================================================================
    public static bool IsSwipe( int a_touchIdx )
    {
        // Works while the finger is down; because the distance is reset only on Began, the last
        // gesture's answer persists after the finger lifts.
        return IsSwipe( a_touchIdx, SwipeThreshold );
    }

    //----------------------------------------------------------------------------
	// スワイプ状態
	// 指が触れていても判定可能
	// 軌跡を考慮するので指が離れた瞬間の動きを推測する形になります（スワイプ判定閾値を手動で調整する）
	//============================================================================
    public static bool IsSwipe( int a_touchIdx, float a_threshold )
    {
        TouchObserver touchObserver = GetTouchObserver( a_touchIdx );
        if( touchObserver != null )
		{
			return _IsSwipe( touchObserver, a_threshold );
		}
        return false;
    }

	private static bool _IsSwipe( TouchObserver a_touchObserver, float a_threshold )
	{
		// Strictly greater, so movement exactly at the threshold still counts as a tap.
		if( a_touchObserver.accumMoveDistance > a_threshold )
        {
            return true;
        }

        return false;
    }

    //----------------------------------------------------------------------------
	// タップ状態
	// 指が画面から離れた瞬間を返す
	//============================================================================
    public static bool IsTap( int a_touchIdx )
    {
        return IsTap( a_touchIdx, SwipeThreshold );
    }

    //--------------------------------------------------------------------------------
	// タップ状態
	// 指が画面から離れた瞬間を返す（スワイプ判定閾値を手動で調整する）
	//================================================================================
    public static bool IsTap( int a_touchIdx, float a_threshold )
    {
        TouchObserver touchObserver = GetTouchObserver( a_touchIdx );
        if( touchObserver != null )
		{
			if( touchObserver.touch.phase == TouchPhase.Ended )
			{
				// A release whose total movement stayed within the threshold counts as a tap.
				return ! _IsSwipe( touchObserver, a_threshold );
			}
		}
		return false;
    }


	private static int _GetTouchCount()
	{
		return Input.touchCount;
	}

    //----------------------------------------------------------------------------
	// 指情報を取得
	//============================================================================
	private static TouchObserver GetTouchObserver( int a_touchIdx )
	{
        // Indices at or above TouchMax yield null, which the public getters turn into NullTouch, a
        // zero vector or false.
        if( a_touchIdx < TouchMax )
        {
            return s_touchBuffer[a_touchIdx];
        }
        return null;
    }

	private static Touch _GetTouch( int a_touchIdx )
	{
        Touch touch;
    	// Rechecks against the live Input.touchCount and falls back to NullTouch.
    	if( a_touchIdx < Input.touchCount )
		{
			touch = new Touch();

            // Copies only the fields that Update and the queries use into this class's own Touch
            // struct.
            UnityEngine.Touch t = Input.touches[a_touchIdx];

			touch.deltaPosition	= t.deltaPosition;
			touch.deltaTime		= t.deltaTime;
			touch.fingerId		= t.fingerId;
			touch.phase			= t.phase;
			touch.position		= t.position;
			touch.tapCount		= t.tapCount;

			return touch;
		}
		touch = NullTouch;
        return touch;
	}

    private enum InputState
    {
        Enable,
        /// <summary>
        /// Lasts one Update: the frame that reports held touches as Canceled.
        /// </summary>
        PreDisable,
        Disable
    }

    //----------------------------------------------------------------------------
	// タッチ情報
	//============================================================================
	public struct Touch
	{
		public Vector2 deltaPosition;
		public float deltaTime;
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public int tapCount;
	}

    private class TouchObserver
	{
		// 指の情報
		public Touch touch;

		// 指を押し始めた時間
		public float touchStartTime;

		// 指を押し始めたときの座標
		public Vector2 touchStartPosition;

		// 指が移動した累計量
		public float accumMoveDistance;

		//フリック判定に使うぽん
		public Vector2 movedVec;
		/// <summary>
		/// Time of the last frame fast enough to update movedVec; zero after Began.
		/// </summary>
		public float lastMovedTime;

	}
}
