/*
 * Every frame, in edit mode too, passes the projector's world facing direction to its material as
 * _Direction.
 */
using UnityEngine;

//--------------------------------------
//  class
//--------------------------------------
[AddComponentMenu("BCR/TPS/TPS_Projector")]
[RequireComponent(typeof(Projector))]
[ExecuteInEditMode]
public class BCR_TPS_Projector : MonoBehaviour
{
    public Projector    m_projector;

    //-------------------------------------
    //  開始処理
    //-------------------------------------
    void Start()
    {
        if(m_projector == null)
        {
            // The fallback uses the Projector that RequireComponent guarantees on this object.
            m_projector = GetComponent<Projector>();
        }
    }

    //-------------------------------------
    //  更新処理
    //-------------------------------------
    void Update()
    {
        if(m_projector == null)
        {
            return;
        }

        if(m_projector.material == null)
        {
            return;
        }

        // The Vector4 narrows to a Vector3 for rotation and widens back with w = 0. The result is
        // the local forward axis in world space, with w = 0.
        Vector4 projectDirection = transform.rotation * new Vector4(0,0,1,1);

        m_projector.material.SetVector("_Direction", projectDirection);
    }
}
