/*
 * Interface for turning a WebSocket request parameter object into a string.
 */
namespace OBMEREX.Network.WebSocketParam
{
	/// <summary>
	/// WebSocketリクエストパラメータを送信する文字列に変換する.
	/// </summary>
	public interface IRequestParser
	{
		string Serialize(RequestParamBase obj);
	}
}
