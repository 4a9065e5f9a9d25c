/*
 * These are the base types for web socket payloads. Requests are plain JSON-serializable objects,
 * and RequestParam nests one inside an envelope with an event name and id. Responses carry a
 * string error code, and the reply envelope keeps its inner payload as a string.
 */
namespace OBMEREX.Network.WebSocketParam
{

	public abstract class RequestParamBase
	{

		protected RequestParamBase(){}

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}

	}


	public abstract class ResponseParamBase
	{

		public string error;
	
		protected ResponseParamBase(){}


		// シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}

		/// <summary>
		/// An error is reported when the code is non-empty and not "0", so "0" or "" means success
		/// and "12" means failure.
		/// </summary>
		public virtual bool HasError(){ return (error != "0" && error.Length > 0) ? true : false; }	//サーバー側はカウント型だからstring.
		
		public string GetErrorCode(){ return error; }
		
	}


	//=========================================================

	internal class RequestParam : RequestParamBase
	{
		public string			e_name;		//!< リクエストイベント名.
		public int				e_id;		//!< リクエストイベントID.
		public RequestParamBase	request;	//!< リクエストパラメータ.

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}
	}
	
	public class ResponseParam
	{
		public string	e_name;		//!< リクエストイベント名.
		public int		e_id;		//!< リクエストイベントID.
		public string	response;	//!< リクエストパラメータ.

		//シリアライズ.
		public override string ToString()
		{
			return LitJson.JsonMapper.ToJson(this);
		}
	}

}
