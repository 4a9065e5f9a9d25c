// Replacement for the JSONObject Unity asset (not served): hands parsing and writing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

	// 値の本体（Newtonsoft のトークン）。子は list / keys に包んで持つ
	JToken token;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();

	public JSONObject(Type t) : this(t == Type.OBJECT ? new JObject() : t == Type.ARRAY ? new JArray() : (JToken)JValue.CreateNull()) { }
	public JSONObject(string text) : this(JToken.Parse(text)) { }
	JSONObject(JToken t)
	{
		token = t;
		if (t is JObject o)
			foreach (JProperty p in o.Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
		else if (t is JArray a)
			foreach (JToken c in a) list.Add(new JSONObject(c));
	}

	public Type type => token.Type switch
	{
		JTokenType.Object => Type.OBJECT,
		JTokenType.Array => Type.ARRAY,
		JTokenType.String => Type.STRING,
		JTokenType.Integer or JTokenType.Float => Type.NUMBER,
		JTokenType.Boolean => Type.BOOL,
		_ => Type.NULL,
	};
	public string str => token.Type == JTokenType.String ? (string)token : null;
	public double n => type == Type.NUMBER ? (double)token : 0d;
	public JSONObject this[int index] => list[index];

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	// 呼び出し側は文字列値を引用符付きで渡す（"\"" + dir + "\""）。囲みの引用符は外して文字列として持つ
	public void AddField(string name, string val)
	{
		// NGUI's JSONObject keeps the string exactly as given; this stub strips one pair of
		// surrounding quotes, so the value "\"up\"" is stored as up.
		if (val != null && val.Length >= 2 && val[0] == '"' && val[val.Length - 1] == '"') val = val.Substring(1, val.Length - 2);
		JValue v = new JValue(val);
		if (token.Type == JTokenType.Null) token = new JObject();
		((JObject)token).Add(name, v);
		keys.Add(name);
		list.Add(new JSONObject(v));
	}

	// 配列・オブジェクト・数値などは JSON の字句。文字列の値は中身そのまま（呼び出し側が DateTime.Parse や URL にそのまま使う）
	public override string ToString() => token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
}
