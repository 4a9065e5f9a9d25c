/*
 * Draws a predicted projectile arc as a 32-point line, sampling start + velocity·t + gravity·t²/2
 * over the given period.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[AddComponentMenu("BCR/TPS/TPS_ParabolaGuide")]
public class BCR_TPS_ParabolaGuide : MonoBehaviour
{
	private const int SegmentMax = 32;

	private LineRenderer m_lineRenderer;

	// Use this for initialization
	void Awake()
	{
		m_lineRenderer = GetComponent<LineRenderer>();
		m_lineRenderer.SetVertexCount(SegmentMax);
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetParabola(Vector3 a_startPosition, Vector3 a_velocity, float a_period)
	{
		m_lineRenderer.SetVertexCount(SegmentMax);
		for(int i = 0; i < SegmentMax; i++)
		{
			// Dividing by 31 spreads the samples so that i=0 gives t=0 and the last point lands
			// exactly at t = a_period.
			float t = a_period * i / 31;
			Vector3 v = a_startPosition + a_velocity * t + Physics.gravity * t * t / 2;
			m_lineRenderer.SetPosition(i, v);
		}
	}
}
