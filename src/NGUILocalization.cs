/// <summary>
/// The UI toolkit's text lookup, answered by the game's language manager.
/// </summary>
public static class NGUILocalization
{
	public static string Get(string key)
	{
		return Language.Get(key);
	}
}
