/*
 * Base for tweens that drive a 0-to-1 timeLine over duration seconds: Play sets the style and
 * starts the clock at minus the start delay, Update feeds frame time to Run, and Run maps elapsed
 * time into timeLine by style before calling OnUpdate and onUpdated. After duration plus endDelay
 * the tween either loops, keeping the overshoot, or stops and fires onFinished. Subclasses apply
 * timeLine in OnUpdate; tweenType is not read by this class.
 */
using UnityEngine;

namespace CynoLor
{
	//================================================================
	// tween base : duration 동안 timeLine(0~1)을 진행시키고 OnUpdate로 값을 적용한다
	//----------------------------------------------------------------
	public abstract class FTween : FBehaviour
	{
		public delegate void FTweenCallback(FTween tween);

		public FTWEENTYPE tweenType = FTWEENTYPE.LINEAR;

		public FTWEENSTYLE style = FTWEENSTYLE.FORWARD;

		public float duration = 1f;

		// Play() 후 시작까지의 대기
		public float startDelay = 0f;

		// 끝난 후 종료(또는 반복)까지의 대기
		public float endDelay = 0f;

		// 반복할 것 인가?
		public bool loop = false;

		public FTweenCallback onStarted;
		public FTweenCallback onUpdated;
		public FTweenCallback onLooped;
		public FTweenCallback onFinished;

		// 0~1 진행도 (easing 전)
		public float timeLine = 0f;

		private float elapsed = 0f;
		private bool playing = false;
		private bool paused = false;

		// 動いている間（開始待ちは含まない）
		public bool isPlaying
		{
			get { return playing && elapsed >= 0f; }
		}

		// Play()から終わるまで（開始・終了の待ちも含む）
		public bool isPlayingAll
		{
			get { return playing; }
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnPlay()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnLoop()
		{
		}

		public void Play()
		{
			Play(style, startDelay);
		}

		public void Play(float delay)
		{
			Play(style, delay);
		}

		public void Play(FTWEENSTYLE style)
		{
			Play(style, startDelay);
		}

		public void Play(FTWEENSTYLE style, float delay)
		{
			this.style = style;
			// A negative elapsed is the start delay; Run returns early without updating until it
			// passes zero.
			elapsed = -delay;
			playing = true;
			paused = false;
			enabled = true;
			OnPlay();
			timeLine = (this.style == FTWEENSTYLE.REVERSE) ? 1f : 0f;
			if(onStarted != null)
			{
				onStarted(this);
			}
		}

		public void Stop()
		{
			playing = false;
		}

		// すぐに終わりの状態にする（コールバックは呼ばない）
		public void StateEnd()
		{
			OnPlay();
			// Uses the current style, so a REVERSE or PINGPONG tween ends at 0.
			timeLine = (style == FTWEENSTYLE.FORWARD) ? 1f : 0f;
			OnUpdate();
			playing = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		// 진행 : 끝났으면 false
		public bool Run(float elapsedTime)
		{
			if(!playing)
			{
				return false;
			}
			if(paused)
			{
				return true;
			}

			elapsed += elapsedTime;
			if(elapsed < 0f)
			{
				return true;
			}

			float t = (duration > 0f) ? Mathf.Clamp01(elapsed / duration) : 1f;
			switch(style)
			{
			case FTWEENSTYLE.FORWARD:	timeLine = t;	break;
			case FTWEENSTYLE.REVERSE:	timeLine = 1f - t;	break;
			// PINGPONG goes out and back within one duration; e.g. t 0.25 and t 0.75 both give
			// 0.5.
			case FTWEENSTYLE.PINGPONG:	timeLine = (t < 0.5f) ? t * 2f : 2f - t * 2f;	break;
			}
			OnUpdate();
			if(onUpdated != null)
			{
				onUpdated(this);
			}

			if(elapsed < duration + endDelay)
			{
				return true;
			}

			if(loop)
			{
				// Subtracting one cycle keeps leftover time; e.g. duration 1, endDelay 0.5,
				// elapsed 1.6 restarts at 0.1, with no start delay.
				elapsed -= duration + endDelay;
				OnLoop();
				if(onLooped != null)
				{
					onLooped(this);
				}
				return true;
			}

			playing = false;
			if(onFinished != null)
			{
				onFinished(this);
			}
			return false;
		}

		void Update()
		{
			Run(Time.deltaTime);
		}
	}
}
