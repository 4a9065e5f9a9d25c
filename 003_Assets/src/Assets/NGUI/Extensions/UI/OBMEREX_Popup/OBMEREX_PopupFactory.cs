/*
 * Singleton front end that passes popup open and close requests to OBMEREX_PopupManager, using
 * Normal mode when none is given. The overloads that take an array of actions open the popup, then
 * bind action i to button i of its controller, so the array order must match the prefab's button
 * order. OpenPopupTest builds a popup from the first inspector prefab and binds two empty
 * handlers.
 */
using System;
using UnityEngine;



/// <summary>
/// ポップアップファクトリー
/// </summary>
public class OBMEREX_PopupFactory : OBMEREX_SingletonMonoBehaviour<OBMEREX_PopupFactory>
{
    [SerializeField]
    protected GameObject[] m_prefabs;

    public virtual OBMEREX_Popup Open(OBMEREX_Popup _popup)
    {
        return OBMEREX_PopupManager.Instance.Open(_popup, OBMEREX_PopupOpenMode.Normal);
    }

    public virtual OBMEREX_Popup Open(OBMEREX_Popup _popup,OBMEREX_PopupOpenMode _mode)
    {
        return OBMEREX_PopupManager.Instance.Open(_popup, _mode);
    }


    public virtual OBMEREX_Popup Open(OBMEREX_Popup _popup,System.Action[] _buttonCallbacks)
    {
        return Open(_popup, OBMEREX_PopupOpenMode.Normal, _buttonCallbacks);
    }

    public virtual OBMEREX_Popup Open(OBMEREX_Popup _popup,OBMEREX_PopupOpenMode _mode, System.Action[] _buttonCallbacks)
    {
        OBMEREX_Popup popup =  Open(_popup, _mode);

        // The returned popup and the callback array must be non-null; callbacks are skipped when
        // the popup has no controller. Actions beyond the button count all attach to the last
        // button, since AddCallBack clamps the index.
        if (popup.controller != null)
        {
            for (int i = 0; i < _buttonCallbacks.Length; i++)
            {
                //コールバック追加
                popup.controller.AddCallBack(_buttonCallbacks[i], i);
            }
        }

        return popup;
    }

    public virtual void Close()
    {
        OBMEREX_PopupManager.Instance.Close();
    }


    public virtual void CloseAll()
    {
        OBMEREX_PopupManager.Instance.CloseAll();
    }

#region Test

    public OBMEREX_Popup OpenPopupTest(OBMEREX_Popup.OnAnimFinished _finishAnimCallback , bool _forceClose, bool _stack)
    {
        // m_prefabs must hold at least one prefab.
        OBMEREX_Popup popup = new OBMEREX_Popup(m_prefabs[0]);
        popup.animFinished = _finishAnimCallback;
        popup.forceClose = _forceClose;
        popup.stack = _stack;

        popup = OBMEREX_PopupManager.Instance.Open(popup, OBMEREX_PopupOpenMode.Normal);

        if(popup.controller != null)
        {
            popup.controller.AddCallBack(OnBtnLeft_Test,0);
            popup.controller.AddCallBack(OnBtnRigth_Test, 1);
        }
        return popup;
    }

    void OnBtnLeft_Test()
    {
    }

    void OnBtnRigth_Test()
    {
    }
#endregion
}
