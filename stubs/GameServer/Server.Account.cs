// Part of the stand-in for the game's servers (a game's server is not rebuilt): the new account's nickname and sex that the last
// api/initialize.php sent, which every later answer puts into its user_base (an account that api/convert.php took over keeps the files').
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	public sealed partial class Server
	{
		/// <summary>The nickname (unescaped, as the client sends it URI-escaped) and the sex of the last api/initialize.php; null before it and after an api/convert.php.</summary>
		private Tuple<string, int> m_player;

		/// <summary>The account that the request takes over (api/convert.php's transfer id, whose files answer) or makes (api/initialize.php).</summary>
		private void Account(Request request)
		{
			if (request.Path == "api/convert.php") { m_account = Named(request.Body, "id"); m_player = null; }
			if (request.Path == "api/initialize.php") m_player = Tuple.Create(Uri.UnescapeDataString(Named(request.Body, "nickname")), int.Parse(Named(request.Body, "sex")));
		}

		/// <summary>Puts the new account's name and sex into an answer's user_base.</summary>
		private void Rename(JsonNode answer)
		{
			Tuple<string, int> player = m_player;
			JsonObject user = answer["user_base"] as JsonObject;
			if (player == null || user == null) return;
			user["name"] = player.Item1;
			user["gender"] = player.Item2;
		}
	}
}
