/*
 * A reusable impact effect. Awake creates one randomly chosen mark model and an optional particle
 * system as children, and Start hides the object until Mark is called. Mark places the effect and
 * faces it along the given direction. It then shows or hides the mark model and restarts the
 * particles. With m_isAutoDeactivate, the effect hides itself after m_lifeTime.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_BulletMark")]
public class BCR_TPS_BulletMark : MonoBehaviour {
    public GameObject[]	m_markAssetArray;
    public ParticleSystem	m_particleAsset;
	public bool m_isAutoDeactivate;
	public float m_lifeTime;

	private GameObject	m_mark;
	private ParticleSystem	m_particle;
	private float	m_remainLifeTime;
	
	// Use this for initialization
	void Awake () {
		int markAssetIndex = 0;
		if (m_markAssetArray.Length > 0) {
			// With integers, Random.Range excludes the upper bound, so every array index can be
			// picked.
			markAssetIndex = UnityEngine.Random.Range(0, m_markAssetArray.Length);
            m_mark = Instantiate(m_markAssetArray[markAssetIndex]) as GameObject;
            m_mark.transform.SetParentKeepLocalTransform(transform);
		}
		if (m_particleAsset != null) {
            m_particle = (Instantiate(m_particleAsset.gameObject) as GameObject).GetComponent<ParticleSystem>();
            m_particle.transform.SetParentKeepLocalTransform(transform);
		}
	}

	void Start () {
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (m_isAutoDeactivate) {
			// Counts down in BCR_TPS_Time's game delta time; each Mark call resets it to
			// m_lifeTime.
			m_remainLifeTime -= BCR_TPS_Time.GetDeltaTime();
			if (m_remainLifeTime <= 0f) {
				gameObject.SetActive(false);
			}
		}
	}

	public void Mark(Vector3 a_position, Vector3 a_dir, bool a_isMark) {
		m_remainLifeTime = m_lifeTime;
		gameObject.SetActive(true);
		transform.position = a_position;
		transform.rotation = Quaternion.LookRotation(a_dir);

		if (m_mark != null) {
			m_mark.SetActive(a_isMark);
		}
		if (m_particle != null) {

			// Clear drops particles left over from a previous use before the effect restarts.
			m_particle.Clear();
			m_particle.Simulate(0.005f);
			m_particle.Play();
			
		}
	}

}
