/*
 * Wraps a labelled UIToggle as one settings option. Setup assigns the caption and initial state
 * and registers OnCheck for later changes. It then calls the callback once with the initial state,
 * so the option takes effect at once. Later changes pass UIToggle.current.value, the state of the
 * toggle that raised the change.
 */
using UnityEngine;

public class OBMEREX_ModelViewer_SettingsCheckbox : MonoBehaviour
{
    public delegate void CheckCallback(bool a_isChecked);
    [SerializeField]
    private UIToggle m_checkbox;
    [SerializeField]
    private UILabel m_captionLabel;
    CheckCallback m_checkCallback;

    // Use this for initialization
    public void Setup(string a_caption, CheckCallback a_callback, bool a_isChecked)
    {
        m_captionLabel.text = a_caption;
        m_checkCallback = a_callback;
        m_checkbox.value = a_isChecked;
        m_checkbox.onChange.Add(new EventDelegate(OnCheck));
        if( m_checkCallback != null )
        {
            m_checkCallback(a_isChecked);
        }
    }
    public bool value
    {
        get { return m_checkbox.value; }
        set { m_checkbox.value = value; }
    }
    void OnCheck()
    {
        if (m_checkCallback != null)
        {
            m_checkCallback(UIToggle.current.value);
        }
    }
    void Start()
    {    
    }
    // Update is called once per frame
	void Update ()
    {
	}
}
