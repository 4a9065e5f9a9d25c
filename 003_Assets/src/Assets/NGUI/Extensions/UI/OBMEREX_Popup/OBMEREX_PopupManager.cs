/*
 * Keeps opened popups in a list used as a stack: Open instantiates the popup's prefab under this
 * object and pushes it, Close pops and destroys the newest, and CloseAll repeats Close until the
 * list is empty. A popup whose stack flag is false first closes every open popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ポップアップ管理（開いた順に重ね、上から閉じる）
/// </summary>
public class OBMEREX_PopupManager : OBMEREX_SingletonMonoBehaviour<OBMEREX_PopupManager>
{
    private List<OBMEREX_Popup> m_popups = new List<OBMEREX_Popup>();

    /// <summary>
    /// プレファブから開く（重ねない指定なら開いているものを閉じてから）
    /// </summary>
    public OBMEREX_Popup Open(OBMEREX_Popup _popup, OBMEREX_PopupOpenMode _mode)
    {
        if (!_popup.stack)
        {
            CloseAll();
        }

        GameObject go = (GameObject)Instantiate(_popup.prefab);
        go.transform.parent = transform;
        _popup.controller = go.GetComponent<OBMEREX_PopupController>();
        m_popups.Add(_popup);

        if (_popup.controller != null)
        {
            _popup.controller.PlayOpenAnimation();
        }
        if (_popup.animFinished != null)
        {
            // Called right after the open animation starts, with false meaning open; Close passes
            // true.
            _popup.animFinished(_popup, false);
        }
        return _popup;
    }

    /// <summary>
    /// 一番上を閉じる
    /// </summary>
    public void Close()
    {
        if (m_popups.Count == 0)
        {
            return;
        }

        OBMEREX_Popup popup = m_popups[m_popups.Count - 1];
        // Popped before the callback runs, so the list no longer holds this popup when
        // animFinished or Clear is called.
        m_popups.RemoveAt(m_popups.Count - 1);

        if (popup.controller != null)
        {
            popup.controller.PlayCloseAnimation();
            Destroy(popup.controller.gameObject);
        }
        if (popup.animFinished != null)
        {
            popup.animFinished(popup, true);
        }
        popup.Clear();
    }

    /// <summary>
    /// 全部閉じる
    /// </summary>
    public void CloseAll()
    {
        while (m_popups.Count > 0)
        {
            Close();
        }
    }
}
