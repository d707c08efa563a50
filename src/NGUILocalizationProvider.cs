/// <summary>
/// Hands the UI toolkit's localized labels the game's texts.
/// </summary>
public static class NGUILocalizationProvider
{
	public static void Init()
	{
		UILocalize.Localize = Language.Get;
	}
}
