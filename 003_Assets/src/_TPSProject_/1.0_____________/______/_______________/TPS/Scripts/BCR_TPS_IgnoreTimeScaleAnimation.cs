/*
 * Each frame, sets every state of this object's Animation to speed 1 /
 * BCR_TPS_Time.GetTimeScale(); a scale of 0.5 gives speed 2.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_IgnoreTimeScaleAnimation")]
public class BCR_TPS_IgnoreTimeScaleAnimation : MonoBehaviour {
	
	Animation m_animation;
	
	void Start() {
		m_animation	= animation;
		if( m_animation == null ) {
			enabled = false;
		}
	}
	
	void Update() {
		float timeScale = BCR_TPS_Time.GetTimeScale();
		// A zero scale is skipped, because 1 / 0 has no usable speed.
		if( timeScale == 0.0f ) return;
		
		float speed = 1.0f / timeScale;
		
		foreach( AnimationState animState in m_animation ) {
			if( animState.speed != speed ) {
				animState.speed = speed;
			}
		}
	}
}
