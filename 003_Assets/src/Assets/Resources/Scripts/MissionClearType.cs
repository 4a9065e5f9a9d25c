/// <summary>
/// ミッションのクリア評価（PhotoMaster.clear_type の値）.
/// </summary>
public enum MissionClearType
{
	/// <summary>
	/// The values start at 1 and are compared with clear_type values, so they must not be
	/// renumbered.
	/// </summary>
	FAIL	= 1,
	NORMAL	= 2,
	BEST	= 3,
}
