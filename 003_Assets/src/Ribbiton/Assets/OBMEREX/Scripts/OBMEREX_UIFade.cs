/*
 * Fades an NGUI sprite's alpha toward 1 (FadeOut) or 0 (FadeIn) with a TweenAlpha on the sprite's
 * object, after activating this object. Each fade starts from the current alpha and scales its
 * duration by the distance left, so a reversed or repeated fade keeps the same rate. Finishing a
 * fade-in deactivates this object through a callback called by name. IsEndFade checks whether the
 * last tween is still enabled.
 */
using UnityEngine;


/// <summary>
/// OBMEREX_FadeUI
///
/// フェードインフェードアウト
///
/// ※Prefabで製作されているので→Prefabを配置してInspecter上でパラメータ調整してからコード内で使用
///
/// (1) FadeOut
/// ・フェードアウトします
///
/// (2) FadeIn
/// ・フェードインします
///
/// (3) IsEndFade
/// ・フェード中はfalse フェード終了したらtrue
///
/// (4) その他
/// SetFadeTime
/// SetColor
/// SetFadeColor
///
/// </summary>
public class OBMEREX_UIFade : MonoBehaviour
{
    /// <summary>フェードのSprite </summary>
    [SerializeField]
    private UISprite m_fade_sprite;

    /// <summary>フェード時間（秒） </summary>
    [SerializeField]
    private float m_fade_time;


    /// <summary>アニメーション </summary>
    private TweenAlpha m_tween;


    /// <summary>
    /// フェードアウト
    /// </summary>
    public void FadeOut()
    {
        __FadeOut();
    }


    /// <summary>
    /// フェードイン
    /// </summary>
    public void FadeIn()
    {
        __FadeIn();
    }


    /// <summary>
    /// フェード時間を指定（秒）
    /// </summary>
    /// <param name="time"></param>
    public void SetFadeTime(float time)
    {
        m_fade_time = time;
    }


    /// <summary>
    /// 色を変更（アルファ値は維持）
    /// </summary>
    /// <param name="col"></param>
    public void SetFadeColor(Color col)
    {
        // Keeps the current alpha, so changing color mid-fade does not make the opacity jump.
        m_fade_sprite.color = new Color(col.r, col.g, col.b, m_fade_sprite.color.a);
    }


    /// <summary>
    /// 色を変更（アルファ値含む）
    /// </summary>
    /// <param name="col"></param>
    public void SetColor(Color col)
    {
        m_fade_sprite.color = col;
    }


    /// <summary>
    /// フェード終了確認
    /// </summary>
    /// <returns></returns>
    public bool IsEndFade()
    {
        // Reports finished before any fade has started.
        if (m_tween == null)
        {
            return true;
        }

        return m_tween.enabled == false;
    }

#region private

    private void __FadeOut()
    {
        //完了済み
        if (m_fade_sprite.alpha >= 1.0f)
        {
            // Already opaque: no tween starts and m_tween stays as before, so IsEndFade reflects
            // the earlier tween.
            return;
        }

        //開始
        gameObject.SetActive(true);

        TweenAlpha tween = TweenAlpha.Begin(m_fade_sprite.gameObject, m_fade_time, 1.0f);
        tween.from = m_fade_sprite.alpha;
        tween.to = 1.0f;
        // Remaining fraction times the full time: from alpha 0.25 with m_fade_time 2, the fade
        // lasts 1.5 s.
        tween.duration = (1.0f - m_fade_sprite.alpha) * m_fade_time;
        tween.Play(true);
        tween.enabled = true;

        m_tween = tween;
    }


    private void __FadeIn()
    {
        //完了済み
        if (m_fade_sprite.alpha <= 0.0f)
        {
            return;
        }

        //開始
        gameObject.SetActive(true);

        TweenAlpha tween = TweenAlpha.Begin(m_fade_sprite.gameObject, m_fade_time, 0.0f);
        tween.from = m_fade_sprite.alpha;
        tween.to = 0.0f;
        // From alpha 0.25 with m_fade_time 2, the fade-in lasts 0.5 s.
        tween.duration = m_fade_sprite.alpha * m_fade_time;
        tween.Play(true);
        tween.enabled = true;
        // When the tween finishes, it calls OnFinishFadeIn by name on this object.
        tween.callWhenFinished = "OnFinishFadeIn";
        tween.eventReceiver = this.gameObject;

        m_tween = tween;
    }


    private void OnFinishFadeIn()
    {
        // Hides the whole fade object once it is fully transparent.
        this.gameObject.SetActive(false);
    }
#endregion
}
