/*
 * Setters for a continue prompt's message and gold labels. SetNowGold writes the same text to the
 * current and before labels, and SetAfterGold fills the after label.
 */
using UnityEngine;

[AddComponentMenu("BCR/TPS/TPS_UIContinuePopup")]
public class BCR_TPS_UIContinuePopup : MonoBehaviour
{
	public UILabel m_messageLabel;
	public UILabel m_nowGoldLabel;
	public UILabel m_beforeGoldLabel;
	public UILabel m_afterGoldLabel;
	
	void Start()
	{
	}

	void Update()
	{
	}

	public void SetMessage( string a_message )
	{
		m_messageLabel.text = a_message;
	}

	public void SetNowGold( int a_gold )
	{
		m_nowGoldLabel.text = a_gold.ToString();
		m_beforeGoldLabel.text = m_nowGoldLabel.text;
	}

	public void SetAfterGold( int a_gold )
	{
		m_afterGoldLabel.text = a_gold.ToString();
	}
}
