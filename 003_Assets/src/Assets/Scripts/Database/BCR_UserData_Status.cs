/*
 * Holds the user status last received from the server and derives values from it using
 * BCR_ParamManager's per-rank table. Receive stores the data, turns the relative ticket_cmp_time
 * into an absolute time on the shared synced clock, and looks up the current rank's parameters.
 * Until the param manager is initialized, the lookups are skipped and the parameter-based getters
 * return 0.
 */
using UnityEngine;

//ユーザーのステータス
public class BCR_UserData_Status : BCR_UserData_DataLimitCommon
{
	BCR.Network.Task.UserStatus		m_data = new BCR.Network.Task.UserStatus();		//受け取りデータ
	BCR_List_UserStatus				m_param;		//ランクごとのパラメータ
	int								m_ticket_cmp_time;		//チケットが最大になる時間

	public BCR_UserData_Status( BCR_UserData udata ) : base( udata )
	{
	}

	//受信する
	public void Receive( BCR.Network.Task.UserStatus data )
	{
		m_data = data;
		Receive();
		// Example: with a synced time of 1000 and ticket_cmp_time of 300, the tickets are full at
		// 1300, and GetTpsTicketRestTime counts down to 0 at that time.
		m_ticket_cmp_time = mp_user_data.Time().GetRealTime() + m_data.ticket_cmp_time;
		OnParamReload();
	}

	//チケットの回復
	public void Update()
	{
		// Only raises the ticket count to its maximum; it never lowers it, and it does not add
		// tickets one at a time.
		if ( m_data.ticket < m_data.ticket_max && GetTpsTicketRestTime() <= 0 ) {
			m_data.ticket = m_data.ticket_max;
		}
	}

	//プログラムパラメータの更新
	public void OnParamReload()
	{
		if ( BCR_ParamManager.Instance.IsInitialized == false ) return;
		m_param = BCR_ParamManager.Instance.GetUserStatus( m_data.rank );
	}

	public string	GetName()		{ return m_data.name; }
	public int		GetRank()		{ return m_data.rank; }
	public int		GetExp()		{ return m_data.exp; }

	//次のランクに必要な経験値
	public int		GetNextExp()
	{
		if ( BCR_ParamManager.Instance.IsInitialized == false ) return 0;
		// Returns 0 at the top rank, where no next entry exists, or before params are loaded.
		BCR_List_UserStatus next = BCR_ParamManager.Instance.GetUserStatus( m_data.rank + 1 );
		if ( next == null ) return 0;
		return next.required_exp;
	}

	public int		GetTpsTicket()			{ return m_data.ticket; }
	public int		GetTpsTicketMax()		{ return m_data.ticket_max; }
	public int		GetTpsTicketCmpTime()	{ return m_ticket_cmp_time; }
	//チケットが最大になるまでの残り秒数
	public int		GetTpsTicketRestTime()
	{
		int rest = m_ticket_cmp_time - mp_user_data.Time().GetRealTime();
		return rest > 0 ? rest : 0;
	}

	public int		GetCash()			{ return m_data.cash; }
	public int		GetFreeGold()		{ return m_data.gold_free; }
	public int		GetPurchaseGold()	{ return m_data.gold_purchase; }
	public int		GetGold()			{ return m_data.gold_free + m_data.gold_purchase; }

	public int		GetDivId()			{ return m_data.div_id; }
	public int		GetGvgState()		{ return m_data.gvg_state; }
	public int		GetTutorialState()	{ return m_data.tutorial_state; }

	//カードボックス
	public int		GetCardBoxExtend()		{ return m_data.card_box_extend; }
	public int		GetCardBoxExtendMax()	{ return _GetConstValue( BCR_Define_ConstValue.CARD_BOX_EXTEND_MAX ); }
	public int		GetCardBoxExtendSize()	{ return _GetConstValue( BCR_Define_ConstValue.CARD_BOX_EXTEND_SIZE ); }
	public int		GetCardBoxSize()
	{
		int size = ( m_param != null ) ? m_param.card_box_size : 0;
		// Example: a base size of 100 plus 3 extensions of 10 each gives 130. Without params the
		// base is 0, and the extension size is also 0 until the param manager is initialized.
		return size + GetCardBoxExtend() * GetCardBoxExtendSize();
	}

	//デッキコスト、ライフ
	public int		GetWeaponDeckCost()	{ return ( m_param != null ) ? m_param.weapon_deck_cost : 0; }
	public int		GetSkillDeckCost()	{ return ( m_param != null ) ? m_param.skill_deck_cost : 0; }
	public int		GetTpsLife()		{ return ( m_param != null ) ? m_param.tps_life : 0; }

	int _GetConstValue( BCR_Define_ConstValue id )
	{
		if ( BCR_ParamManager.Instance.IsInitialized == false ) return 0;
		return BCR_ParamManager.Instance.GetConstValue( id );
	}
}
