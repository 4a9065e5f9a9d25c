/*
 * Builds a ribbon mesh along a path from nodes pushed in through AddNode, kept in a fixed-size
 * ring buffer of m_nodeNum entries where each new node overwrites the oldest slot. AddNode
 * throttles input by m_interval, accumulates the distance travelled and sets m_hasChanged when a
 * change could affect visible geometry. LateUpdate then rebuilds the whole mesh, walking from the
 * newest node to the oldest. Each node becomes a pair of vertices whose alpha is its intensity,
 * and runs of zero-intensity nodes leave gaps in the strip. Awake must run before AddNode, since
 * it allocates the buffer and the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 軌跡を表示するRenderer
/// </summary>
[AddComponentMenu("OBMEREX/Utility/TracksRenderer")]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class OBMEREX_TracksRenderer : MonoBehaviour {
  /// <summary>
  /// 軌跡のノード
  /// </summary>
  class Node
  {
    /// <summary>
    /// Per-node data: intensity also decides whether a node is drawn, and distance is the running
    /// path length when the node was added.
    /// </summary>
    public Vector3 position;
    public Vector3 direction;
    public Vector3 normal;
    public float distance;
    public float intensity;
  }


  #region variable----

  /// <summary>
  /// 軌跡の幅
  /// </summary>
  [SerializeField]
  float m_tracksWidth = 0.1f;


  /// <summary>
  /// ノードの追加間隔
  /// </summary>
  /// <remarks>
  /// それぞれのノードが、各フレームで生成されると
  /// 軌跡が途切れ途切れになってしまうため、
  /// 一定の感覚でノードを追加するように制御する
  /// </remarks>
  [SerializeField]
  float m_interval = 0.02f;

  /// <summary>
  /// ノードの追加間隔、最後に行った時刻
  /// </summary>
  float m_lastAddNodeTime = 0f;

  /// <summary>
  /// 軌跡の生成毎の繰り返し距離
  /// </summary>
  [SerializeField]
  float m_repeatDistance = 0.5f;

  /// <summary>
  /// ノードの数
  /// </summary>
  [SerializeField]
  int m_nodeNum = 64;

  /// <summary>
  /// ノードリスト
  /// </summary>
  Node[] m_nodeList;

  /// <summary>
  /// 直前ノード
  /// </summary>
  Node m_prevNode = null;

  /// <summary>
  /// 距離
  /// </summary>
  float m_distance = 0f;

  /// <summary>
  /// ノードの数
  /// </summary>
  int m_nodeCount = 0;

  /// <summary>
  /// 変更があるかどうか
  /// </summary>
  bool m_hasChanged = false;

  /// <summary>
  /// メッシュ
  /// </summary>
  Mesh m_mesh;
  #endregion variable



  #region method----

  /// <summary>
  /// ノードを追加する
  /// </summary>
  public void AddNode(Vector3 a_position, Vector3 a_direction, Vector3 a_normal, float a_intensity)
  {
    // 追加間隔に満たない間は生成をキャンセルする
    if (Time.time - m_lastAddNodeTime < m_interval)
    {
      return;
    }

    // 0以上に設定する
    a_intensity = Mathf.Max(a_intensity, 0f);

    // 直前ノードがある場合
    if (m_prevNode != null)
    {
      // A rebuild is needed if the new node or the previous one is visible, or if the slot about
      // to be overwritten (the oldest) or the one after it (the new tail) is visible. This is
      // skipped on the first node, so a single node never triggers a rebuild.
      m_hasChanged = (a_intensity > 0f || m_prevNode.intensity > 0f
        || m_nodeList[m_nodeCount % m_nodeList.Length].intensity > 0f
        || m_nodeList[(m_nodeCount + 1) % m_nodeList.Length].intensity > 0f);
      // The running length feeds the V texture coordinate; for example, steps of 0.2 and then 0.3
      // store distances 0.2 and 0.5.
      m_distance += (a_position - m_prevNode.position).magnitude;
    }

    // ノードのインデックスを取得
    var index = m_nodeCount % m_nodeList.Length;

    // ノードを更新
    m_nodeList[index].position = a_position;
    m_nodeList[index].direction = a_direction;
    m_nodeList[index].normal = a_normal;
    m_nodeList[index].distance = m_distance;
    m_nodeList[index].intensity = a_intensity;

    // 直前のノードに登録
    m_prevNode = m_nodeList[index];

    // ノードのカウント数を更新
    m_nodeCount++;

    ///////////////////////////////////////////////////////////
    // 生成した時刻を取得する
    ///////////////////////////////////////////////////////////
    m_lastAddNodeTime = Time.time;
  }


  /// <summary>
  /// Awake
  /// </summary>
  void Awake()
  {
    // ノードリストを伸長
    m_nodeList = new Node[m_nodeNum];

    // ノードを生成
    for (var i = 0; i < m_nodeList.Length; i++)
    {
      m_nodeList[i] = new Node();
    }

    // メッシュフィルター
    var meshFilter = GetComponent<MeshFilter>();

    // 新規でメッシュを生成する
    meshFilter.mesh = new Mesh();
    m_mesh = meshFilter.mesh;
  }

  /// <summary>
  /// LateUpdate
  /// </summary>
  void LateUpdate()
  {
    // 変化がなければ早々に抜ける
    if (m_hasChanged == false)
    {
      return;
    }

    // ノードの最大数を取得する
    var nodeCount = Mathf.Min(m_nodeCount, m_nodeList.Length);
    // A strip needs at least two nodes.
    if (nodeCount < 2)
    {
      return;
    }

    // 各種作業用のリスト
    var vertices = new List<Vector3>();
    var colors = new List<Color>();
    var uvs = new List<Vector2>();
    var triangles = new List<int>();

    // ノードの先頭を取得
    var headNode = m_nodeList[m_nodeCount % m_nodeList.Length];

    // ノードの一つ前を保存しておく変数
    // ※最初はダミーの情報を入力しておく
    var prevNode = new Node()
    {
      position = headNode.position,
      direction = headNode.direction,
      normal = headNode.normal,
    };

    // ノード数分ループ
    for (var r = 1; r <= nodeCount; r++)
    {
      // r=1 is the newest node. With 64 slots and m_nodeCount 70, the index runs from 5 back to 6,
      // the oldest. It never goes negative because r never exceeds m_nodeCount.
      var index = (m_nodeCount - r) % m_nodeList.Length;
      var node = m_nodeList[index];

      // データが入っているか、直前のデータが入っていると
      if (node.intensity > 0f || prevNode.intensity > 0f)
      {
        // 直前がなければ直前のデータに同じものを入れる
        if (prevNode.intensity == 0f)
        {
          // Opening a visible run emits the previous node's pair so the first quad starts from it.
          // On r=1 this is the dummy, which copies the slot at m_nodeCount % length (the oldest
          // node once the buffer is full) with zero intensity.
          AddVertex(prevNode, vertices, colors, uvs);
        }

        // 入力データ登録
        AddVertex(node, vertices, colors, uvs);

        // 入力データ数が2以上あれば、トライアングルも生成
        if (r > 1)
        {
          // Vertices count-4 and count-3 are the previous pair and count-2 and count-1 the current
          // pair; these two triangles form the quad between them.
          triangles.Add(vertices.Count - 3);
          triangles.Add(vertices.Count - 4);
          triangles.Add(vertices.Count - 2);
          triangles.Add(vertices.Count - 3);
          triangles.Add(vertices.Count - 2);
          triangles.Add(vertices.Count - 1);
        }
      }

      // 終端ノードの初片付けようにローカル変数に保存しておく。
      prevNode = node;
    }

    // 生成結果をメッシュに渡す
    m_mesh.Clear();
    m_mesh.vertices = vertices.ToArray();
    m_mesh.colors = colors.ToArray();
    m_mesh.uv = uvs.ToArray();
    m_mesh.RecalculateNormals();
    // Triangles are assigned after the vertex arrays because their indices must refer to vertices
    // already on the mesh.
    m_mesh.triangles = triangles.ToArray();
  }

  /// <summary>
  /// 頂点生成
  /// </summary>
  void AddVertex(Node a_node, List<Vector3> a_vertices, List<Color> a_colors, List<Vector2> a_uvs)
  {
    // The offset is perpendicular to both direction and normal; for perpendicular unit vectors the
    // strip spans twice m_tracksWidth.
    var delta = Vector3.Cross(a_node.direction, a_node.normal) * m_tracksWidth;
    a_vertices.Add(a_node.position - delta);
    a_vertices.Add(a_node.position + delta);

    // Alpha carries the node's intensity, shared by both vertices of the pair.
    a_colors.Add(new Color(1f, 1f, 1f, a_node.intensity));
    a_colors.Add(new Color(1f, 1f, 1f, a_node.intensity));

    // V grows by one per m_repeatDistance of travel, so distance 1.25 with 0.5 gives v=2.5; U is 0
    // on one edge and 1 on the other.
    var v = a_node.distance / m_repeatDistance;
    a_uvs.Add(new Vector2(0f, v));
    a_uvs.Add(new Vector2(1f, v));
  }
  #endregion method
}
