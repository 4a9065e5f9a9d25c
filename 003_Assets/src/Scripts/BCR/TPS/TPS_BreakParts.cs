/*
 * Plays a drop sound when this part hits something with a relative speed above 2 units per second.
 * If m_impact is positive, it also deals that impact to any BCR_TPS_Target on the struck object.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_BreakParts")]
public class BCR_TPS_BreakParts : MonoBehaviour {
	public string m_dropCueId;
	public int m_impact;
	

	public BCR_TPS_BreakParts() {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision a_collision) {
		if (a_collision.relativeVelocity.magnitude > 2.0f) {
			// An empty m_dropCueId makes BCR_TPS_Audio.Play return null, so parts without a cue
			// stay silent.
			BCR_TPS_Audio.Instance.Play(m_dropCueId, transform.position);
		}

		if (m_impact > 0) {
			BCR_TPS_Target target = a_collision.gameObject.GetComponent<BCR_TPS_Target>();
			if (target != null) {
				target.DamageCollisionEnter(m_impact, a_collision, BCR_TPS_Target.DamageAttribute.None);
                
			}
		}
	}
}
