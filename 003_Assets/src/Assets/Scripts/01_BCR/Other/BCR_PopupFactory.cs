/*
 * Maps a popup id to its prefab, wraps the prefab in an OBMEREX_Popup that carries the caller's
 * animation-finished delegate, and passes it with the close callback to the inherited Open; all
 * three handled ids follow this same path through SearchPrefab.
 */
using UnityEngine;


public class BCR_PopupFactory : OBMEREX_PopupFactory
{
    public OBMEREX_Popup Open(BCR_PopupID _id
        , OBMEREX_Popup.OnAnimFinished _finishAnimDelegate
        , System.Action _onCloseButton)
    {
        // Stays null for any id without a case below, so callers get null back for unhandled ids.
        OBMEREX_Popup popup = null;

        switch (_id)
        {
            case BCR_PopupID.Popup003: popup = OpenPopup003(_finishAnimDelegate, _onCloseButton); break;
            case BCR_PopupID.Popup004: popup = OpenPopup004(_finishAnimDelegate, _onCloseButton); break;
            case BCR_PopupID.Popup005: popup = OpenPopup005(_finishAnimDelegate, _onCloseButton); break;
        }

        return popup;
    }

    private OBMEREX_Popup OpenPopup003(
        OBMEREX_Popup.OnAnimFinished _finishAnimDelegate
        , System.Action _onCloseButton)
    {
        GameObject prefab = SearchPrefab(BCR_PopupID.Popup003);
        OBMEREX_Popup popup = new OBMEREX_Popup(prefab);
        popup.animFinished = _finishAnimDelegate;
        // The close callback becomes the only entry of the action array given to the base Open.
        return Open(popup, new System.Action[] { _onCloseButton });
    }

    private OBMEREX_Popup OpenPopup004(
        OBMEREX_Popup.OnAnimFinished _finishAnimDelegate
        , System.Action _onCloseButton)
    {
        GameObject prefab = SearchPrefab(BCR_PopupID.Popup004);
        OBMEREX_Popup popup = new OBMEREX_Popup(prefab);
        popup.animFinished = _finishAnimDelegate;
        return Open(popup, new System.Action[] { _onCloseButton });
    }

    private OBMEREX_Popup OpenPopup005(
        OBMEREX_Popup.OnAnimFinished _finishAnimDelegate
        , System.Action _onCloseButton)
    {
        GameObject prefab = SearchPrefab(BCR_PopupID.Popup005);
        OBMEREX_Popup popup = new OBMEREX_Popup(prefab);
        popup.animFinished = _finishAnimDelegate;
        return Open(popup, new System.Action[] { _onCloseButton });
    }

    private GameObject SearchPrefab(BCR_PopupID _id)
    {
        // The enum's integer value is used directly as the index, so m_prefabs must be ordered to
        // match the BCR_PopupID values.
        return m_prefabs[(int)_id];
    }
}
