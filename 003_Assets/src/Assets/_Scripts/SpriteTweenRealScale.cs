/*
 * Each update sets localScale by tweening x, y and z separately from From to To; both default to
 * one.
 */
using UnityEngine;

/// <summary>
/// ローカルスケールをFromからToへ（実寸の倍率）
/// </summary>
public class SpriteTweenRealScale : SpriteTween
{
    public Vector3 From = Vector3.one;
    public Vector3 To = Vector3.one;

    protected override void OnUpdate()
    {
        transform.localScale = new Vector3(tween(time, duration, From.x, To.x), tween(time, duration, From.y, To.y),
            tween(time, duration, From.z, To.z));
    }
}
