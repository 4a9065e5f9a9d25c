/*
 * Each update sets localPosition by tweening x, y and z separately from From to To with the base
 * class's tween.
 */
using UnityEngine;

/// <summary>
/// ローカル位置をFromからToへ
/// </summary>
public class SpriteTweenPosition : SpriteTween
{
    public Vector3 From = Vector3.zero;
    public Vector3 To = Vector3.zero;

    protected override void OnUpdate()
    {
        transform.localPosition = new Vector3(tween(time, duration, From.x, To.x), tween(time, duration, From.y, To.y),
            tween(time, duration, From.z, To.z));
    }
}
