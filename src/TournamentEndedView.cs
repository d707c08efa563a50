/// <summary>
/// The result of a finished tournament or league: the player's score, placement and prize.
/// Claiming pays the prize into the player's coins and bucks.
/// </summary>
public class TournamentEndedView : View, IGameView
{
	/// <summary>
	/// Show uses this only to pick the title: Tournament shows TOURNAMENT_ENDED, League shows
	/// LEAGUE_ENDED.
	/// </summary>
	public enum GameMode
	{
		Tournament,
		League,
	}

	public UILabel titleLabel;

	public UILabel scoreLabel;

	public UILabel placementLabel;

	public UILabel prizeLabel;

	private GameMenu gameMenu;

	private CompetitionPlacementPrize prize;

	/// <summary>
	/// Show clears it and the first claim sets it, so each shown result pays at most once however
	/// often Claim is clicked.
	/// </summary>
	private bool finished;

	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
	}

	public bool Finished
	{
		get { return this.finished; }
	}

	public void Show(int score, int placement, GameMode mode, CompetitionPlacementPrize prize)
	{
		this.prize = prize;
		this.finished = false;
		this.titleLabel.text = Language.Get(mode == GameMode.Tournament ? "TOURNAMENT_ENDED" : "LEAGUE_ENDED");
		this.scoreLabel.text = Language.FormatNumber(score);
		this.placementLabel.text = string.Format(Language.Get("PLACEMENT"), placement);
		// With no prize the label stays empty; otherwise the format gets coins first, then bucks.
		this.prizeLabel.text = prize == null ? string.Empty : string.Format(Language.Get("PRIZE_COINS_AND_BUCKS"), Language.FormatNumber(prize.Coins), Language.FormatNumber(prize.Bucks));
	}

	private void ClaimClicked(UIEvent e)
	{
		if (this.finished)
		{
			return;
		}
		this.finished = true;
		if (this.prize != null)
		{
			// Initialize must have run first, or gameMenu is null here.
			UserSettingsManager userSettings = this.gameMenu.Game.Director.UserSettings;
			userSettings.Currency.Coins += this.prize.Coins;
			// Bucks go into the Diamonds balance, and Save runs only after both amounts are added.
			userSettings.Currency.Diamonds += this.prize.Bucks;
			userSettings.Save();
		}
	}
}
