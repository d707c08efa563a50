// Prime31 stand-in: MiniJSON, JSON text to and from Hashtable, ArrayList, double, string and bool, done by Newtonsoft.Json.
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
	private static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

	// Objects come back as Hashtable, arrays as ArrayList, numbers as double; text that is not JSON gives null.
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			return FromToken(JsonConvert.DeserializeObject<JToken>(json, readSettings));
		}
		catch (JsonException)
		{
			return null;
		}
	}

	// Writes dictionaries (Hashtable, Dictionary) as objects, lists (ArrayList, List) as arrays, and primitives as themselves.
	public static string jsonEncode(object json)
	{
		return JsonConvert.SerializeObject(json);
	}

	private static object FromToken(JToken token)
	{
		if (token == null)
		{
			return null;
		}
		switch (token.Type)
		{
			case JTokenType.Object:
				Hashtable table = new Hashtable();
				foreach (JProperty property in ((JObject)token).Properties())
				{
					table[property.Name] = FromToken(property.Value);
				}
				return table;
			case JTokenType.Array:
				ArrayList list = new ArrayList();
				foreach (JToken item in (JArray)token)
				{
					list.Add(FromToken(item));
				}
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return (double)token;
			default:
				return ((JValue)token).Value;
		}
	}
}
