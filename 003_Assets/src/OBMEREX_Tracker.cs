/*
 * Draws a track where this object passes close to one chosen collider. After each frame in which
 * the object has moved, it casts a ray along a fixed world direction at that collider. On a near
 * enough hit, it adds a node to the tracks renderer at the hit point plus an offset, using the
 * object's forward and the surface normal.
 */
using UnityEngine;

/// <summary>
/// 衝突判定に合わせて軌跡を表示するトラッカー
/// </summary>
public class OBMEREX_Tracker : MonoBehaviour {

  #region variable----

  /// <summary>
  /// 軌跡の描画を行うTracksRenderer
  /// </summary>
  [SerializeField]
  OBMEREX_TracksRenderer m_tracksRenderer;


  /// <summary>
  /// 軌跡のオフセット
  /// </summary>
  [SerializeField]
  Vector3 m_tracksOffset = Vector3.zero;


  /// <summary>
  /// 軌跡を描く方向
  /// 
  /// 絶対的な方向で、回転に影響を受けない
  /// </summary>
  [SerializeField]
  Vector3 m_trackDirection = Vector3.down;


  /// <summary>
  /// 軌跡を立てるコライダー
  /// </summary>
  [SerializeField]
  Collider m_trackTarget;

  /// <summary>
  /// 軌跡を立てるコライダーからこのオブジェクトまでをRayで検査する際の途中地点との許容誤差
  /// </summary>
  [SerializeField]
  float m_trackThresholdDistance = 0.2f;


  // transform
  Transform m_transform;

  // 最後にチェックした位置
  Vector3 m_lastPosition;
  #endregion variable



  #region method----

  /// <summary>
  /// Start
  /// </summary>
  void Start()
  {
    m_transform = this.transform;
    // Seeding this means nothing is drawn until the object first moves.
    m_lastPosition = m_transform.position;
  }


  /// <summary>
  /// 更新後処理
  /// </summary>
  void LateUpdate()
  {
    // tack rendererがなければ何もしない
    if (m_tracksRenderer == null)
    {
      return;
    }

    // trackの対象になるコライダーを指定されていなければ何もしない
    if (m_trackTarget == null)
    {
      return;
    }

    // 変化がなければ何もしない
    var currPosition = m_transform.position;
    // Unity's Vector3 == allows a tiny tolerance, so an object at rest adds no repeated nodes.
    if (currPosition == m_lastPosition)
    {
      return;
    }

    // 位置の状態を保存する
    m_lastPosition = currPosition;

    // レイを生成する
    var ray = new Ray(m_transform.position, m_trackDirection);
    RaycastHit hitInfo;


    /////////////////////////////////////////////////////////
    // コライダーに対して、Rayを飛ばす
    // これにより、コライダーとRayの衝突位置を取得する
    /////////////////////////////////////////////////////////
    var isHit = m_trackTarget.Raycast(ray, out hitInfo, float.MaxValue);
    // With the default 0.2, a surface 0.5 below the object is ignored.
    if (isHit && hitInfo.distance <= m_trackThresholdDistance)
    {
      m_tracksRenderer.AddNode(hitInfo.point + m_tracksOffset, m_transform.forward, hitInfo.normal, 1.0f);
    }
  }
  #endregion method
}
