public class ThemeManager
{
	private static ThemeManager instance = new ThemeManager();

	public static ThemeManager Instance
	{
		get { return instance; }
	}

	// The game ships one theme; its settings prefab is Settings/GameSettings_NewYork.
	public ThemeTypes CurrentTheme { get; private set; }
}
