using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The language manager behind Language: loads the texts from Resources/Localization and starts
/// in the device's language when it has texts, else in the default one.
/// </summary>
public class LanguageInternal
{
	private static LanguageInternal instance;

	public Action languageUpdated;

	public LocalizationSettings settings;

	private LanguageCode current;

	public static LanguageInternal Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LanguageInternal();
			}
			return instance;
		}
	}

	private LanguageInternal()
	{
		this.settings = Resources.Load<LocalizationSettings>("Localization");
		if (!this.SwitchLanguage(LanguageNameToCode(Application.systemLanguage)))
		{
			this.current = this.settings.defaultLanguage;
		}
	}

	public CultureInfo CultureInfo
	{
		get { return CultureInfo.GetCultureInfo(this.current.ToString().ToLowerInvariant()); }
	}

	public char ThousandSeperator
	{
		get { return this.CultureInfo.NumberFormat.NumberGroupSeparator[0]; }
	}

	public static LanguageCode LanguageNameToCode(SystemLanguage language)
	{
		switch (language)
		{
		case SystemLanguage.Danish: return LanguageCode.DA;
		case SystemLanguage.German: return LanguageCode.DE;
		case SystemLanguage.Spanish: return LanguageCode.ES;
		case SystemLanguage.French: return LanguageCode.FR;
		case SystemLanguage.Italian: return LanguageCode.IT;
		case SystemLanguage.Japanese: return LanguageCode.JA;
		case SystemLanguage.Korean: return LanguageCode.KO;
		case SystemLanguage.Dutch: return LanguageCode.NL;
		case SystemLanguage.Norwegian: return LanguageCode.NO;
		case SystemLanguage.Portuguese: return LanguageCode.PT;
		case SystemLanguage.Russian: return LanguageCode.RU;
		case SystemLanguage.Swedish: return LanguageCode.SV;
		case SystemLanguage.Chinese: return LanguageCode.ZH;
		default: return LanguageCode.EN;
		}
	}

	/// <summary>
	/// The current language's own version of an asset, under Localization/CODE/, else the asset
	/// itself.
	/// </summary>
	public UnityEngine.Object GetAsset(string name, Type type)
	{
		return Resources.Load("Localization/" + this.current + "/" + name, type) ?? Resources.Load(name, type);
	}

	public UnityEngine.Object GetAsset(string name)
	{
		return this.GetAsset(name, typeof(UnityEngine.Object));
	}

	public LanguageCode CurrentLanguage()
	{
		return this.current;
	}

	/// <summary>
	/// The text of a key in any sheet; a key no language has comes back as itself, so it shows
	/// where its text is missing.
	/// </summary>
	public string Get(string key)
	{
		foreach (LanguageCode code in new[] { this.current, this.settings.defaultLanguage })
		{
			foreach (Dictionary<string, string> sheet in this.settings.texts[code].Values)
			{
				string text;
				if (sheet.TryGetValue(key, out text))
				{
					return text;
				}
			}
		}
		return key;
	}

	public string Get(string key, string textSet)
	{
		string text;
		return this.settings.texts[this.current][textSet].TryGetValue(key, out text) ? text : key;
	}

	public IEnumerable<string> GetKeysInSheet(string textSet)
	{
		return this.settings.texts[this.current][textSet].Keys;
	}

	public string[] GetLanguages()
	{
		return this.settings.texts.Keys.Select(code => code.ToString()).ToArray();
	}

	public bool SwitchLanguage(string code)
	{
		LanguageCode parsed;
		return Enum.TryParse(code, true, out parsed) && this.SwitchLanguage(parsed);
	}

	public bool SwitchLanguage(LanguageCode code)
	{
		if (!this.settings.texts.ContainsKey(code))
		{
			return false;
		}
		this.current = code;
		if (this.languageUpdated != null)
		{
			this.languageUpdated();
		}
		return true;
	}

	/// <summary>
	/// Groups thousands with the language's separator; compact shows 10,000 and more in whole
	/// thousands, as 25K.
	/// </summary>
	public string FormatNumber(long number, bool compact = false)
	{
		if (compact && number >= 10000)
		{
			return this.FormatNumber(number / 1000) + "K";
		}
		return number.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', this.ThousandSeperator);
	}
}
