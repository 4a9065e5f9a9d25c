/*
 * Caches the current UTC time as whole seconds since the Unix epoch; the value changes only when
 * Update is called.
 */
using System;

//同期時間（UNIX時間の秒）
public class BCR_UserData_Time
{
	static readonly DateTime	UNIX_EPOCH = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

	int		m_real_time;

	public BCR_UserData_Time()
	{
		Update();
	}

	//現在時間の更新
	public void Update()
	{
		m_real_time = (int)( DateTime.UtcNow - UNIX_EPOCH ).TotalSeconds;
	}

	//現在時間を取得する
	public int GetRealTime()
	{
		return m_real_time;
	}
}
