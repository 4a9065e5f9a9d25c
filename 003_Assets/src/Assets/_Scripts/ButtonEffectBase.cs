/*
 * A MonoBehaviour base for UI buttons that plays tween effects through a small state machine
 * driven by press, drag and click callbacks. SetListObject must run first: it clones the
 * inspector-assigned template tweens into new components and groups them into one list per state.
 * Input callbacks only change State. Each Update plays a state's list when the state changes, then
 * moves CANSEL to WAIT and OK to CLICKEND once that state's tweens stop playing, and reports the
 * finished click to GlobalDataManager. SetDisable stops all of this and tints the button grey
 * until it is re-enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonEffectBase : MonoBehaviour
{
    /// <summary>
    /// When true, Update skips all state handling and re-applies the grey tint every frame.
    /// </summary>
    protected bool m_Disable = false;
    protected UISprite sp;
    public string TargetTransform;
    public string TargetGlobalGameObject;
    /// <summary>
    /// Selects which objects receive the color tweens: every direct child when true, otherwise the
    /// names in TargetTransform, then in TargetGlobalGameObject, then this object. Multiple names
    /// are separated by ';'.
    /// </summary>
    public bool AllTarget = false;
    /// <summary>
    /// Extra color tween used only to force a flat grey or white tint. AppendGameObjectColor
    /// overwrites it for each target, so the last target processed keeps it.
    /// </summary>
    public SpriteTweenColor ColorPowerAnim;

    //アニメーション一覧
    public SpriteTweenRealScale ScaleAnimationForWait;
    public SpriteTweenRealScale ScaleAnimationForPush;
    public SpriteTweenRealScale ScaleAnimationForCansel;
    public SpriteTweenRealScale ScaleAnimationForOn;
    public SpriteTweenRealScale ScaleAnimationForClickEnd;

    public SpriteTweenColor ColorAnimationForWait;
    public SpriteTweenColor ColorAnimationForPush;
    public SpriteTweenColor ColorAnimationForCansel;
    public SpriteTweenColor ColorAnimationForOn;
    public SpriteTweenColor ColorAnimationForClickEnd;

    public SpriteTweenPosition PostionAnimationForWait;
    public SpriteTweenPosition PostionAnimationForPush;
    public SpriteTweenPosition PostionAnimationForCansel;
    public SpriteTweenPosition PostionAnimationForOn;
    public SpriteTweenPosition PostionAnimationForClickEnd;
    /// <summary>
    /// Starting with State and OldState both CLICKEND makes the first UpdateStatusControl see them
    /// as equal, clear the click flag and move to WAIT. The next frame then plays the wait list.
    /// </summary>
    protected ButtonEffectState State = ButtonEffectState.CLICKEND;
    protected ButtonEffectState OldState = ButtonEffectState.CLICKEND;
    /// <summary>
    /// Filled by SetListObject with cloned components, never the templates themselves. A state with
    /// no templates gets an empty list.
    /// </summary>
    protected List<SpriteTween> WaitAnimList = new List<SpriteTween>();
    protected List<SpriteTween> PushAnimList = new List<SpriteTween>();
    protected List<SpriteTween> CanselAnimList = new List<SpriteTween>();
    protected List<SpriteTween> OnAnimList = new List<SpriteTween>();
    protected List<SpriteTween> ClickEndAnimList = new List<SpriteTween>();
    public void Awake()
    {
    }

    public virtual void Start()
    {
    }
    //行列計算
    private Vector3 MulVec3(Vector3 VecA, Vector3 VecB)
    {
        Vector3 Ret = new Vector3();
        Ret.x = VecA.x * VecB.x;
        Ret.y = VecA.y * VecB.y;
        Ret.z = VecA.z * VecB.z;
        return (Ret);
    }
    //パラメータ引き継ぎ
    protected void ScaleParamCopy(ref SpriteTweenRealScale Dest, SpriteTweenRealScale Copy, GameObject Base)
    {
        Dest.ignoreTimeScale = Copy.ignoreTimeScale;
        Dest.tweenType = Copy.tweenType;
        Dest.duration = Copy.duration;
        // Template From/To are treated as factors of the object's scale at setup time. A template
        // of 1 to 0.9 on an object scaled 2 animates from 2 to 1.8.
        Dest.From = MulVec3(Copy.From, Base.transform.localScale);
        Dest.To = MulVec3(Copy.To, Base.transform.localScale);
        Dest.enabled = Copy.enabled;
        Dest.autoPlay = Copy.autoPlay;
    }
    protected void ColorParamCopy(ref SpriteTweenColor Dest, SpriteTweenColor Copy)
    {
        Dest.ignoreTimeScale = Copy.ignoreTimeScale;
        Dest.tweenType = Copy.tweenType;
        Dest.duration = Copy.duration;
        Dest.From = Copy.From;
        Dest.To = Copy.To;
        Dest.enabled = Copy.enabled;
        Dest.autoPlay = Copy.autoPlay;
    }
    //必要なアニメーション用オブジェクトの生成
    protected void SetListObject()
    {
        //AnimObj以下のアニメーションスクリプトに参照したいので、直下のClipSpriteから参照する。
        sp = gameObject.GetComponentInChildren<UISprite>();

        //Wait
        AppendGameObjectScale(ref WaitAnimList, ScaleAnimationForWait);
        AppendGameObjectColor(ref WaitAnimList, ColorAnimationForWait);
        AppendGameObjectPostion(ref WaitAnimList, PostionAnimationForWait);

        //Push
        AppendGameObjectScale(ref PushAnimList, ScaleAnimationForPush);
        AppendGameObjectColor(ref PushAnimList, ColorAnimationForPush);
        AppendGameObjectPostion(ref PushAnimList, PostionAnimationForPush);

        //Cansel
        AppendGameObjectScale(ref CanselAnimList, ScaleAnimationForCansel);
        AppendGameObjectColor(ref CanselAnimList, ColorAnimationForCansel);
        AppendGameObjectPostion(ref CanselAnimList, PostionAnimationForCansel);

        //On
        AppendGameObjectScale(ref OnAnimList, ScaleAnimationForOn);
        AppendGameObjectColor(ref OnAnimList, ColorAnimationForOn);
        AppendGameObjectPostion(ref OnAnimList, PostionAnimationForOn);

        //ClickEnd
        AppendGameObjectScale(ref ClickEndAnimList, ScaleAnimationForClickEnd);
        AppendGameObjectColor(ref ClickEndAnimList, ColorAnimationForClickEnd);
        AppendGameObjectPostion(ref ClickEndAnimList, PostionAnimationForClickEnd);
        // Starts the shared click flag as false, so a click is reported only after an OK animation
        // completes.
        Singleton<GlobalDataManager>.Instance.SetButtomEffectClick(false);

        // Applies the grey tint right away if SetDisable(true) was called before setup.
        DisableColorContorol();
    }
    //スケールアニメ生成
    public void AppendGameObjectScale(ref List<SpriteTween> SetList, SpriteTweenRealScale BaseObj)
    {
        // A missing template just leaves that state without a scale tween.
        if (!BaseObj)
        {
            return;
        }
        // The clone goes on this object, whatever the color target settings are.
        SpriteTweenRealScale scaleS = gameObject.AddComponent<SpriteTweenRealScale>();
        ScaleParamCopy(ref scaleS, (SpriteTweenRealScale)BaseObj, gameObject);
        SetList.Add((SpriteTween)scaleS);
    }
    //カラーアニメ生成
    public void AppendGameObjectColor(ref List<SpriteTween> SetList, SpriteTweenColor BaseObj)
    {
        if (!BaseObj)
        {
            return;
        }
        //子供達全部に適応
        if (AllTarget)
        {
            foreach (Transform Child in this.transform)
            {
                SpriteTweenColor ColorS = Child.gameObject.AddComponent<SpriteTweenColor>();
                ColorParamCopy(ref ColorS, (SpriteTweenColor)BaseObj);
                SetList.Add((SpriteTween)ColorS);
                // A second, unconfigured component per child, separate from the list entry. After
                // the loop it belongs to the last child enumerated.
                ColorPowerAnim = Child.gameObject.AddComponent<SpriteTweenColor>();
            }
        }//指定に適応
        else if (TargetTransform != string.Empty)
        {
            // Each entry is resolved with Transform.Find relative to this object, so nested paths
            // such as "Frame/Icon" work. Names that match nothing are skipped silently.
            string[] TargetTransformName = TargetTransform.Split(';');
            foreach (string Name in TargetTransformName)
            {
                Transform ChildTransform = this.transform.Find(Name);
                GameObject Child = ChildTransform != null ? ChildTransform.gameObject : null;
                if (Child != null)
                {
                    SpriteTweenColor ColorS = Child.AddComponent<SpriteTweenColor>();
                    ColorParamCopy(ref ColorS, (SpriteTweenColor)BaseObj);
                    SetList.Add((SpriteTween)ColorS);
                    ColorPowerAnim = Child.AddComponent<SpriteTweenColor>();
                }
            }
        }//指定に適応
        else if (TargetGlobalGameObject != string.Empty)
        {
            string[] TargetGlobalGameObjectName = TargetGlobalGameObject.Split(';');
            foreach (string Name in TargetGlobalGameObjectName)
            {
                // GameObject.Find searches the whole scene for active objects, not just this
                // object's children.
                GameObject Child = GameObject.Find(Name);
                if (Child != null)
                {
                    SpriteTweenColor ColorS = Child.AddComponent<SpriteTweenColor>();
                    ColorParamCopy(ref ColorS, (SpriteTweenColor)BaseObj);
                    SetList.Add((SpriteTween)ColorS);
                    ColorPowerAnim = Child.AddComponent<SpriteTweenColor>();
                }
            }
        }
        else
        {
            //ButtonBase自身に適応
            SpriteTweenColor ColorS = gameObject.AddComponent<SpriteTweenColor>();
            ColorParamCopy(ref ColorS, (SpriteTweenColor)BaseObj);
            SetList.Add((SpriteTween)ColorS);
            // Reached only when AllTarget is false and both name strings are empty.
            ColorPowerAnim = gameObject.AddComponent<SpriteTweenColor>();
        }
    }
    //ポジションアニメ生成
    public void AppendGameObjectPostion(ref List<SpriteTween> SetList, SpriteTweenPosition BaseObj)
    {
        if (!BaseObj)
        {
            return;
        }
        SpriteTweenPosition PostionS = gameObject.AddComponent<SpriteTweenPosition>();
        PostionS.ignoreTimeScale = BaseObj.ignoreTimeScale;
        PostionS.tweenType = BaseObj.tweenType;
        PostionS.duration = BaseObj.duration;
        // Unlike scale, position values are copied as they are, without using the object's current
        // transform.
        PostionS.From = BaseObj.From;
        PostionS.To = BaseObj.To;
        PostionS.enabled = BaseObj.enabled;
        PostionS.autoPlay = BaseObj.autoPlay;
        SetList.Add((SpriteTween)PostionS);
    }
    //ボタン状態設定
    protected void SetState(ButtonEffectState NextState)
    {
        State = NextState;
    }
    //ボタン状態取得
    public ButtonEffectState GetState()
    {
        return State;
    }
    //ボタン状態をチェック
    public bool IsState(ButtonEffectState Is)
    {
        return (State == Is);
    }
    //古いステートを強制設定
    protected void SetOldState(ButtonEffectState NextState)
    {
        OldState = NextState;
    }
    //古いステートを取得
    protected ButtonEffectState GetOldState()
    {
        return OldState;
    }
    //押した時
    protected void OnPress(bool press)
    {
        // A press starts PUSH only from WAIT or CANSEL. Presses during OK or CLICKEND are ignored,
        // so a new press cannot interrupt a click animation.
        if (press)
        {
            ButtonEffectState State = GetState();
            switch (State)
            {
            case ButtonEffectState.WAIT:
            case ButtonEffectState.CANSEL:
                SetState(ButtonEffectState.PUSH);
                break;
            }
        }
        else
        {
            ButtonEffectState State = GetState();
            switch (State)
            {
            // Releasing while still in PUSH cancels. OnClick can then override this with OK.
            case ButtonEffectState.PUSH:
                SetState(ButtonEffectState.CANSEL);
                break;
            }
        }
    }
    //クリック時
    private void OnClick()
    {
        // Sets OK from any state with no checks, so the click animation starts on the next Update.
        SetState(ButtonEffectState.OK);
    }
    //ドラック時
    private void OnDrag(Vector2 delta)
    {
        ButtonEffectState State = GetState();
        switch (State)
        {
        // Any drag while pushed counts as cancelling the press.
        case ButtonEffectState.PUSH:
            SetState(ButtonEffectState.CANSEL);
            break;
        }
    }
    //アニメーション実行制御
    private void UpdateAnimation()
    {
        // Lists play only on the frame a state is entered, not every frame.
        if (GetState() == GetOldState())
        {
            return;
        }
        switch (GetState())
        {
        case ButtonEffectState.WAIT:
            RunAnimation(WaitAnimList);
            break;
        case ButtonEffectState.CANSEL:
            RunAnimation(CanselAnimList);
            break;
        case ButtonEffectState.PUSH:
            RunAnimation(PushAnimList);
            break;
        case ButtonEffectState.OK:
            RunAnimation(OnAnimList);
            break;
        }
        SetOldState(GetState());
    }
    //再生アニメーション終了時にアニメ再生操作を行う
    private void UpdateStatusControl()
    {
        switch (GetState())
        {
        case ButtonEffectState.CANSEL:
            // An empty list reports not playing, so with no cancel tweens the button returns to
            // WAIT on the next frame.
            if (PlayingAnimation(CanselAnimList))
            {

            }
            else
            {
                SetState(ButtonEffectState.WAIT);
            }
            break;
        case ButtonEffectState.OK:
            if (PlayingAnimation(OnAnimList))
            {

            }
            else
            {
                // The flag is raised only after every OK tween has stopped. It is cleared again
                // when CLICKEND is handled.
                Singleton<GlobalDataManager>.Instance.SetButtomEffectClick(true);
                SetState(ButtonEffectState.CLICKEND);
            }
            break;
        case ButtonEffectState.CLICKEND:
            // On the frame CLICKEND is set, OldState is still OK. UpdateAnimation must first copy
            // CLICKEND into OldState on a later frame, so the click flag stays true for at least
            // one whole Update before the reset to WAIT.
            if (GetState() == GetOldState())//初回はスキップ
            {
                Singleton<GlobalDataManager>.Instance.SetButtomEffectClick(false);
                SetState(ButtonEffectState.WAIT);
            }
            break;
        }
    }
    //通常状態の時はグレーで色制御する
    private void DisableColorContorol()
    {
        if (m_Disable)
        {
            if (ColorPowerAnim)
            {
                ColorPowerAnim.ignoreTimeScale = true;
                ColorPowerAnim.tweenType = SpriteTween.TWEENTYPE.EASEIN_QUAD;
                // From and To are equal, so this short tween simply holds grey instead of fading.
                ColorPowerAnim.duration = 0.01f;
                ColorPowerAnim.From = new Color(0.5f, 0.5f, 0.5f, 1f);
                ColorPowerAnim.To = new Color(0.5f, 0.5f, 0.5f, 1f);
                ColorPowerAnim.enabled = true;
                ColorPowerAnim.autoPlay = true;
                ColorPowerAnim.Play();
            }
            // Forcing CLICKEND means that after re-enabling, the button goes through the normal
            // CLICKEND-to-WAIT reset instead of resuming an old press.
            SetState(ButtonEffectState.CLICKEND);
            UISprite sp = gameObject.GetComponentInChildren<UISprite>();
            if (sp != null)
            {
                // The sprite color is set directly as well, so the tint appears even without a
                // ColorPowerAnim.
                sp.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            }
        }
    }
    //通常状態になる場合は白色で色制御をもとに戻す
    private void EnableColorContorol()
    {
        // Does nothing when called while disabling, because SetDisable sets the flag first.
        if (!m_Disable)
        {
            if (ColorPowerAnim)
            {
                ColorPowerAnim.ignoreTimeScale = true;
                ColorPowerAnim.tweenType = SpriteTween.TWEENTYPE.EASEIN_QUAD;
                ColorPowerAnim.duration = 0.01f;
                ColorPowerAnim.From = new Color(1f, 1f, 1f, 1f);
                ColorPowerAnim.To = new Color(1f, 1f, 1f, 1f);
                ColorPowerAnim.enabled = true;
                ColorPowerAnim.autoPlay = true;
                ColorPowerAnim.Play();
            }
            // Puts the state machine back to CLICKEND so that the next Updates settle it into WAIT
            // and replay the wait tweens.
            SetState(ButtonEffectState.CLICKEND);
            UISprite sp = gameObject.GetComponentInChildren<UISprite>();
            if (sp != null)
            {
                sp.color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
    //アニメーション操作
    private void Update()
    {
        // Called every frame, so while disabled the grey tween is restarted and CLICKEND is forced
        // each frame.
        DisableColorContorol();
        if (!m_Disable)
        {
            UpdateAnimation();
            UpdateStatusControl();
            // Runs only while enabled, after the built-in state handling for this frame.
            UpdateOver();
        }
    }
    //実行アニメーション実行
    protected virtual void RunAnimation(List<SpriteTween> AnimList)
    {
        foreach (SpriteTween Cmp in AnimList)
        {
            // Null entries, including destroyed components, are skipped.
            if (Cmp != null)
            {
                if (!m_Disable)
                {
                    Cmp.enabled = true;
                    Cmp.Play();
                }
            }
        }
    }
    //再生中のアニメーションがあるかを調べる
    protected virtual bool PlayingAnimation(List<SpriteTween> AnimList)
    {
        // Returns true as soon as any one tween is playing. An empty or all-null list returns
        // false.
        bool Playing = false;
        foreach (SpriteTween Cmp in AnimList)
        {
            if (Cmp != null)
            {
                if (Cmp.playing)
                {
                    Playing = true;
                    break;
                }
            }
        }
        return Playing;
    }
    //継承先での何かする時用
    protected virtual void UpdateOver()
    {
    }
    //使用停止
    public void SetDisable(bool Flag)
    {
        m_Disable = Flag;
        // Only re-enabling has an immediate effect here. Disabling takes effect through
        // DisableColorContorol on the next Update.
        EnableColorContorol();
    }

}
