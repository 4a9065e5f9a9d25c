/*
 * Plays m_audioId at this object's current position whenever OnPlayAudio is invoked on it.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_AudioTrigger")]
public class BCR_TPS_AudioTrigger : MonoBehaviour {
	public string m_audioId;
	
	public BCR_TPS_AudioTrigger() {
	}

	void OnPlayAudio () {
			BCR_TPS_Audio.Instance.Play(m_audioId, this.transform.position);
	}
}
