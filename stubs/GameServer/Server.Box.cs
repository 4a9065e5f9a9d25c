// Part of the stand-in for the game's servers (a game's server is not rebuilt): the presents of the player's box that the run has received
// (api/present/receive's present_id), which every later answer leaves out of its user_box.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
	public sealed partial class Server
	{
		private readonly ConcurrentDictionary<string, bool> m_received = new ConcurrentDictionary<string, bool>();

		/// <summary>A receipt's presents (its form field "c": Blowfish-CBC of the Base64 JSON {"present_id":"1,2"}, as the client sends it).</summary>
		private void Receive(Request request)
		{
			if (request.Path != "api/present/receive") return;
			string c = WebUtility.UrlDecode(Regex.Match(request.Body, "(?:^|&)c=([^&]*)").Groups[1].Value);
			string json = Encoding.UTF8.GetString(Convert.FromBase64String(new BlowFishCS.BlowFish(ApiKey).Decrypt_CBC(c)));
			foreach (Match id in Regex.Matches(Regex.Match(json, "\"present_id\":\"([^\"]*)\"").Groups[1].Value, "\\d+")) m_received[id.Value] = true;
		}

		private string Unboxed(string json)
		{
			if (m_received.IsEmpty || !json.Contains("\"user_box\"")) return json;
			JsonNode answer = JsonNode.Parse(json);
			JsonArray box = answer["user_box"] as JsonArray;
			if (box == null) return json;
			foreach (JsonNode present in box.ToArray())
				if (m_received.ContainsKey(present["present_id"].ToString())) box.Remove(present);
			return answer.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
	}
}
