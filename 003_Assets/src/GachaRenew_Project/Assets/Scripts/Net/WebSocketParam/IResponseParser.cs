/*
 * Turns received text into a typed response parameter object.
 */
namespace OBMEREX.Network.WebSocketParam
{
	/// <summary>
	/// 受信した文字列をWebSocketレスポンスパラメータに変換する.
	/// </summary>
	public interface IResponseParser
	{
		T Deserialize<T>(string text) where T : ResponseParamBase;
	}
}
