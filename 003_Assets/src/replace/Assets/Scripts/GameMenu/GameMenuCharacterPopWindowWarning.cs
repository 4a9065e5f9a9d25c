/*
 * Popup window subclass whose Start and Update methods do nothing.
 */
using UnityEngine;

namespace GameMenu
{
    public class GameMenuCharacterPopWindowWarning : Evac_PopupWindow
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
