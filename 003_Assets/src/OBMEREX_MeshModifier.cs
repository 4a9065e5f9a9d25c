/*
 * Each LateUpdate rebuilds the vertices, UVs and colors of the mesh on the same object from copies
 * of its original data, scaling the vertices, transforming the UVs and filling one color. Keeping
 * the originals stops the changes from compounding frame to frame. Nothing happens without a
 * MeshFilter. The setters only store values, and the next LateUpdate applies them.
 */
using UnityEngine;

/// <summary>
/// メッシュの描画パラメータ（UVのずらし・拡縮、頂点カラー、頂点の拡縮）を持ち、毎フレーム同じオブジェクトのメッシュに反映する
/// </summary>
public class OBMEREX_MeshModifier : MonoBehaviour
{
  public Vector2 m_uvOffset = Vector2.zero;
  public Vector2 m_uvScale = Vector2.one;
  public Color m_color = Color.white;
  public Vector3 m_scale = Vector3.one;

  Mesh m_mesh;
  Vector3[] m_baseVertices;
  Vector2[] m_baseUV;

  public void SetColor(Color a_color)
  {
    m_color = a_color;
  }

  public void SetScale(Vector3 a_scale)
  {
    m_scale = a_scale;
  }

  public void SetUVOffsetScale(Vector2 a_offset, Vector2 a_scale)
  {
    m_uvOffset = a_offset;
    m_uvScale = a_scale;
  }

  void LateUpdate()
  {
    MeshFilter filter = GetComponent<MeshFilter>();
    if (filter == null) return;

    // 元のメッシュの頂点とUVを覚えておき、それを基に毎回作り直す
    if (m_mesh == null || filter.sharedMesh != m_mesh)
    {
      // MeshFilter.mesh gives an instance copy, so shared assets are not altered. After that,
      // sharedMesh equals m_mesh, and only a newly assigned mesh triggers another capture.
      m_mesh = filter.mesh;
      m_baseVertices = m_mesh.vertices;
      m_baseUV = m_mesh.uv;
    }

    Vector3[] vertices = new Vector3[m_baseVertices.Length];
    Color[] colors = new Color[m_baseVertices.Length];
    for (int i = 0; i < vertices.Length; i++)
    {
      // Scales each axis about the mesh's local origin, not its center.
      vertices[i] = Vector3.Scale(m_baseVertices[i], m_scale);
      colors[i] = m_color;
    }

    Vector2[] uv = new Vector2[m_baseUV.Length];
    for (int i = 0; i < uv.Length; i++)
    {
      // Worked example: UV (0.5, 0.5) with scale (2, 1) and offset (0.1, 0) becomes (1.1, 0.5).
      uv[i] = new Vector2(m_baseUV[i].x * m_uvScale.x + m_uvOffset.x, m_baseUV[i].y * m_uvScale.y + m_uvOffset.y);
    }

    m_mesh.vertices = vertices;
    m_mesh.uv = uv;
    m_mesh.colors = colors;
  }
}
