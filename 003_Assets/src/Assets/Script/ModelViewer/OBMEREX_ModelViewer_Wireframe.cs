/*
 * Turns GL.wireframe on just before the camera it sits on renders and off just after, so only that
 * camera draws in wireframe; enabling or disabling the component switches the mode.
 */
using UnityEngine;

public class OBMEREX_ModelViewer_Wireframe : MonoBehaviour
{
    public OBMEREX_ModelViewer_Wireframe()
    {
    }

    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    //-----------------------------------------------------
    //OnPreRender
    //-----------------------------------------------------
    void OnPreRender()
    {
        GL.wireframe = true;
    }

    //-----------------------------------------------------
    //OnPostRender
    //-----------------------------------------------------
    void OnPostRender()
    {
        GL.wireframe = false;
    }
}
