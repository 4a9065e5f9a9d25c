/*
 * Stores the login session ID and user ID. RequestParamBaseSIDUID copies them when each request is
 * created, so set them first.
 */
namespace OBMEREX.Network
{
	//リクエスト共通の設定（ログインで得たセッションIDとユーザーID）
	public class RequestSetting
	{
		private static string	mSessionId	= string.Empty;
		private static int		mUserId		= 0;

		public static void SetSessionId( string sid )
		{
			mSessionId	= sid;
		}
		public static string GetSessionId()
		{
			return mSessionId;
		}
		public static void SetUserId( int uid )
		{
			mUserId		= uid;
		}
		public static int GetUserId()
		{
			return mUserId;
		}
	}
}
