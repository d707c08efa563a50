using System;
using System.Collections.Generic;
using UnityEngine;

/*!
 * \ingroup Utils
 * Static wrapper for the language manager.
 */
public static class Language
{
    /// <summary>
    /// Handlers are stored on the instance's languageUpdated, not here, so they must be removed
    /// through this same event to be released.
    /// </summary>
    public static event Action LanguageUpdated
    {
        add    { LanguageInternal.Instance.languageUpdated += value; }
        remove { LanguageInternal.Instance.languageUpdated -= value; }
    }

    /// <summary>
    /// The asset.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="type">Type.</param>
    public static UnityEngine.Object GetAsset(string name, System.Type type)
    {
        return LanguageInternal.Instance.GetAsset(name, type);
    }

    /// <summary>
    /// The asset.
    /// </summary>
    /// <param name="name">Name.</param>
    public static UnityEngine.Object GetAsset(string name)
    {
        return LanguageInternal.Instance.GetAsset(name);
    }


    /// <summary>
    /// Currents the language.
    /// </summary>
    public static LanguageCode CurrentLanguage()
    {
        return LanguageInternal.Instance.CurrentLanguage();
    }

    /// <summary>
    /// Get the specified key.
    /// </summary>
    /// <param name="key">Key.</param>
    public static string Get(string key)
    {
        return LanguageInternal.Instance.Get(key);
    }

	public static IEnumerable<string> GetKeysInSheet(string textSet) {
		return LanguageInternal.Instance.GetKeysInSheet(textSet);
	}

    /// <summary>
    /// Looks the key up in the named text set instead of the default one.
    /// </summary>
    public static string Get(string key, string textSet)
    {
        return LanguageInternal.Instance.Get(key, textSet);
    }

	/// <summary>
	/// Gets the languages.
	/// </summary>
	/// <returns>The languages.</returns>
	public static string[] GetLanguages()
	{
		return LanguageInternal.Instance.GetLanguages();
	}

    /// <summary>
    /// Switchs the language.
    /// </summary>
    /// <returns><c>true</c>, if language was switched, <c>false</c> otherwise.</returns>
    /// <param name="langCode">Lang code.</param>
    public static bool SwitchLanguage(string langCode)
    {
        return LanguageInternal.Instance.SwitchLanguage(langCode);
    }

    public static bool SwitchLanguage(LanguageCode code)
    {
        return LanguageInternal.Instance.SwitchLanguage(code);
    }
	
	public static string FormatNumber(this int number, bool compact = false) {
		return LanguageInternal.Instance.FormatNumber(number, compact);
	}
	
	public static string FormatNumber(long number) {
		return LanguageInternal.Instance.FormatNumber(number);
	}

    public static LocalizationSettings Settings
    {
        get
        {
            return LanguageInternal.Instance.settings;
        }
    }

	/// <summary>
	/// Enum.Parse is case-sensitive and throws ArgumentException when the name is not a
	/// SystemLanguage member, so pass exact enum names such as "English".
	/// </summary>
	public static string LanguageNameStringToCode(string fullLanguageName) {
		return LanguageInternal.LanguageNameToCode((SystemLanguage) Enum.Parse(typeof(SystemLanguage), fullLanguageName)).ToString();
	}

	public static System.Globalization.CultureInfo CultureInfo {
		get {
			return LanguageInternal.Instance.CultureInfo;
		}
	}
	
	/// <summary>
	/// Character used between thousands groups in the current language.
	/// </summary>
	public static char ThousandSeperator {
		get {
			return LanguageInternal.Instance.ThousandSeperator;
		}
	}
}
