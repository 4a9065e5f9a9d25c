// Stand-in for Unity's WWWForm (Unity engine, not rebuilt): fields encoded as application/x-www-form-urlencoded, as Unity sends them.
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public partial class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		/// <summary>The headers to send with the form (Unity 4 API: a Hashtable).</summary>
		public Hashtable headers
		{
			get
			{
				Hashtable table = new Hashtable();
				table["Content-Type"] = "application/x-www-form-urlencoded";
				return table;
			}
		}

		/// <summary>The form's body: key=value pairs, URL-encoded, joined with '&'.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value ?? string.Empty));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
