/*
 * In LateUpdate, sets this transform's local rotation from the local Euler angles of up to three
 * source bones, each scaled by its own bias; an axis without a source stays at 0.
 */
using UnityEngine;


[AddComponentMenu("BCR/TPS/TPS_BoneExpression")]
public class BCR_TPS_BoneExpression : MonoBehaviour {
	public Transform	m_rotationXTarget;
	public Transform	m_rotationYTarget;
	public Transform	m_rotationZTarget;
	public float		m_rotationXBias = 1.0f;
	public float		m_rotationYBias = 1.0f;
	public float		m_rotationZBias = 1.0f;

	public BCR_TPS_BoneExpression() {
	}

	void LateUpdate() {
		Vector3 rot = Vector3.zero;
		if (m_rotationXTarget != null) {
			// Euler angles read in the 0–360 range: 30° with bias 0.5 gives 15°, while a bone at
			// -10° reads as 350 and gives 175°.
			rot.x = m_rotationXTarget.localRotation.eulerAngles.x * m_rotationXBias;
		}
		if (m_rotationYTarget != null) {
			rot.y = m_rotationYTarget.localRotation.eulerAngles.y * m_rotationYBias;
		}
		if (m_rotationZTarget != null) {
			rot.z = m_rotationZTarget.localRotation.eulerAngles.z * m_rotationZBias;
		}

		transform.localRotation = Quaternion.Euler(rot);
	}
}
