/*
 * Holds the serializers that WebSocketConnection switches between: plain LitJson conversion for
 * requests and responses, and RC4 variants that carry the JSON as lowercase hex text of
 * RC4-processed bytes.
 */
using System;
using System.Text;
using LitJson;

using OBMEREX.Network.WebSocketParam;
using static OBMEREX.Security.Cryptography;

namespace OBMEREX.Network
{
    /// <summary>
    /// JSONの変換処理(WebSocketリクエスト用).
    /// </summary>
	public class WebSocketConnectionRequestParserJson : OBMEREX.Network.WebSocketParam.IRequestParser
	{
		/// <summary>
		/// リクエストパラメータをJSONデータに変換する.
		/// </summary>
		/// <returns>The serialize.</returns>
		/// <param name="obj">Object.</param>
		public virtual string Serialize(OBMEREX.Network.WebSocketParam.RequestParamBase obj)
		{
			return JsonMapper.ToJson(obj);
		}
	};

    /// <summary>
    /// RC4変換.
    /// </summary>
	public class WebSocketConnectionRequestParserJsonRC4 : WebSocketConnectionRequestParserJson
	{
		/// <summary>
		/// リクエストパラメータをJSONデータに変換し、RC4暗号化して返す.
		/// </summary>
		/// <returns>The serialize.</returns>
		/// <param name="obj">Object.</param>
		public override string Serialize(OBMEREX.Network.WebSocketParam.RequestParamBase obj)
		{
			// JSONパース.
			string text = JsonMapper.ToJson(obj);

            //２進数で処理.
			var byteTextMsg = RC4.EncryptByte(text);

            //文字列に変換.
			StringBuilder Sb = new StringBuilder();
			// Each byte becomes two lowercase hex digits, e.g. 0x0A gives 0a, so the text is twice
			// the byte count long.
			foreach (byte Byte in byteTextMsg)
				Sb.Append(Byte.ToString("x2"));

			text = Sb.ToString();

			return text;
		}
	}





    /// <summary>
    /// JSONの変換処理(WebSocketレスポンス用).
    /// </summary>
	public class WebSocketConnectionResponseParserJson : OBMEREX.Network.WebSocketParam.IResponseParser
	{
		public virtual T Deserialize<T>(string text) where T : OBMEREX.Network.WebSocketParam.ResponseParamBase
		{
			return JsonMapper.ToObject<T>(text);
		}
	};

    /// <summary>
    /// RC4変換.
    /// </summary>
	public class WebSocketConnectionResponseParserJsonRC4 : WebSocketConnectionResponseParserJson
	{
		public override T Deserialize<T>(string text) 
		{
			// とりあえずbyte[]に変換
			int length = text.Length / 2;
			// Undoes that hex form: each pair of characters is parsed as one base-16 byte, so 0aff
			// gives 0x0A, 0xFF; an odd trailing character is ignored and a non-hex pair makes
			// Convert.ToByte throw.
			byte[] array = new byte[length];
			for (int n = 0, m = 0; n < length; n++, m += 2)
				array[n] = Convert.ToByte(text.Substring(m, 2), 16);
			// The array is changed in place by RC4, and the result is read as UTF-8 JSON.
			RC4.Encrypt(ref array);
			text = System.Text.Encoding.UTF8.GetString(array);

			return JsonMapper.ToObject<T>(text);
		}
	}
}
