/*
 * Toggles one UI object found under the UI root: the constructor looks it up by path when none is
 * given and hides it at once, and Play and Stop only change its active flag.
 */
using UnityEngine;

public class UIBattlePinchAnimation
{
    private static readonly string ROOT_OBJECT_PATH = "UIRoot/Battle_Hinshi";

    private GameObject m_RootObject;

    public UIBattlePinchAnimation(GameObject i_root)
    {
        m_RootObject = i_root;
        if (m_RootObject == null)
        {
            m_RootObject = GameObject.Find(ROOT_OBJECT_PATH);
        }

        Stop();
    }

    public void Play()
    {
        m_RootObject.SetActive(true);
    }

    public void Stop()
    {
        m_RootObject.SetActive(false);
    }
}
