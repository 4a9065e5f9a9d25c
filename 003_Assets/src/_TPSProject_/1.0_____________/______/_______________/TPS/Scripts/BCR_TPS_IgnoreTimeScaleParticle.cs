/*
 * Each frame, keeps this object's ParticleSystem playback speed at 1 /
 * BCR_TPS_Time.GetTimeScale(); a scale of 0.25 gives speed 4. Without a ParticleSystem the
 * component disables itself in Start.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_IgnoreTimeScaleParticle")]
public class BCR_TPS_IgnoreTimeScaleParticle : MonoBehaviour
{
    // Particle
    private ParticleSystem m_particle;

    void Start()
    {
        m_particle = particleSystem;
        if( m_particle == null ) {
            enabled = false;
        }
    }

    void Update()
    {
        float timeScale = BCR_TPS_Time.GetTimeScale();
        // A zero scale is skipped, so the last speed stays.
        if (timeScale == 0.0f) return;

        float speed = 1.0f / timeScale;

        if(m_particle.playbackSpeed != speed)
        {
            m_particle.playbackSpeed = speed;
        }
    }

}
