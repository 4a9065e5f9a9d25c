/*
 * Request payloads fill in the session id and user id when they are constructed, and every class
 * here turns itself into JSON through LitJson in ToString; the response adds an mb_id and a
 * compression code to the shared error field.
 */
namespace OBMEREX.Network.WebSocketParam
{
	public class WsRequestParamSIDUID : RequestParamBase
	{
		public string sid;
		public int    uid;

		public WsRequestParamSIDUID()
		{
			sid				= RequestSetting.GetSessionId();
			uid				= RequestSetting.GetUserId();
		}

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}
		
	}
	
	public class WsRequestParamMBID : WsRequestParamSIDUID
	{
		public int mb_id;

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}
	}


	// レスポンスデータ.
	public class WsResponseParamMBID : ResponseParamBase
	{
		public int mb_id;
		
		public int compress;			//!< 圧縮コード.

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}
		
	}
	

}
