/// <summary>
/// The credits, over the settings until closed.
/// </summary>
public class CreditsView : View, IGameView
{
	private bool finished;

	public void Initialize(GameMenu gameMenu)
	{
	}

	public bool Finished
	{
		get { return this.finished; }
	}

	public void Show()
	{
		this.finished = false;
	}

	private void CloseClicked(UIEvent e)
	{
		this.finished = true;
	}
}
