/// <summary>
/// Explains how leagues work, until closed.
/// </summary>
public class LeagueInfoView : View, IGameView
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
