/*
 * Drives a crosshair whose four guide pieces spread apart while the sight moves and close back
 * when it stops. It also shows a lock-on circle through Lock and Unlock and switches a tint
 * through SetEffective. SetPosition sets m_moved, and Update reads it each frame to ramp
 * m_guideMoveTimer between 0 and 1.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UISight")]
public class BCR_TPS_UISight : MonoBehaviour
{
	public GameObject		m_lockOn;
	public GameObject		m_lockOnCircle;
	public AnimationClip	m_lockOnCircleAnimClip;
	public GameObject		m_guideLeft;
	public GameObject		m_guideUp;
	public GameObject		m_guideRight;
	public GameObject		m_guideDown;
	public OBMEREX_MeshModifier[]	m_meshArray;

	public float			m_guideIntervalMin;
	public float			m_guideIntervalMax;

	public float			m_guideExtendInterval;
	public float			m_guideMoveTime;

	public Color			m_normalColor = Color.white;
	public Color			m_lockOnEnemyColor = Color.white;

	public string			m_lockOnCueId;
	
	public GameObject		m_reloadIcon;
	public Animation		m_reloadAnimation;

	private bool			m_locked;
	private bool			m_moved;
	private float			m_guideInterval;
	private float			m_guideMoveTimer;
	private float			m_guideMoveSpeed;
	private bool			m_isEffective;

	// Use this for initialization
	void Start()
	{
		//アニメーションを停止
		m_reloadAnimation.Play();
		// Playing the state and then disabling it holds the reload animation at its start instead
		// of letting it run.
		m_reloadAnimation[m_reloadAnimation.clip.name].enabled = false;
		
		//メッシュを非表示
		m_reloadIcon.SetActive(false);
		m_lockOnCircle.SetActive(false);

		// The reciprocal makes the ramp take m_guideMoveTime seconds: 0.25 gives 4 per second.
		m_guideMoveSpeed = 1.0f / m_guideMoveTime;
		m_guideMoveTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( !m_lockOn.activeSelf ){ m_lockOn.SetActive(true); }

		// ガイド調整
		if( m_moved ){ m_guideMoveTimer = Mathf.Min(      m_guideMoveTimer + m_guideMoveSpeed * BCR_TPS_Time.GetRealDeltaTime(), 1.0f); }
		else		{  m_guideMoveTimer = Mathf.Max(0.0f, m_guideMoveTimer - m_guideMoveSpeed * BCR_TPS_Time.GetRealDeltaTime());      }
		// Example: an interval of 10, an extend of 20 and a half-way timer put each guide 20 units
		// from the centre.
		float guide = m_guideInterval + m_guideExtendInterval * m_guideMoveTimer;
		m_guideLeft.transform.localPosition  = new Vector3(-guide, 0.0f, 0.0f);
		m_guideUp.transform.localPosition    = new Vector3(0.0f,  guide, 0.0f);
		m_guideRight.transform.localPosition = new Vector3( guide, 0.0f, 0.0f);
		m_guideDown.transform.localPosition  = new Vector3(0.0f, -guide, 0.0f);
	}

	public void SetActive( bool a_isActive )
	{
		gameObject.SetActive(a_isActive);
	}

	public void SetWeapon()
	{
		float specRate = 0.001f;
		m_guideInterval = Mathf.Lerp(m_guideIntervalMin, m_guideIntervalMax, specRate/5.0f);
	}

	public void SetPosition( Vector2 a_position )
	{
		// A sqrMagnitude above 1 means the new position is more than one unit from the old one.
		// Smaller steps count as standing still.
		if( (a_position - (Vector2)transform.position).sqrMagnitude > 1.0 )
		{
			m_moved = true;
		}
		else
		{
			m_moved = false;
		}

		Vector3 pos = transform.position;
		pos.x = a_position.x;
		pos.y = a_position.y;
		transform.position = pos;
	}

	public void Lock()
	{
		m_lockOnCircle.gameObject.SetActive(true);
		m_lockOnCircle.animation.Play(m_lockOnCircleAnimClip.name);
        // Rewind after Play restarts the circle from its first frame even if it was already
        // playing. Each call also plays the cue again.
        m_lockOnCircle.animation.Rewind();

		BCR_TPS_Audio.Instance.Play(m_lockOnCueId);
		m_locked = true;
	}

	public void Unlock()
	{
		if( !m_locked ){ return; }
		m_lockOnCircle.gameObject.SetActive(false);
		m_locked = false;
	}

	public void SetEffective( bool a_isEffective )
	{
		// Acts only on a change. Because m_isEffective starts false, a first call with false
		// leaves the meshes as authored. Alpha is not touched, so each mesh keeps its own.
		if( m_isEffective != a_isEffective )
		{
			m_isEffective = a_isEffective;

			Color color = m_isEffective ? m_lockOnEnemyColor : m_normalColor;

			for( int i = 0; i < m_meshArray.Length; i++ )
			{
				m_meshArray[i].m_color.r = color.r;
				m_meshArray[i].m_color.g = color.g;
				m_meshArray[i].m_color.b = color.b;
			}
		}
	}
}
