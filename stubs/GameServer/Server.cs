// Stand-in for the game's servers (a game's server is not rebuilt): the API server, the asset-bundle download server and the
// WebSocket server as one plain program on a free loopback port. Its answers are the files under data/, in the form the client reads:
//   POST <path>                   → data/<path>.json, Base64 then Blowfish-CBC with the API key, as the client decrypts it
//   GET resource/assetbundle/p/<hex of the bundle name>
//                                 → data/bundles/<name>/ zipped (the engine stand-in's plain bundle form); the bundle "AssetManagement"
//                                   is the asset manager's management info, listing every bundle folder, its assets and its scenes (*.unity.json)
//   WebSocket ws/                 → each request {"e_name":..,"e_id":..} answered {"response":<data/ws/<e_name>.json>,"e_name":..,"e_id":..}
// The stand-in keeps, for its run, the account that api/convert.php took over (its transfer id: an existing player's) and the mission that the
// last api/ingame/start began: their answers are data/<path>/<mission id or transfer id>.json where there is such a file (a mission's start and
// result, an existing player's boot), and the name and sex of the new account that the last api/initialize.php made (Server.Account.cs).
// A path with no file is a 404. Only a test's own call (Answer) sets another answer for a path.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed partial class Server : IDisposable
	{
		/// <summary>A request as the server saw it: the path without its leading "/" and query, the raw URL, the body and the headers.</summary>
		public sealed class Request
		{
			public string Path, RawUrl, Body;
			public NameValueCollection Headers;
		}

		private const string ApiKey = "BLOWFISH_KEY_PLACEHOLDER";
		private const string BundlePath = "resource/assetbundle/p/";

		private readonly HttpListener m_listener = new HttpListener();
		private readonly string m_data;
		private readonly ConcurrentDictionary<string, Tuple<int, byte[]>> m_answers = new ConcurrentDictionary<string, Tuple<int, byte[]>>();

		/// <summary>The transfer id of the account that api/convert.php took over, the mission that the last api/ingame/start began (empty before).</summary>
		private string m_account = string.Empty, m_mission = string.Empty;

		/// <summary>"http://127.0.0.1:port/"</summary>
		public readonly string Url;

		/// <summary>Every request in the order it came; WebSocket messages as "ws/&lt;e_name&gt;" with the message as the body.</summary>
		public readonly ConcurrentQueue<Request> Requests = new ConcurrentQueue<Request>();

		/// <summary>A test's own WebSocket answer: the text to send back (null closes the socket, empty sends nothing); null answers from the files.</summary>
		public Func<string, string> SocketAnswer;

		public string WebSocketUrl { get { return "ws" + Url.Substring("http".Length) + "ws/"; } }

		public Server(string dataFolder = null)
		{
			m_data = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "GameServerData");
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			m_listener.Prefixes.Add(Url);
			m_listener.Start();
			Task.Run(Loop);
		}

		/// <summary>A test's own answer for a path: this JSON, encrypted as the API answers are (null: the file's answer again).</summary>
		public void Answer(string path, string json)
		{
			Tuple<int, byte[]> old;
			if (json == null) m_answers.TryRemove(path, out old);
			else Answer(path, 200, Encoding.UTF8.GetBytes(Encrypt(json)));
		}

		/// <summary>A test's own answer for a path: this status and body (status 0: no answer at all, as a server out of reach).</summary>
		public void Answer(string path, int status, byte[] body = null) { m_answers[path] = Tuple.Create(status, body); }

		/// <summary>Back to the answers of the files, with an empty request log.</summary>
		public void Reset()
		{
			m_answers.Clear();
			SocketAnswer = null;
			m_received.Clear();
			m_account = m_mission = string.Empty;
			m_player = null;
			Request r;
			while (Requests.TryDequeue(out r)) { }
		}

		/// <summary>The API's answer form: Base64 of the JSON, Blowfish-CBC encrypted with the API key.</summary>
		public static string Encrypt(string json)
		{
			return new BlowFishCS.BlowFish(ApiKey).Encrypt_CBC(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
		}

		private async Task Loop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await m_listener.GetContextAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Serve(c));
			}
		}

		private async Task Serve(HttpListenerContext c)
		{
			try
			{
				Request request = new Request { Path = c.Request.Url.AbsolutePath.TrimStart('/'), RawUrl = c.Request.RawUrl, Headers = c.Request.Headers };
				if (c.Request.IsWebSocketRequest) { await Socket(c); return; }
				using (StreamReader r = new StreamReader(c.Request.InputStream)) request.Body = r.ReadToEnd();
				if (request.Path == "api/ingame/start") m_mission = Named(request.Body, "mission_id");
				Requests.Enqueue(request);
				Receive(request);
				Account(request);
				Tuple<int, byte[]> own;
				if (!m_answers.TryGetValue(request.Path, out own)) { byte[] file = FromFiles(request.Path); own = Tuple.Create(file == null ? 404 : 200, file); }
				if (own.Item1 == 0) return;
				c.Response.StatusCode = own.Item1;
				if (own.Item2 != null) c.Response.OutputStream.Write(own.Item2, 0, own.Item2.Length);
				c.Response.Close();
			}
			catch (Exception e) { Console.Error.WriteLine("[GameServer] " + e.Message); }
		}

		private byte[] FromFiles(string path)
		{
			if (path.StartsWith(BundlePath))
			{
				string name = Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.ASCII.GetString(Convert.FromHexString(path.Substring(BundlePath.Length)))));
				return name == "AssetManagement" ? ManagementInfo() : Directory.Exists(Bundle(name)) ? Zip(Bundle(name)) : null;
			}
			string file = Path.Combine(m_data, path + ".json");
			foreach (string own in new[] { m_account, m_mission })
				if (File.Exists(Path.Combine(m_data, path, own + ".json"))) file = Path.Combine(m_data, path, own + ".json");
			return File.Exists(file) ? Encoding.UTF8.GetBytes(Encrypt(Kept(File.ReadAllText(file)))) : null;
		}

		/// <summary>A file's answer with what the run keeps: the presents received left out of its user_box (Server.Box.cs), the new
		/// account's name and sex in its user_base (Server.Account.cs); parsed only when one of them applies.</summary>
		private string Kept(string json)
		{
			if ((m_received.IsEmpty || !json.Contains("\"user_box\"")) && (m_player == null || !json.Contains("\"user_base\""))) return json;
			JsonNode answer = JsonNode.Parse(json);
			Unbox(answer);
			Rename(answer);
			return answer.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}

		/// <summary>The value of a key in a request's JSON, which the client sends as "c=" and the URL-encoded form of Encrypt.</summary>
		private static string Named(string body, string key)
		{
			string c = WebUtility.UrlDecode(Regex.Match(body, "(?:^|&)c=([^&]*)").Groups[1].Value);
			string json = Encoding.UTF8.GetString(Convert.FromBase64String(new BlowFishCS.BlowFish(ApiKey).Decrypt_CBC(c)));
			Match m = Regex.Match(json, "\"" + key + "\":(?:\"([^\"]*)\"|([^,}]*))");
			return m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
		}

		private string Bundle(string name) { return Path.Combine(m_data, "bundles", name); }

		private static byte[] Zip(string folder)
		{
			MemoryStream m = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
				foreach (string file in Directory.GetFiles(folder))
					zip.CreateEntryFromFile(file, Path.GetFileName(file));
			return m.ToArray();
		}

		/// <summary>The asset manager's management info (its binary form: the bundles, the assets and the scenes, each a count then its entries), zipped as the bundle's one asset.</summary>
		private byte[] ManagementInfo()
		{
			string[] bundles = Directory.Exists(Bundle("")) ? Directory.GetDirectories(Bundle("")) : new string[0];
			MemoryStream info = new MemoryStream();
			using (BinaryWriter w = new BinaryWriter(info, Encoding.UTF8, true))
			{
				w.Write(bundles.Length);
				foreach (string b in bundles) { w.Write(Path.GetFileName(b)); w.Write(1); w.Write(string.Empty); w.Write(string.Empty); }
				foreach (bool scenes in new[] { false, true })
				{
					List<string[]> entries = new List<string[]>();
					foreach (string b in bundles)
						foreach (string f in Directory.GetFiles(b))
							if (f.EndsWith(".unity.json") == scenes) entries.Add(new[] { Path.GetFileName(f).Split('.')[0], Path.GetFileName(b), Path.GetFileName(f) });
					w.Write(entries.Count);
					foreach (string[] e in entries) { w.Write(e[0]); w.Write(e[1]); w.Write(e[2]); }
				}
			}
			MemoryStream m = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
			using (Stream s = zip.CreateEntry("AssetManagement.bytes").Open()) s.Write(info.ToArray(), 0, (int)info.Length);
			return m.ToArray();
		}

		private async Task Socket(HttpListenerContext c)
		{
			WebSocket socket = (await c.AcceptWebSocketAsync(null)).WebSocket;
			byte[] buffer = new byte[65536];
			while (socket.State == WebSocketState.Open)
			{
				WebSocketReceiveResult got = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
				if (got.MessageType == WebSocketMessageType.Close) break;
				string text = Encoding.UTF8.GetString(buffer, 0, got.Count);
				string name = Regex.Match(text, "\"e_name\":\"([^\"]*)\"").Groups[1].Value;
				Requests.Enqueue(new Request { Path = "ws/" + name, RawUrl = c.Request.RawUrl, Body = text, Headers = c.Request.Headers });
				Func<string, string> own = SocketAnswer;
				string answer = own != null ? own(text) : SocketFromFiles(name, text);
				if (answer == null) { await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None); break; }
				if (answer.Length == 0) continue;
				await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(answer)), WebSocketMessageType.Text, true, CancellationToken.None);
			}
			socket.Dispose();
		}

		/// <summary>The answer of data/ws/&lt;e_name&gt;.json to a request, in the form the client reads: the response, then the request's event name and id.</summary>
		public string SocketFromFiles(string name, string request)
		{
			string file = Path.Combine(m_data, "ws", name + ".json");
			string response = File.Exists(file) ? File.ReadAllText(file).Trim() : "{\"error\":\"SV404\"}";
			return "{\"response\":" + response + ",\"e_name\":\"" + name + "\",\"e_id\":" + Regex.Match(request, "\"e_id\":(\\d+)").Groups[1].Value + "}";
		}

		public void Dispose() { m_listener.Close(); }
	}
}
