/*
 * Keeps the most recently awakened instance in a static field for other code to fetch, and clears
 * it when that instance is destroyed.
 */
using UnityEngine;

public class OBMEREX_ModelViewer_Scene : MonoBehaviour
{
    static OBMEREX_ModelViewer_Scene s_lastLoadedScene;

    static public OBMEREX_ModelViewer_Scene GetLastLoadedScene()
    {
        return s_lastLoadedScene;
    }

    void Awake()
    {
        s_lastLoadedScene = this;
    }

    // Use this for initialization
    void Start()
    {    
    }
    // Update is called once per frame
	void Update ()
    {
	}

    void OnDestroy()
    {
        // Clear only if still current, so destroying an older instance after a newer one awoke
        // keeps the newer reference.
        if (s_lastLoadedScene == this)
        {
            s_lastLoadedScene = null;
        }
    }
}
