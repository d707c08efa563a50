public enum LanguageCode
{
	EN,
}
