// Part of the stand-in for the game's servers (a game's server is not rebuilt): the new account's nickname and sex that the last
// api/initialize.php sent, which every later answer puts into its user_base (an account that api/convert.php took over keeps the files').
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		/// <summary>The nickname (unescaped, as the client sends it URI-escaped) and the sex of the last api/initialize.php; null before it and after an api/convert.php.</summary>
		private Tuple<string, int> m_player;

		private void Initialize(Request request)
		{
			if (request.Path == "api/convert.php") m_player = null;
			if (request.Path == "api/initialize.php") m_player = Tuple.Create(Uri.UnescapeDataString(Named(request.Body, "nickname")), int.Parse(Named(request.Body, "sex")));
		}

		private string Renamed(string json)
		{
			Tuple<string, int> player = m_player;
			if (player == null || !json.Contains("\"user_base\"")) return json;
			JsonNode answer = JsonNode.Parse(json);
			JsonObject user = answer["user_base"] as JsonObject;
			if (user == null) return json;
			user["name"] = player.Item1;
			user["gender"] = player.Item2;
			return answer.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}
	}
}
