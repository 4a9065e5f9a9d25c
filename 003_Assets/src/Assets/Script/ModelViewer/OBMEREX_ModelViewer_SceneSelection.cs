/*
 * Makes one entry in the scene picker: Setup stores the scene name and shows its icon, and a click
 * hands the entry itself to the callback, which reads the name back through GetSceneName.
 */
using UnityEngine;

public class OBMEREX_ModelViewer_SceneSelection : MonoBehaviour
{
    public delegate void SelectCallback(OBMEREX_ModelViewer_SceneSelection a_selection);
    
    [SerializeField]
    private UITexture m_icon;

    private string m_sceneName;
    private SelectCallback m_selectCallback;

    // Use this for initialization
    public void Setup(string a_sceneName, Texture2D a_sceneIcon, SelectCallback a_selectCallback)
    {
        m_sceneName = a_sceneName;
        m_icon.mainTexture = a_sceneIcon;
        m_selectCallback = a_selectCallback;
    }
    public string GetSceneName()
    {
        return m_sceneName;
    }
    void Start()
    {    
    }
    // Update is called once per frame
	void Update ()
    {
	}
    void OnClick()
    {
        if (m_selectCallback != null)
        {
            m_selectCallback(this);
        }
    }
}
