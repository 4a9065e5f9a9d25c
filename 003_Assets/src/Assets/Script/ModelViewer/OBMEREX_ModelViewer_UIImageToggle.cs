/*
 * A multi-state image button: each index shows the sprite of that name, and a click advances the
 * index, wrapping to 0, so two sprites cycle 0, 1, 0. SetIndex ignores out-of-range values;
 * otherwise it fires the callback even when the index is unchanged, which is how the viewer
 * applies index 0 at startup. Pressing scales the button to 1.2 over 0.1 seconds, and release
 * scales it back.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OBMEREX_ModelViewer_UIImageToggle : MonoBehaviour
{
    public delegate void ClickCallback(int a_index);
    [SerializeField]
    private UISprite m_sprite;
    [SerializeField]
    private string[] m_sprtieNameList;
    private ClickCallback m_clickCallback;
    private int m_index;

    public void SetIndex(int a_index)
    {
        if (a_index < 0 || m_sprtieNameList.Length <= a_index)
        {
            return;
        }
        m_index = a_index;
        m_sprite.spriteName = m_sprtieNameList[m_index];
        if (m_clickCallback != null)
        {
            m_clickCallback(m_index);
        }
    }
    public int GetIndex()
    {
        return m_index;
    }
    public void SetClickCallback(ClickCallback a_clickCallback)
    {
        m_clickCallback = a_clickCallback;
    }
    void OnPress(bool a_isPressed)
    {
        if (a_isPressed)
        {
            TweenScale.Begin(gameObject, 0.1f, new Vector3(1.2f, 1.2f, 1.2f));
        }
        else
        {
            TweenScale.Begin(gameObject, 0.1f, Vector3.one);
        }
    }
    void OnClick()
    {
        SetIndex((m_index + 1) % m_sprtieNameList.Length);
    }

    void Start()
    {    
    }
    // Update is called once per frame
	void Update ()
    {
	}
}
