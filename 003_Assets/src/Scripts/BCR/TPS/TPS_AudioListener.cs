/*
 * Moves the attached AudioListener to follow one transform's position plus an offset and another's
 * rotation, and switches between it and the main system's listener. LateUpdate copies the targets
 * after they have moved in Update; nothing moves until both targets are set.
 */
using UnityEngine;

[RequireComponent(typeof(AudioListener))]
[AddComponentMenu("BCR/TPS/TPS_AudioListener")]
public class BCR_TPS_AudioListener : MonoBehaviour {
	public Transform m_positionTarget;
	public Transform m_rotationTarget;
	public Vector3	m_positionOffset = Vector3.zero;

	public BCR_TPS_AudioListener() {
	}

	public void SetTarget(Transform a_positionTarget, Transform a_rotationTarget) {

		m_positionTarget = a_positionTarget;
		m_rotationTarget = a_rotationTarget;
	}

	/// <summary>
	/// Enabling this listener disables the system one, and the reverse, so the two are switched
	/// opposite to each other.
	/// </summary>
	public void SetEnable(bool a_isEnable) {
		AudioListener listener = this.GetComponent<AudioListener>();
		if (listener != null) {
			this.GetComponent<AudioListener>().enabled = a_isEnable;
		}

		if (OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance != null) {
			OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.SetSystemAudioListenerEnable(!a_isEnable);
		}
	}

	void LateUpdate() {
		if (m_positionTarget == null || m_rotationTarget == null) {
			return;
		}

		this.transform.position = m_positionTarget.position + m_positionOffset;
		this.transform.rotation = m_rotationTarget.rotation;
	}
}
