/*
 * Pooled popup that animates a points value toward a display target. Entry hides both the target
 * and the popup, Play shows the popup and animates it, and Update hides it once its animation
 * stops. The target reappears, and its points go to the callback, through OnDisplayPoints or
 * through Skip.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_ResultPointsPopupEffect")]
public class BCR_TPS_ResultPointsPopupEffect : MonoBehaviour
{
	public delegate void DisplayPointsCallback( int a_points );

	GameObject m_displayTarget;
	int m_points;

	DisplayPointsCallback m_callback;

	// Use this for initialization
	void Start( )
	{
		
	}
	
	// Update is called once per frame
	void Update( )
	{
		if(animation.isPlaying == false)
		{
			this.gameObject.SetActive( false );
		}
	}

	public void Entry( GameObject a_target, int a_points, DisplayPointsCallback a_callback )
	{
		m_displayTarget = a_target;
		m_points = a_points;

		m_callback = a_callback;

		// Sits at x 0 at the target's height, 5 units lower in local z than the target.
		Vector3 pos = new Vector3( 0.0f, m_displayTarget.transform.localPosition.y, m_displayTarget.transform.localPosition.z - 5.0f );

		transform.localPosition = pos;

		m_displayTarget.SetActive( false );
		gameObject.SetActive( false );
	}

	public void Play( )
	{
		// A null target means Entry was never called, so Play and Skip do nothing.
		if(m_displayTarget == null) return;

		gameObject.SetActive( true );
		animation.Play( );
	}

	public void Skip( )
	{
		if(m_displayTarget == null) return;

		animation.Stop( );
		gameObject.SetActive( false );

		// The callback runs only if the target is still hidden, so points already reported are not
		// added twice.
		if(m_displayTarget.activeSelf == false)
		{
			m_displayTarget.gameObject.SetActive( true );

			m_callback( m_points );
		}
	}

	void OnDisplayPoints( )
	{
		m_displayTarget.gameObject.SetActive( true );

		m_callback( m_points );
	}

	public bool IsPlaying( )
	{
		return animation.isPlaying;
	}

}
