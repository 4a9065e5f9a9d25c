/*
 * Replays an inspector-assigned list of SpriteTweens every time this object is enabled, including
 * the first time, by sending each one "Start" and then enabling it.
 */
using UnityEngine;
 
//非アクティブにすると設定値がリセットされてしまうため、有効にしたときに再度アニメーションを実行するために
//呼び出し
public class RecycleSpriteTweenList : MonoBehaviour
{
    public SpriteTween[] tweens;
    void Start()
    {
    }

    void OnEnable()
    {
        if (tweens == null)
            return;

        foreach (SpriteTween tween in tweens)
        {
            tween.SendMessage("Start");
            tween.enabled = true;
        }
    }

}
