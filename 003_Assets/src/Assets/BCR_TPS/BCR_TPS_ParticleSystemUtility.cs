/*
 * On Awake, copies m_useLightProbes to this object's particle renderer, and does nothing when no
 * ParticleSystem is attached.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_ParticleSystemUtility")]
public class BCR_TPS_ParticleSystemUtility : MonoBehaviour
{
	public bool m_useLightProbes;

	// Use this for initialization
	void Awake()
	{
		// ライトプローブを使用するフラグ
		if(particleSystem != null)
		{
			particleSystem.renderer.useLightProbes = m_useLightProbes;
		}
	}
}
