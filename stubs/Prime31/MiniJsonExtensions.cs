// Prime31 stand-in: MiniJSON's extension methods, JSON text to a Hashtable and a dictionary to JSON text.
using System.Collections;

public static class MiniJsonExtensions
{
	// Null when the text is not a JSON object.
	public static Hashtable hashtableFromJson(this string json)
	{
		return MiniJSON.jsonDecode(json) as Hashtable;
	}

	public static string toJson(this IDictionary obj)
	{
		return MiniJSON.jsonEncode(obj);
	}
}
