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
		SetUserLabel();
		SetValueLabel();
	}

	private void SetUserLabel()
	{
		m_user_name.text = "user name";
		m_user_rank.text = string.Format( "{0,3}", 123 );
		m_user_xp.text = string.Format( "{0,6:#,0}/{1,6:#,0}", 999999, 999999 );
	}

	private void SetValueLabel()
	{
		m_val_cash.text = string.Format( "{0,9:#,0}", 123456789 );
		m_val_gold.text = string.Format( "{0,9:#,0}", 123456789 );
		m_val_ticket.text = string.Format( "{0,1}", 5 );
		m_val_time.text = string.Format( "{0,2:#,0}:{1,2:#,0}", 99, 59 );
	}
}
