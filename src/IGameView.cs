/// <summary>
/// A view that the menu initializes once and that a director pops when it reports Finished.
/// </summary>
public interface IGameView
{
	void Initialize(GameMenu gameMenu);

	bool Finished { get; }
}
