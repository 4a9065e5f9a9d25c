/*
 * Fills the user panel labels once in Start from BCR_UserData's status, skipping all of them when
 * no user data instance exists.
 */
using UnityEngine;

public class BCR_StatusPanel_UserDataUI : MonoBehaviour
{
	[SerializeField]
	private UILabel m_user_name;
	[SerializeField]
	private UILabel m_user_rank;
	[SerializeField]
	private UILabel m_user_xp;
	[SerializeField]
	private UILabel m_val_cash;
	[SerializeField]
	private UILabel m_val_gold;
	[SerializeField]
	private UILabel m_val_ticket;
	[SerializeField]
	private UILabel m_val_time;

	// Use this for initialization
	void Start()
	{
		if ( BCR_UserData.Instance == null ) return;
		SetUserLabel();
		SetValueLabel();
	}

	private void SetUserLabel()
	{
		BCR_UserData_Status status = BCR_UserData.Instance.Status();
		m_user_name.text = status.GetName();
		m_user_rank.text = string.Format( "{0,3}", status.GetRank() );
		// {0,6:#,0} right-aligns to six characters with thousands separators, so 1234 becomes "
		// 1,234".
		m_user_xp.text = string.Format( "{0,6:#,0}/{1,6:#,0}", status.GetExp(), status.GetNextExp() );
	}

	private void SetValueLabel()
	{
		BCR_UserData_Status status = BCR_UserData.Instance.Status();
		m_val_cash.text = string.Format( "{0,9:#,0}", status.GetCash() );
		m_val_gold.text = string.Format( "{0,9:#,0}", status.GetGold() );
		m_val_ticket.text = string.Format( "{0,1}", status.GetTpsTicket() );
		// Rest time is split into minutes and seconds; an integer 125 becomes " 2: 5", since #,0
		// pads seconds with spaces, not zeros.
		m_val_time.text = string.Format( "{0,2:#,0}:{1,2:#,0}", status.GetTpsTicketRestTime() / 60, status.GetTpsTicketRestTime() % 60 );
	}
}
