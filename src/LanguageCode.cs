/// <summary>
/// Languages the texts may come in; a code's lowercased name also selects its culture.
/// </summary>
public enum LanguageCode
{
	EN,
	DA,
	DE,
	ES,
	FR,
	IT,
	JA,
	KO,
	NL,
	NO,
	PT,
	RU,
	SV,
	ZH,
}
