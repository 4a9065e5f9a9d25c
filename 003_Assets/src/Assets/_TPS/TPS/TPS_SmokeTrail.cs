/*
 * Leaves a smoke trail behind a moving object. While emission is on, LateUpdate drops puffs at
 * fixed spacing along the path into a 128-slot ring buffer, and just before each render
 * DrawParticle merges every live puff into one camera-facing mesh. Awake must run first, because
 * it builds the dynamic mesh, the renderer and the particle slots that both paths use. Begin
 * resets the ring and starts emission. End stops emission and lets the object switch itself off
 * once the last puffs have had time to expire.
 */
using UnityEngine;

/// <summary>
/// 煙幕でBCR_TPS_Trailの継承クラス
/// 移動の軌跡に煙幕を表示し、一定時間で無くなる
/// </summary>
[AddComponentMenu("BCR/TPS/TPS_SmokeTrail")]
public class BCR_TPS_SmokeTrail : BCR_TPS_Trail
{
    [SerializeField]
    private GameObject      m_smokeAsset;       // 煙幕アセット

    public float            m_interval = 0.1f;  // 煙幕の発生間隔
    public float            m_cycleTime;        // 煙幕の消滅時間
    public Vector2          m_uvOffset = Vector2.zero;  // UVアニメーションのオフセット
    public Vector2          m_uvSize = Vector2.one;     // UVアニメーションのサイズ
    public int              m_frameNumX = 1;    // X分割数
    public int              m_frameNumY = 1;    // Y分割数
    private int             m_frameNum;         // 総フレーム数

    private Mesh            m_originalMesh;     // 煙幕アセットのメッシュ
    private Mesh            m_dynamicMesh;      // ランタイム生成される、軌跡の煙幕に使われるメッシュ
    /// <summary>
    /// Ring buffer: m_nextPointIndex wraps around, so once more than 128 puffs have been dropped,
    /// the oldest slot is overwritten.
    /// </summary>
    private Particle[]      m_pointList = new Particle[128];    // 煙幕インスタンスは固定で最大128個
    private int             m_nextPointIndex;   // 次に使えるインスタンスのインデックス
    /// <summary>
    /// Kept in the range 0..128; the live puffs are the m_pointCount slots just before
    /// m_nextPointIndex.
    /// </summary>
    private int             m_pointCount;       // 現在描画している煙幕インスタンスの数
    private Vector3         m_prevPosition;     // 前のフレームのオブジェクトの位置
    /// <summary>
    /// Distance left over that is shorter than one m_interval, carried into the next frame so the
    /// spacing stays even.
    /// </summary>
    private float           m_carryOverDistance;// 前のフレームの端数距離
    /// <summary>
    /// Same size as m_pointList, so the first m_pointCount entries always fit.
    /// </summary>
    private DrawOrder[]     m_drawOrderList = new DrawOrder[128];       // 描画順計算用のリスト


    private bool            m_isActive;         // 煙幕発生ONOFF
    private float           m_deactiveDelayTimer;// 煙幕発生OFF時に、全消滅する時間を計測するタイマー

    /// <summary>
    /// 煙幕インスタンスのデータ構造
    /// </summary>
    private class Particle
    {
        public Vector3 point;   // 位置
        public Vector3 moveVec; // 移動ベクトル
        public float time;      // 煙幕開始からの経過時間
    }

    /// <summary>
    /// カメラからの視点座標に変換した位置情報を含む、描画順のためだけの構造体
    /// </summary>
    private struct DrawOrder : System.IComparable<DrawOrder>
    {
        public Particle particle;   // 煙幕インスタンス
        public float depth;         // 視点座標
        /// <summary>
        /// Sorts by descending depth, so the farthest puff comes first and nearer puffs are drawn
        /// over it.
        /// </summary>
        public int CompareTo(DrawOrder x)
        {
            if (x.depth > depth)
            {
                return 1;
            }
            else if (x.depth < depth)
            {
                return -1;
            }

            return 0;
        }
    }

    void Awake()
    {
        // アセットからメッシュを複製してダイナミックメッシュ生成
        MeshFilter filter = m_smokeAsset.GetComponent<MeshFilter>();
        m_originalMesh = filter.sharedMesh;

        m_dynamicMesh = new Mesh();

        filter = gameObject.AddComponent<MeshFilter>();
        filter.mesh = m_dynamicMesh;

        // 煙幕のマテリアル情報をダイナミックメッシュのコンポーネントに流し込み
        MeshRenderer renderer = gameObject.AddComponent<MeshRenderer>();
        renderer.material = m_smokeAsset.GetComponent<MeshRenderer>().sharedMaterial;
        renderer.useLightProbes = true;

        // ライトプローブの影響を受けるパフォーマンスルールにより、煙幕のマテリアルでライトプローブの設定を必須としているので
        // ダイナミックでインスタンスを発生させるオブジェクトには、ライトプローブをONにする

        // 変数初期化
        m_prevPosition = transform.position;
        m_carryOverDistance = 0;
        m_nextPointIndex = 0;
        m_pointCount = 0;

        // インスタンス生成
        for (int i = 0; i < m_pointList.Length; i++)
        {
            m_pointList[i] = new Particle();
        }

        // Total sprite-sheet cells; for example, 4 columns by 2 rows gives 8.
        m_frameNum = m_frameNumY * m_frameNumX;
    }
    void LateUpdate()
    {
        if (m_isActive)
        {
            AddParticle();
        }
        else
        {
            // This countdown uses BCR_TPS_Time, while puff ages are measured with Time.time.
            m_deactiveDelayTimer -= BCR_TPS_Time.GetDeltaTime();

            if (m_deactiveDelayTimer <= 0f)
            {
                // An inactive object also stops LateUpdate and rendering until Begin turns it back
                // on.
                gameObject.SetActive(false);
            }
        }
    }
    void OnWillRenderObject()
    {
        // Skips the editor scene-view camera, so the mesh is built only for game cameras.
        if ((Camera.current).name == "SceneCamera")
        {
            return;
        }

        DrawParticle(Camera.current);
    }
    /// <summary>
    /// 煙幕生成
    /// </summary>
    private void AddParticle()
    {
        // オブジェクトの移動量を計算
        Vector3 moveVec = transform.position - m_prevPosition;
        float moveDistance = moveVec.magnitude;
        Vector3 normMoveVec = (moveDistance == 0) ? Vector3.zero : moveVec / moveDistance;

        // 前のフレームのあまりをプラス
        moveDistance += m_carryOverDistance;

        // 移動分、煙幕を敷き詰める
        Vector3 setPos = m_prevPosition + normMoveVec * m_carryOverDistance;
        Vector3 plusPos = normMoveVec * m_interval;
        // Example: interval 0.1, carry 0.05 and a move of 0.27 give moveDistance 0.32 and k = 3,
        // with puffs at 0.05, 0.15 and 0.25 along the direction and 0.02 carried over. With no
        // movement k is 0, because the carry is always below one interval.
        int k = (int)(moveDistance / m_interval);
        for (int i = 0; i < k; i++)
        {
            m_pointList[m_nextPointIndex].time = Time.time;
            m_pointList[m_nextPointIndex].point = setPos;

            // 移動ベクトル(XY)とUpベクトル(Z)との外積計算に使われるクォータニオンを求め、それと乱数で任意の方向に少しだけブレを加える
            m_pointList[m_nextPointIndex].moveVec = Quaternion.LookRotation(normMoveVec, Vector3.up)
                                                        * (Vector3)UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(0.1f, 0.4f);

            m_nextPointIndex = (m_nextPointIndex + 1) % m_pointList.Length;
            m_pointCount++;
            // Clamped because the ring holds at most 128; any older puffs have already been
            // overwritten.
            if (m_pointCount > m_pointList.Length)
            {
                m_pointCount = m_pointList.Length;
            }

            setPos += plusPos;
            moveDistance -= m_interval;
        }
        m_carryOverDistance = moveDistance;
        m_prevPosition = transform.position;

        // 表示されているもので消滅時間が過ぎているものはリストから消す
        int drawCount = m_pointCount;
        // Walks from newest to oldest. Times increase around the ring, so the expired puffs are
        // the oldest, and each decrement trims the tail; for example, 10 live puffs with the 3
        // oldest expired leave 7.
        for (int i = 0; i < drawCount; i++)
        {
            int index = m_nextPointIndex - 1 - i;
            if (index < 0)
            {
                index += m_pointList.Length;
            }

            if (Time.time - m_pointList[index].time > m_cycleTime)
            {
                --m_pointCount;
                if (m_pointCount < 0)
                {
                    m_pointCount = 0;
                }
            }
        }
    }
    /// <summary>
    /// 煙幕描画
    /// </summary>
    /// <param name="a_camera"></param>
    private void DrawParticle(Camera a_camera)
    {
        // 描画順序計算
        for (int i = 0; i < m_pointCount; i++)
        {
            // Uses the same newest-first indexing as AddParticle and wraps below zero.
            int index = m_nextPointIndex - 1 - i;
            if (index < 0)
            {
                index += m_pointList.Length;
            }

            m_drawOrderList[i].particle = m_pointList[index];
            // Viewport z is the distance in front of the camera.
            m_drawOrderList[i].depth = a_camera.WorldToViewportPoint(m_pointList[index].point).z;
        }

        System.Array.Sort(m_drawOrderList, 0, m_pointCount);

        // ダイナミックメッシュ生成
        m_dynamicMesh.Clear();

        int vertexCount = m_originalMesh.vertexCount;
        // Allocated on every render, sized for m_pointCount copies of the asset mesh.
        Vector3[] mergeVertices = new Vector3[vertexCount * m_pointCount];
        Vector3[] mergeNormals = new Vector3[vertexCount * m_pointCount];
        Vector2[] mergeUV = new Vector2[vertexCount * m_pointCount];
        int[] mergeTriangles = new int[m_originalMesh.triangles.Length * m_pointCount];

        for (int i = 0; i < m_pointCount; i++)
        {
            // 移動ベクトルで移動させる
            Vector3 insPosition = m_drawOrderList[i].particle.point;
            float elapseTime = Time.time - m_drawOrderList[i].particle.time;
            // The puff drifts in a straight line along its moveVec as it ages.
            insPosition += m_drawOrderList[i].particle.moveVec * elapseTime;

            // カメラに向ける
            Vector3 lookVec = Camera.current.transform.position - insPosition;
            // Billboard rotation: the puff faces the camera and uses the camera's up as its up.
            Quaternion qua = Quaternion.LookRotation(lookVec, UnityEngine.Camera.current.transform.rotation * Vector3.up);

            // 時間経過、オブジェクトの移動、カメラの向きに合わせて、アセットの頂点に対して座標変換し、UVアニメーションを合わせて
            // ダイナミックメッシュを合成する        
            int fn = (int)(m_frameNum * Mathf.Clamp01(elapseTime / m_cycleTime));
            float x = m_uvSize.x * (fn % m_frameNumX);
            float y = m_uvSize.y * (fn / m_frameNumX);
            for (int j = 0; j < m_originalMesh.vertexCount; j++)
            {
                int index = vertexCount * i + j;

                // Converted to local space because the MeshFilter draws with this object's
                // transform.
                mergeVertices[index] = transform.worldToLocalMatrix.MultiplyPoint(insPosition + qua * m_originalMesh.vertices[j]);
                mergeNormals[index] = m_originalMesh.normals[j];
                mergeUV[index] = new Vector2(x + m_originalMesh.uv[j].x, y + m_originalMesh.uv[j].y);
            }

            for (int j = 0; j < m_originalMesh.triangles.Length; j++)
            {
                // Each index is shifted by i copies of vertexCount, so every puff refers to its
                // own vertices.
                mergeTriangles[m_originalMesh.triangles.Length * i + j] = vertexCount * i + m_originalMesh.triangles[j];
            }
        }

        // Vertices are assigned before triangles, so the indices refer to vertices already in the
        // mesh.
        m_dynamicMesh.vertices = mergeVertices;
        m_dynamicMesh.normals = mergeNormals;
        m_dynamicMesh.uv = mergeUV;
        m_dynamicMesh.triangles = mergeTriangles;
    }
    /// <summary>
    /// 開始
    /// </summary>
    public override void Begin()
    {
        // Turns the object back on in case End's countdown switched it off.
        gameObject.SetActive(true);

        // リセット
        m_pointCount = 0;
        m_nextPointIndex = 0;
        // Starting from the current position stops the first segment from spanning any jump made
        // since the last run.
        m_prevPosition = transform.position;
        m_carryOverDistance = 0;

        m_isActive = true;
    }
    /// <summary>
    /// 終了
    /// </summary>
    public override void End()
    {
        m_isActive = false;
        // Gives existing puffs one full m_cycleTime to expire before LateUpdate disables the
        // object.
        m_deactiveDelayTimer = m_cycleTime;
    }
}
