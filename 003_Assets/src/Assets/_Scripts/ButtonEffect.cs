/*
 * Scales the object up slightly while it is pressed and back to normal on release, using two tween
 * components it adds to itself in Awake. OnPress switches between them, disabling the opposite
 * tween before starting its own. OnEnable stops both tweens and resets the scale to 1, so a
 * re-enabled button starts from rest.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour {

    SpriteTweenRealScale tweenPress;
    SpriteTweenRealScale tweenRelease;
    /// <summary>
    /// Read only in Awake, so changing it afterwards does not affect the tweens' targets.
    /// </summary>
    public float toSize = 1.05f;
    // Use this for initialization
	void Awake()
    {
        tweenPress = gameObject.AddComponent<SpriteTweenRealScale>();
        tweenPress.ignoreTimeScale = true;
        // Only the press tween sets an easing type; the release tween keeps the component's
        // default.
        tweenPress.tweenType = SpriteTween.TWEENTYPE.EASEIN_QUAD;
        tweenPress.duration = 0.2f;
        tweenPress.From = new Vector3(1f, 1f, 1f);
        tweenPress.To = new Vector3(toSize, toSize, 1f);
        tweenPress.enabled = false;
        tweenPress.autoPlay = false;

        tweenRelease = gameObject.AddComponent<SpriteTweenRealScale>();
        tweenRelease.ignoreTimeScale = true;
        tweenRelease.duration = 0.2f;
        tweenRelease.From = new Vector3(toSize, toSize, 1f);
        tweenRelease.To = new Vector3(1f, 1f, 1f);
        tweenRelease.enabled = false;
        tweenRelease.autoPlay = false;
    }

    void OnEnable(){
        tweenPress.enabled = false;
        tweenRelease.enabled = false;
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }
	
    void OnPress(bool press)
    {
        if (press)
        {
            tweenRelease.enabled = false;
            // A press tween that is already enabled is left running, so a repeated press of true
            // does not restart it.
            if (tweenPress.enabled)
            {

            }
            else
            {
                tweenPress.enabled = true;
                tweenPress.Play();                
            }
        }
        else
        {
            tweenPress.enabled = false;
            if (tweenRelease.enabled)
            {

            }
            else
            {
                tweenRelease.enabled = true;
                tweenRelease.Play();
            }
        }
    }
}
