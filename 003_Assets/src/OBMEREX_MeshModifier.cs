using UnityEngine;

/// <summary>
/// メッシュの描画パラメータ（UVのずらし）を持つ
/// </summary>
public class OBMEREX_MeshModifier : MonoBehaviour
{
  public Vector2 m_uvOffset = Vector2.zero;
}
