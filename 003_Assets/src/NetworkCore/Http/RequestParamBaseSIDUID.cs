/*
 * Sends the session and user IDs, copied from RequestSetting when each request is constructed.
 */
namespace OBMEREX.Network
{
	//セッションIDとユーザーIDを付けて送るリクエスト
	public abstract class RequestParamBaseSIDUID : HttpConnection.RequestParamBase
	{
		public string	sid	= RequestSetting.GetSessionId();
		public int		uid	= RequestSetting.GetUserId();
	}
}
