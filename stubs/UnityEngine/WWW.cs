// Stand-in for Unity's WWW (Unity engine, not rebuilt): real HTTP through HttpClient; file:// reads the file.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		/// <summary>Downloads on their way (the host can let them come in before its next frame).</summary>
		internal static int s_InFlight;
		private readonly Task m_Task;
		private byte[] m_Bytes = new byte[0];

		public string url { get; private set; }
		private string m_Error;
		private int m_DoneFrame = -1;

		// Unity で WWW の状態が変わるのはフレームの合間だけ: 終わったのを見たフレームの次から isDone と error が変わる
		public string error { get { return isDone ? m_Error : null; } private set { m_Error = value; } }
		public bool isDone
		{
			get
			{
				if (m_DoneFrame < 0 && m_Task.IsCompleted) m_DoneFrame = Time.frameCount;
				return m_DoneFrame >= 0 && m_DoneFrame != Time.frameCount;
			}
		}
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the fetch is seen done, unlike Unity, which
		/// reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle(m_Bytes) : null; } }
		public override bool keepWaiting { get { return !isDone; } }

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_Task = Fetch(url, postData);
		}

		/// <summary>
		/// The version is ignored and nothing is cached in this stub, unlike Unity, which keeps the
		/// bundle in its cache keyed by url and version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		private async Task Fetch(string address, byte[] postData)
		{
			System.Threading.Interlocked.Increment(ref s_InFlight);
			try
			{
				if (address.StartsWith("file://"))
				{
					m_Bytes = await Task.Run(() => File.ReadAllBytes(new Uri(address).LocalPath));
					return;
				}
				HttpResponseMessage res = postData == null
					? await s_Client.GetAsync(address)
					: await s_Client.PostAsync(address, new ByteArrayContent(postData));
				m_Bytes = await res.Content.ReadAsByteArrayAsync();
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref s_InFlight);
			}
		}

		/// <summary>
		/// An empty body here, unlike Unity, where Dispose aborts a download in progress and frees
		/// its data.
		/// </summary>
		public void Dispose() { }
	}
}
