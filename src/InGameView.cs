using System.Text;
using UnityEngine;

/// <summary>
/// The run's screen: score, distance, coins, score multiplier, the super skate word and the grind
/// and streak bonuses, with the pause button.
/// </summary>
public class InGameView : View, IGameView
{
	public UILabel scoreLabel;
	public UILabel distanceLabel;
	public UILabel coinsLabel;
	public UILabel multiplierLabel;
	public InGameSuperSkateWord superSkateWord;
	public InGameBonusWidget grindBonus;
	public InGameBonusWidget streakBonus;
	public InGameViewWarningSign warningSign;

	private Game game;
	private GameSession session;
	private readonly StringBuilder bonusText = new StringBuilder();

	public void Initialize(GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
		this.superSkateWord.Initialize(this.game);
		this.grindBonus.Initialize();
		this.streakBonus.Initialize();
		this.game.InBoostSelectionModeChanged += this.HandleBoostSelectionModeChanged;
		this.game.WarningEmitted += this.HandleWarningEmitted;
	}

	// A missile's warning: a sign at the screen's edge at the missile's height, gone when shown.
	private void HandleWarningEmitted(Game game, Vector3 position)
	{
		InGameViewWarningSign sign = Instantiate(this.warningSign);
		sign.transform.parent = this.transform;
		sign.gameObject.SetActive(true);
		sign.WillDestroy = () => Destroy(sign.gameObject);
		sign.StartAnimate(position, game.GameMenu);
	}

	// The boost view is on screen while the run's start offers boosts.
	private void HandleBoostSelectionModeChanged(Game game)
	{
		if (game.InBoostSelectionMode)
		{
			game.GameMenu.OverlayViews.ShowView<BoostView>();
		}
		else
		{
			game.GameMenu.GetView<BoostView>().Finished = true;
		}
	}

	public bool Finished
	{
		get { return false; }
	}

	// Shown when a run starts, and again when it goes on after a continue.
	public void Begin()
	{
		if (this.session == this.game.Session)
		{
			return;
		}
		this.session = this.game.Session;
		this.session.GrindBonusActiveChanged += this.HandleGrindBonusActiveChanged;
		this.session.StreakCompleted += this.HandleStreakCompleted;
		this.grindBonus.Reset();
		this.streakBonus.Reset();
		this.superSkateWord.Clear();
		this.superSkateWord.GameStarted(this.game);
		this.UpdateLabels();
	}

	private void HandleGrindBonusActiveChanged(GameSession session)
	{
		if (session.GrindBonusActive)
		{
			this.grindBonus.Wobble = true;
			this.grindBonus.Show(0f);
		}
		else
		{
			this.grindBonus.Hide(1f);
		}
	}

	private void HandleStreakCompleted(GameSession session, int bonusPoints, bool isCoinStreak)
	{
		this.bonusText.Length = 0;
		this.bonusText.Append('+').Append(bonusPoints);
		this.streakBonus.SetTextFromStringBuilder(this.bonusText);
		this.streakBonus.Show(1.5f);
	}

	private void UpdateLabels()
	{
		this.scoreLabel.text = Language.FormatNumber(this.session.ScoreDisplayValue);
		this.distanceLabel.text = this.session.SkateDistanceDisplay;
		this.coinsLabel.text = Language.FormatNumber(this.session.Coins);
		this.multiplierLabel.text = "x" + this.session.ScoreMultiplier;
		if (this.session.GrindBonusActive)
		{
			this.bonusText.Length = 0;
			this.bonusText.Append('+').Append(Mathf.CeilToInt(this.session.CurrentGrindBonus));
			this.grindBonus.SetTextFromStringBuilder(this.bonusText);
		}
	}

	private void Update()
	{
		if (this.session == null)
		{
			return;
		}
		this.UpdateLabels();
		if (Input.GetKeyDown(KeyCode.Escape) && !this.game.Paused)
		{
			this.PauseClicked(null);
		}
	}

	private void PauseClicked(UIEvent e)
	{
		this.game.GameMenu.OverlayViews.ShowView<PauseMenuView>().Show();
	}
}
