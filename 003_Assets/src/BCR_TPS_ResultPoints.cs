/*
 * Shows an integer as two digit groups split at the thousands, with the comma object and upper
 * group shown only for values of 1000 or more.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_ResultPoints")]
public class BCR_TPS_ResultPoints : MonoBehaviour
{
	public BCR_TPS_UIDigitArray		m_lowerPoints;
	public BCR_TPS_UIDigitArray		m_upperPoints;
	public GameObject				m_comma;

	public void SetNumber( int a_number )
	{
		// Example: 12345 gives a lower group of 345 and an upper group of 12. A value of 999 gives
		// an upper group of 0, which hides the comma and upper group.
		int lowerPart = a_number % 1000;
		int upperPart = a_number / 1000;

		if(upperPart > 0)
		{
			m_lowerPoints.m_isBlankEnable = false;
			m_lowerPoints.SetNumber( lowerPart );
			m_comma.gameObject.SetActive( true );

			
			m_upperPoints.SetNumber( upperPart );
			m_upperPoints.gameObject.SetActive( true );
		}
		else
		{
			m_lowerPoints.m_isBlankEnable = true;
			m_lowerPoints.SetNumber( lowerPart );
			m_comma.gameObject.SetActive( false );

			m_upperPoints.gameObject.SetActive( false );
		}


	}
}
