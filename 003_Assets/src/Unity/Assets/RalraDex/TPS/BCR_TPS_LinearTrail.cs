/*
 * Draws a fading streak behind a moving object with a two-point LineRenderer. Begin records where
 * and when the motion started and shows the object. LateUpdate stretches the line from the current
 * position back toward that start. End lets the streak linger for m_trailTime before the object
 * hides itself.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BCR_TPS_LinearTrail : BCR_TPS_Trail
{

    //----------------------------------------------------------------------------
	// フィールド
	//============================================================================

	public float m_trailTime;

    //----------------------------------------------------------------------------
	// プライベートフィールド
	//============================================================================

	private LineRenderer m_line;

    private bool m_isActive;

    private Vector3 m_startPosition;

    private float m_startTime;

    private float m_lastUpdateTime;

    //----------------------------------------------------------------------------
	// 初期化
	//============================================================================
	
	private void Awake()
	{
		m_line = GetComponent<LineRenderer>();
		m_isActive = false;
        // Starts hidden, so LateUpdate does not run until Begin activates the object.
        gameObject.SetActive(false);
	}

	private void Start()
	{
	}

    //----------------------------------------------------------------------------
	// レンダリング直後毎フレーム更新
	//============================================================================
	private void LateUpdate()
	{
        float now = BCR_TPS_Time.GetTime();

        if (m_isActive)
        {
            m_lastUpdateTime = now;
        }
        else if (now - m_trailTime > m_lastUpdateTime)
        {
            gameObject.SetActive(false);
            return;
        }

        Vector3 startPosition = transform.position;
        float time = now - m_startTime;
        Vector3 endPosition = Vector3.zero;
        if (time > 0)
        {
            // Reaches back to the start point while elapsed time is under m_trailTime, then
            // shrinks: with m_trailTime 0.2 and 0.4 s elapsed, the line covers half the way back.
            endPosition = (m_startPosition - startPosition) * Mathf.Clamp01(m_trailTime / time);
        }
        m_line.SetPosition(0, startPosition);
        m_line.SetPosition(1, startPosition + endPosition);
	}

    //----------------------------------------------------------------------------
	// パブリック関数
	//============================================================================

    public override void Begin()
    {
        m_startPosition = transform.position;
        m_startTime = BCR_TPS_Time.GetTime();
        m_lastUpdateTime = m_startTime;
        m_isActive = true;
        gameObject.SetActive(true);
    }

    public override void End()
    {
        m_isActive = false;
    }
}
