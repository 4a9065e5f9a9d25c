/*
 * Overrides Start so that, at startup, the button only runs SetListObject from its base class.
 */
using UnityEngine;

public class ButtonEffectMetal : ButtonEffectBase {

    public override void Start()
    {
        SetListObject();
    }

    private void SetPushAnimation(){
    }
}
