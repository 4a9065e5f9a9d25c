/*
 * Shatters a screen built from child pieces. Show activates it and fits each piece's UVs to the
 * camera view, and Break hands the pieces to physics. After Break, Update pushes the pieces with
 * one explosion per m_explosionRadiusTable entry, 0.2 s apart, while FixedUpdate adds a strong
 * downward impulse every step. Awake adds the mesh modifiers that Show relies on.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_BreakScreen")]
public class BCR_TPS_BreakScreen : MonoBehaviour {

public Camera m_camera;
	public float[] m_explosionRadiusTable = {1000f, 3000f, 8000f};
	
	private bool m_isBreak = false;
	private float m_explosionWaitTimer = 0f;
	private int m_explosionCnt = 0;

	public BCR_TPS_BreakScreen() {
	}

	public void Show() {
		
		gameObject.SetActive(true);
		m_isBreak = false;
		
		Vector2 scale;
		// With orthographicSize 600 and aspect 1.5, scale is (0.667, 1) and offset (0.167, 0),
		// keeping the scaled UV window centred.
		scale.x = 600f / (m_camera.orthographicSize * m_camera.aspect);
		scale.y = 600f / m_camera.orthographicSize;

		Vector2 offset;
		offset.x = (1.0f - scale.x) / 2.0f;
		offset.y = (1.0f - scale.y) / 2.0f;
		foreach (Transform child in transform) {
			if (child.renderer == null) {
				continue;
			}
			OBMEREX_MeshModifier meshModifier = child.gameObject.GetComponent<OBMEREX_MeshModifier>();
			if (meshModifier != null)
			{
				meshModifier.SetUVOffsetScale(offset, scale);
			}
		}

	}

	public void Break() {
		m_isBreak = true;
		m_explosionWaitTimer = 0f;
		m_explosionCnt = 0;
		foreach (Transform child in transform) {
			if (child.rigidbody == null) {
				continue;
			}
			child.rigidbody.isKinematic = false;
		}
	
	}

	void Awake() {
		foreach (Transform child in transform) {
			child.gameObject.AddComponent<OBMEREX_MeshModifier>();
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_isBreak == false) {
			return;
		}

		if (m_explosionCnt < m_explosionRadiusTable.Length) {
			// The first explosion fires on the first Update after Break because the timer starts
			// at 0. With three radii they fire at about 0, 0.2 and 0.4 s of real delta time, each
			// from 100 units along world -z.
			if (m_explosionWaitTimer <= 0f) {
				Vector3 pos = transform.position;
				float radius = m_explosionRadiusTable[m_explosionCnt];
				foreach (Transform child in transform) {
					if (child.rigidbody == null) {
						continue;
					}
					child.rigidbody.AddExplosionForce(5000f, pos - Vector3.forward * 100f, radius, 0f, ForceMode.Impulse);
				}
				m_explosionCnt ++;
				m_explosionWaitTimer = 0.2f;
			}

			m_explosionWaitTimer -= BCR_TPS_Time.GetRealDeltaTime();
		}
	}

	void FixedUpdate() {
		foreach (Transform child in transform) {
			if (child.rigidbody == null) {
				continue;
			}
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step adds a
			// downward impulse of about 188.
			child.rigidbody.AddForce(new Vector3(0, -9.8f * 960f * Time.deltaTime, 0f), ForceMode.Impulse);
		}
	}
}
