/*
 * Replays this GameObject's UITweeners on each re-enable. Start caches them, OnDisable rewinds
 * each one to its beginning, and OnEnable plays each one forward again. The first OnEnable runs
 * before Start, so the null check makes it do nothing.
 */
using UnityEngine;
 
//非アクティブにすると設定値がリセットされてしまうため、有効にしたときに再度アニメーションを実行するために
//起動時にUITweenerを取得する
public class RecycleTween : MonoBehaviour
{
 
    private UITweener[] tweens;
    void Start()
    {
        tweens = GetComponents<UITweener>();
    }

    void OnEnable()
    {
        if (tweens == null)
            return;

        foreach (UITweener tween in tweens)
        {
            tween.Play(true);
        }
    }
    void OnDisable()
    {
        if (tweens == null)
            return;

        foreach (UITweener tween in tweens)
        {
            tween.ResetToBeginning();
        }
    }

    void Update()
    {
    }
}
