/*
 * Base for sprite tweens: Play resets the clock and draws the first frame, and Update advances the
 * clock each frame by scaled or unscaled time and calls the subclass's OnUpdate, which reads time
 * through tween to get an eased value. When duration is reached, the final frame is drawn, the
 * component disables itself, each chained tween is started and an optional message is sent.
 */
using UnityEngine;

/// <summary>
/// スプライト用Tweenの基底（duration秒かけてOnUpdateで値を動かす）
/// </summary>
public abstract class SpriteTween : MonoBehaviour
{
    public enum TWEENTYPE
    {
        LINEAR,
        EASEIN_QUAD,
    }

    public TWEENTYPE tweenType = TWEENTYPE.LINEAR;
    public bool ignoreTimeScale = false;
    public float duration = 1f;
    public bool autoPlay = true;

    /// <summary>再生中か</summary>
    public bool playing = false;

    /// <summary>終わったら続けて再生するTween</summary>
    public SpriteTween[] nextTweens;

    /// <summary>終わったらcallWhenFinishedを送る相手（UITweenerと同じ）</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    /// <summary>再生開始からの経過時間</summary>
    protected float time = 0f;

    public void Start()
    {
        if (autoPlay)
        {
            Play();
        }
    }

    public void Play()
    {
        time = 0f;
        playing = true;
        enabled = true;
        OnUpdate();
    }

    protected abstract void OnUpdate();

    /// <summary>
    /// 経過時間から補間値を求める
    /// </summary>
    protected float tween(float time, float duration, float from, float to)
    {
        // A zero or negative duration jumps straight to the end value; e.g. time 0.5 of duration 2
        // gives t 0.25, or 0.0625 with EASEIN_QUAD.
        float t = (duration > 0f) ? Mathf.Clamp01(time / duration) : 1f;
        if (tweenType == TWEENTYPE.EASEIN_QUAD)
        {
            t = t * t;
        }
        return from + (to - from) * t;
    }

    private void Update()
    {
        if (!playing)
        {
            return;
        }
        time += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (time < duration)
        {
            OnUpdate();
            return;
        }
        // Clamping time to duration before the last OnUpdate makes the final frame land exactly on
        // the end value.
        time = duration;
        playing = false;
        OnUpdate();
        enabled = false;
        foreach (SpriteTween next in nextTweens)
        {
            next.enabled = true;
            next.Play();
        }
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
        }
    }
}
