/*
 * Plays a sound through OBMEREX_AudioManager when NGUI sends hover, press, click or select
 * messages, with the Trigger field choosing which one counts. Hover and press share one flag that
 * drops repeated notices of the same state. Controller selection is routed through the hover
 * handler. Play fires the sound from code, as the Custom trigger needs.
 */
using UnityEngine;

/// <summary>
/// このスクリプトをコンポーネントに設定すると、NGUIの各アクション時に効果音を鳴らす。
/// </summary>
[AddComponentMenu("OBMEREX/System/Audio/PlaySound")]
public class OBMEREX_UIPlaySound : MonoBehaviour 
{
	public enum Trigger
	{
		OnClick,		//< マウスを離したとき
		OnMouseOver,	//< マウスポインタをのせたとき
		OnMouseOut,		//< マウスポインタを離したとき
		OnPress,		//< マウスボタンを押したとき
		OnRelease,		//< マウスボタンを離したとき
		Custom,			//< カスタム
	}
	
	// 効果音のID
	public string audioId;
	public Trigger trigger = Trigger.OnClick;
	
	/// <summary>
	/// Last hover or press state seen; it is updated only for the OnMouseOver or OnPress trigger,
	/// so two true messages in a row play once.
	/// </summary>
	private bool mIsOver = false;

	/// <summary>
    /// マウスポインタが出入りした時
    /// </summary>
    void OnHover (bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

        // 有効ならば
		if (enabled)
		{
            // マウスポインタが乗った時に効果音を指定して、マウスポインタが乗ってきたら
            // マウスポインタが離れた時に効果音を指定して、マウスポインタが離れたら
            if (isOver && trigger == Trigger.OnMouseOver ||
				!isOver && trigger == Trigger.OnMouseOut)
            {
                // 再生
                OBMEREX_AudioManager.Play(audioId);
            }
		}
	}

    /// <summary>
    /// マウスボタンを操作した時
    /// </summary>
    void OnPress (bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			// Reuses the hover flag; only the OnPress trigger reaches this check.
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}
		
		if (enabled)
		{
			if (isPressed && trigger == Trigger.OnPress ||
				!isPressed && trigger == Trigger.OnRelease)
            {
                // 再生
                OBMEREX_AudioManager.Play(audioId);
            }
		}
	}

    /// <summary>
    /// ボタンをクリックした時
    /// </summary>
    void OnClick ()
	{
        // 有効ならば
        if (enabled && trigger == Trigger.OnClick)
        {
            OBMEREX_AudioManager.Play(audioId);
        }
	}

	void OnSelect(bool isSelected)
	{
		// 選択解除時、またはコントローラで選択したなら
		if (enabled)
		{
			// Deselection always forwards as a hover-out; selection counts as a hover-in only
			// under controller input, so mouse selection does not raise the hover sound.
			if( isSelected == false || 
				UICamera.currentScheme == UICamera.ControlScheme.Controller )
			{
				OnHover( isSelected ) ;
			}
		}
	}


    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        OBMEREX_AudioManager.Play(audioId);
    }
}
