/*
 * Each update sets the attached UIWidget's color by tweening the R, G, B and A channels separately
 * from From to To; it does nothing when there is no UIWidget.
 */
using UnityEngine;

/// <summary>
/// ウィジェットの色をFromからToへ
/// </summary>
public class SpriteTweenColor : SpriteTween
{
    public Color From = Color.white;
    public Color To = Color.white;

    protected override void OnUpdate()
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        widget.color = new Color(tween(time, duration, From.r, To.r), tween(time, duration, From.g, To.g),
            tween(time, duration, From.b, To.b), tween(time, duration, From.a, To.a));
    }
}
