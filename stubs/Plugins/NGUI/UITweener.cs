// Stand-in for NGUI's UITweener and TweenAlpha (Tasharen's NGUI asset, not served): tweens move their value over time in Update and
// tell the receiver when they finish.
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float mFactor;
	private float mDelayLeft;
	private bool mForward = true;

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor, false);
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (mDelayLeft > 0f) { mDelayLeft -= delta; return; }
		float step = duration > 0f ? delta / duration : 1f;
		mFactor = mFactor + (mForward ? step : -step);
		if (style == Style.Loop && mFactor > 1f) mFactor -= 1f;
		if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mForward = !mForward;
			mFactor = Mathf.Clamp01(mFactor);
		}
		mFactor = Mathf.Clamp01(mFactor);
		bool finished = style == Style.Once && (mForward ? mFactor >= 1f : mFactor <= 0f);
		OnUpdate(Sample(mFactor), finished);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	private float Sample(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
			case Method.EaseOut: return Mathf.Sin(0.5f * Mathf.PI * f);
			case Method.EaseInOut: return f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI);
			default: return f;
		}
	}

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mForward = true;
		comp.mFactor = 0f;
		comp.mDelayLeft = comp.delay;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public partial class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIWidget mWidget;

	public float value
	{
		get { return Widget().alpha; }
		set { Widget().alpha = value; }
	}

	private UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		return mWidget;
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.value = alpha;
			comp.enabled = false;
		}
		return comp;
	}
}

public partial class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	/// <summary>
	/// With a duration of zero or less this stub still waits for Update to move the object; NGUI's
	/// TweenPosition.Begin jumps to pos and disables itself at once.
	/// </summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		return comp;
	}
}

public partial class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }

	/// <summary>
	/// With a duration of zero or less this stub still waits for Update to scale the object; NGUI's
	/// TweenScale.Begin jumps to scale and disables itself at once.
	/// </summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}
