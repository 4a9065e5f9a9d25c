/*
 * Converts text to bytes in the named encoding, Base64-encodes them, then writes each Base64
 * character as two lowercase hex digits, e.g. "QQ==" becomes "51513d3d".
 */
using System;
using System.Text;

/// <summary>
/// 文字列をBase64にして、その文字を16進で表す（URLに載せるための符号化）
/// </summary>
public class Base64str
{
	private Encoding encoding;

	public Base64str(string encodingName)
	{
		encoding = Encoding.GetEncoding(encodingName);
	}

	public string EncodeHex(string text)
	{
		string base64 = Convert.ToBase64String(encoding.GetBytes(text));
		StringBuilder sb = new StringBuilder(base64.Length * 2);
		foreach (byte b in Encoding.ASCII.GetBytes(base64))
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
