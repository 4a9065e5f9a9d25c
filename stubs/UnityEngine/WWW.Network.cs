// Stand-in for Unity's WWW (Unity engine, not rebuilt): the members that the network code calls beyond WWW.cs (a request with headers, the downloaded size).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW
	{
		/// <summary>The number of bytes downloaded.</summary>
		public int size { get { return m_Bytes.Length; } }

		/// <summary>A request with headers: POST when postData is given, GET otherwise.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Task = FetchWithHeaders(url, postData, headers);
		}

		private async Task FetchWithHeaders(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							if (req.Content != null) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						}
						else
						{
							req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				HttpResponseMessage res = await s_Client.SendAsync(req);
				m_Bytes = await res.Content.ReadAsByteArrayAsync();
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
