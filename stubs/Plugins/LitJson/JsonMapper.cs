// Replacement for LitJson's JsonMapper (LitJson is not served): hands reading and writing on to Newtonsoft.Json, public fields and properties as LitJson maps them.
using Newtonsoft.Json;

namespace LitJson
{
	public partial class JsonException : System.Exception
	{
		public JsonException(string message, System.Exception inner) : base(message, inner) { }
	}

	public static partial class JsonMapper
	{
		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public static T ToObject<T>(string json)
		{
			try
			{
				return JsonConvert.DeserializeObject<T>(json);
			}
			catch (JsonReaderException e)
			{
				throw new JsonException(e.Message, e);
			}
		}
	}
}
