/*
 * Keeps the last MyPage payload and any pending login bonus. Notice read state is stored by id in
 * the local save manager, so counts survive new payloads.
 */
using UnityEngine;

public class BCR_UserData_Mypage
{
	private	BCR_UserData		mp_user_data;

	public BCR_UserData_Mypage( BCR_UserData udata )
	{mp_user_data = udata;}

	private BCR.Network.Task.LoginBonus	m_login_bonus;			//ログインボーナス情報

	//ログインボーナスを所持しているか否か
	public bool		HasLoginBonus()	{ return ! ( m_login_bonus == null ); }
	//ログインボーナスの受け取り
	public BCR.Network.Task.LoginBonus			GetLoginBonus() { return m_login_bonus; } 	
	//ログインボーナスの完了
	public void		FinishLoginBonus()		{ m_login_bonus = null; }

	//受け取ったマイページ状態
	private BCR.Network.Task.MyPage		m_data = new BCR.Network.Task.MyPage();

	//特定のお知らせを既読する
	public void ReadInfo( int info_id )
	{
		BCR_LocalSaveManager.Instance.SetReadInfo( info_id );
	}

	//新しいお知らせを持っているかどうか
	public bool IsNewInfo( int info_id )
	{
		return ! BCR_LocalSaveManager.Instance.IsReadInfo( info_id );
	}

	//新しくお知らせ情報を持っているかどうか
	public int		GetNewInfoNum()
	{
		int cnt = 0;
		BCR_LocalSaveManager local_save = BCR_LocalSaveManager.Instance;
		// Counts the notices in the latest payload whose ids are not marked read; for example,
		// three notices with one read gives 2.
		foreach( BCR.Network.Task.Infomation info in m_data.notice ){
			if ( ! local_save.IsReadInfo( info.id ) ) cnt ++;
		}
		return cnt;
	}
	//データを受信する
	public void Receive(  BCR.Network.Task.MyPage data  )
	{
		// The payload is not null-checked, so a null payload throws on the next line.
		m_data = data;
		// The bonus is only overwritten when a payload carries one, so a pending bonus survives
		// later payloads until FinishLoginBonus clears it.
		if ( data.login_bonus != null )
		{	
			m_login_bonus = data.login_bonus;
		}

	}


	//時間切れ判定
	private bool		__IsTimeUp( int _time )
	{
		int cur_time = mp_user_data.Time().GetRealTime();
		// Strictly greater, so a time equal to now does not count as expired.
		return cur_time > _time;
	}

}
