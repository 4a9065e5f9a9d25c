/*
 * Makes one entry in the model picker: Setup stores the prefab path and shows its file name, and a
 * click passes the path to the callback. All entries share one static current selection; each
 * entry checks it every frame and turns yellow when it is current and white otherwise, recoloring
 * only on change.
 */
using UnityEngine;

public class OBMEREX_ModelViewer_ModelSelection : MonoBehaviour
{
    public delegate void SelectCallback(string a_modelPath);

    [SerializeField]
    private UILabel m_modelNameLabel;

    private string m_modelPath;
    private SelectCallback m_selectCallback;
    static private OBMEREX_ModelViewer_ModelSelection s_currentSelection = null;
    private bool m_isSelected = false;

    // Use this for initialization
    public void Setup(string a_modelPath, SelectCallback a_selectCallback)
    {
        m_modelPath = a_modelPath;
        m_modelNameLabel.text = System.IO.Path.GetFileName(a_modelPath);
        m_selectCallback = a_selectCallback;
    }
    void Start()
    {    
    }
    // Update is called once per frame
	void Update ()
    {
        bool isSelected = (s_currentSelection == this);
        if (isSelected != m_isSelected)
        {
            m_modelNameLabel.color = (isSelected ? Color.yellow : Color.white);
            m_isSelected = isSelected;
        }
	}
    void OnClick()
    {
        if (m_selectCallback != null)
        {
            m_selectCallback(m_modelPath);
            s_currentSelection = this;
        }
    }
}
