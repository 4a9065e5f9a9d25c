/*
 * Replays this GameObject's SpriteTweens on each re-enable: Start caches them, then OnEnable
 * enables each one and sends it "Start" so it runs again. The first OnEnable comes before Start,
 * so the null check skips it.
 */
using UnityEngine;
 
//非アクティブにすると設定値がリセットされてしまうため、有効にしたときに再度アニメーションを実行するために
//呼び出し
public class RecycleSpriteTween : MonoBehaviour
{
    SpriteTween[] tweens;
    void Start()
    {
        tweens = GetComponents<SpriteTween>();
    }

    void OnEnable()
    {
        if (tweens == null)
            return;

        foreach (SpriteTween tween in tweens)
        {
            tween.enabled = true;
            tween.SendMessage("Start");
        }
    }

}
