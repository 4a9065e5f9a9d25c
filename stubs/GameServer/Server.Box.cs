// Part of the stand-in for the game's servers (a game's server is not rebuilt): the presents of the player's box that the run has received
// (api/present/receive's present_id), which every later answer leaves out of its user_box.
using System;
using System.Collections.Concurrent;
using System.Linq;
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
			foreach (Match id in Regex.Matches(Named(request.Body, "present_id"), "\\d+")) m_received[id.Value] = true;
		}

		/// <summary>Leaves the presents received out of an answer's user_box.</summary>
		private void Unbox(JsonNode answer)
		{
			JsonArray box = answer["user_box"] as JsonArray;
			if (box == null) return;
			foreach (JsonNode present in box.ToArray())
				if (m_received.ContainsKey(present["present_id"].ToString())) box.Remove(present);
		}
	}
}
