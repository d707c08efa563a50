using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LanguageInternal
{
	public static LanguageInternal Instance { get { throw new NotImplementedException(); } }

	public Action languageUpdated;
	public LocalizationSettings settings;

	public System.Globalization.CultureInfo CultureInfo { get { throw new NotImplementedException(); } }
	public char ThousandSeperator { get { throw new NotImplementedException(); } }

	public static LanguageCode LanguageNameToCode(SystemLanguage language) { throw new NotImplementedException(); }
	public UnityEngine.Object GetAsset(string name, Type type) { throw new NotImplementedException(); }
	public UnityEngine.Object GetAsset(string name) { throw new NotImplementedException(); }
	public LanguageCode CurrentLanguage() { throw new NotImplementedException(); }
	public string Get(string key) { throw new NotImplementedException(); }
	public string Get(string key, string textSet) { throw new NotImplementedException(); }
	public IEnumerable<string> GetKeysInSheet(string textSet) { throw new NotImplementedException(); }
	public string[] GetLanguages() { throw new NotImplementedException(); }
	public bool SwitchLanguage(string code) { throw new NotImplementedException(); }
	public bool SwitchLanguage(LanguageCode code) { throw new NotImplementedException(); }
	public string FormatNumber(long number) { throw new NotImplementedException(); }
}
