/*
 * Records the real time of the last receive. IsNeedUpdate requests a refresh while logged in when
 * nothing has been received yet (time 0) or the interval has elapsed, and NeedUpdate forces one by
 * resetting that time.
 */
using UnityEngine;

public class BCR_UserData_DataLimitCommon  
{
	protected	BCR_UserData	mp_user_data;

	public BCR_UserData_DataLimitCommon( BCR_UserData udata )
	{
		mp_user_data = udata;
	}


	int	m_recive_time;
	public bool IsNeedUpdate()
	{
		if ( ! BCR_LoginManager.Instance.IsLoggedIn() ) return false;
		//最初の受信
		if ( m_recive_time == 0 ) { return true; }

		int interval = mp_user_data.Time().GetRealTime() - m_recive_time;

		int limit_interval = BCR_UserData_DataLimitCommon.DATA_UPDATE_INTERVAL;
		// With an interval of 0, this is true whenever real time has not gone backwards since the
		// receive.
		return limit_interval <= interval ;
	}
	public void NeedUpdate()
	{
		//更新を促す
		m_recive_time = 0;
	}
	protected	void	Receive()
	{
		//受信した時間の保持
		m_recive_time = mp_user_data.Time().GetRealTime();
	}

	public const int				DATA_UPDATE_INTERVAL = 0;

}
