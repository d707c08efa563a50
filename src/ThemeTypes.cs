/// <summary>
/// The themes ThemeManager can report as CurrentTheme; NewYork is the only member.
/// </summary>
public enum ThemeTypes
{
	NewYork,
}
