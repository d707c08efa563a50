using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts: for each language, its sheets, each a table from key to text. Keys missing
/// in a language fall back to the default language.
/// </summary>
public class LocalizationSettings : ScriptableObject
{
	public LanguageCode defaultLanguage;

	public Dictionary<LanguageCode, Dictionary<string, Dictionary<string, string>>> texts;
}
