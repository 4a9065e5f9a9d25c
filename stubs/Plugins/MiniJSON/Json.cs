// Replacement for MiniJSON (Calvin Rien's MiniJSON, not served): hands parsing and writing on to Newtonsoft.Json, answering with MiniJSON's
// shapes: Dictionary<string, object> for objects, List<object> for arrays, long or double for numbers, string, bool and null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static partial class Json
	{
		/// <summary>Parses a JSON string; null when it is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
				{
					JToken token = JToken.ReadFrom(reader);
					return ToObject(token);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>Writes dictionaries, lists, strings, numbers, bools and null as JSON.</summary>
		public static string Serialize(object obj)
		{
			// Newtonsoft writes other objects' public members; MiniJSON writes their ToString() as
			// a string.
			return JsonConvert.SerializeObject(obj);
		}

		private static object ToObject(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken t in (JArray)token) list.Add(ToObject(t));
					return list;
				case JTokenType.Integer:
					return token.Value<long>();
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return token.Value<string>();
			}
		}
	}
}
