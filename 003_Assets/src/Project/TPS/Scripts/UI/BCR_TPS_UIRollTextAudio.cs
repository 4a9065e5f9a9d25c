/*
 * Plays the sound m_audioId while any listed roll text is in its Roll state and stops it
 * otherwise, pausing it when Time.timeScale is zero and calling Play(0f) on it when time runs
 * again.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIRollTextAudio")]
public class BCR_TPS_UIRollTextAudio : MonoBehaviour {
	public BCR_TPS_UIRollText[] m_roolTextArray = new BCR_TPS_UIRollText[0];
	public string m_audioId = string.Empty;

	AudioObject m_audioObject = null;

	/// <summary>
	/// Stops the sound and drops the reference when this component is disabled.
	/// </summary>
	void OnDisable() {
		StopAudio();
	}

	void Update() {
		if (IsRolling()) {
			// Started once per rolling stretch and kept until StopAudio clears the reference.
			if(m_audioObject == null){
				m_audioObject = BCR_TPS_Audio.Instance.Play(m_audioId);
			}
		} else {
			StopAudio();
		}

		if (m_audioObject != null){
            // Resumes a paused sound once the time scale is above zero again.
            if (Time.timeScale > 0f) {
                if (m_audioObject.IsPaused(true))
                {
                    m_audioObject.Play(0f);
                }
            } else {
                if (!m_audioObject.IsPaused(true)) {
                    m_audioObject.Pause();
                }
            }
        }
	}

	bool IsRolling(){
		for (int i = 0; i < m_roolTextArray.Length; i++) {
			if(m_roolTextArray[i].IsRolling()){
				return true;
			}
		}
		return false;
	}

	void StopAudio() {
		if (m_audioObject != null){
			m_audioObject.Stop();
			m_audioObject = null;
		}
	}

}
