/*
 * Explosion that stays inactive until Explode places it, stores its damage and impact ranges, and
 * plays its particle effects and a near or far sound. While its duration lasts, each Update
 * damages every overlapping target in the manager's list, so a target is hit once per frame, with
 * falloff by distance. The object deactivates itself once none of its effects is still playing.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_Explosion")]
public class BCR_TPS_Explosion : MonoBehaviour
{
	public ParticleSystem[]	m_effectArray;
	public string			m_nearExplosionAudioId;
	public string			m_farExplosionAudioId;

	private int			m_damageMin;
	private int			m_damageMax;
	private int			m_impactMin;
	private int			m_impactMax;
	private float		m_duration;
	private float		m_radius;
	private BCR_TPS_Target.DamageAttribute	m_damageAttr;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	void Start()
	{
	}
	
	void Update()
	{
		if (m_duration > 0.0f) {
			// 点から半径でダメージエリアチェック
			System.Collections.Generic.LinkedList<BCR_TPS_Target> list = BCR_TPS_Manager.Instance.GetTargetList();
			for (System.Collections.Generic.LinkedListNode<BCR_TPS_Target> node = list.First; node != null;) {
				// Next is saved before the call so a target leaving the list during
				// DamageExplosion does not break the walk.
				System.Collections.Generic.LinkedListNode<BCR_TPS_Target> next = node.Next;
				BCR_TPS_Target target = node.Value;

				float distance = 0.0f;
				BCR_TPS_Target.Attribute attr = BCR_TPS_Target.Attribute.Background;
				if (target != null && target.OverlapSphere(transform.position, m_radius, out distance, attr)) {
					// Linear falloff from max at the centre to min at the edge; e.g. radius 4,
					// distance 1, damage 20 to 100 gives Lerp(100, 20, 0.25) = 80.
					float dmgFactor = Mathf.Clamp01(distance / m_radius);
					int damage = (int)Mathf.Lerp(m_damageMax, m_damageMin, dmgFactor);
					int impact = (int)Mathf.Lerp(m_impactMax, m_impactMin, dmgFactor);

					target.DamageExplosion(damage, impact, transform.position, m_radius, m_damageAttr);
				}

				node = next;
			}

			// タイマー更新
			m_duration -= BCR_TPS_Time.GetDeltaTime();
		}

		// Independent of the damage timer: the object hides once all particle systems stop,
		// whether or not the duration has run out.
		if (!IsPlaying()) {
			gameObject.SetActive(false);
		}
	}

	public void Explode(Vector3 a_position, float a_explosionDuration, float a_explosionRadius, int a_damageMin, int a_damageMax, int a_impactMin, int a_impactMax, BCR_TPS_Target.DamageAttribute a_damageAttr, bool a_isNearExplosion)
	{
		gameObject.SetActive(true);

		m_damageMin = a_damageMin;
		m_damageMax = a_damageMax;
		m_impactMin = a_impactMin;
		m_impactMax = a_impactMax;
		m_duration = a_explosionDuration;
		m_radius = a_explosionRadius;
		m_damageAttr = a_damageAttr;

		transform.position = a_position;
		for (int i = 0; i < m_effectArray.Length; i++) {
			// バグ対策(爆発炎見えずく事があるのでとりあえず0.005秒先送り)
			m_effectArray[i].Simulate(0.005f);
			m_effectArray[i].Play();
		}

		if (a_isNearExplosion) {
			BCR_TPS_Audio.Instance.Play(m_nearExplosionAudioId, a_position);
		}
		else {
			BCR_TPS_Audio.Instance.Play(m_farExplosionAudioId, a_position);
		}
	}

	private bool IsPlaying()
	{
		for (int i = 0; i < m_effectArray.Length; i++) {
			if (m_effectArray[i].isPlaying) {
				return true;
			}
		}
		return false;
	}
}
