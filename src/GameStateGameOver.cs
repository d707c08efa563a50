using System.Collections;

/// <summary>
/// The run is over: its results go to the player's data and are saved, a new best score is
/// celebrated, and the menu returns.
/// </summary>
public class GameStateGameOver : GameState
{
	protected override IEnumerator Logic()
	{
		GameSession session = this.game.Session;
		UserSettingsManager userSettings = this.game.Director.UserSettings;

		session.ApplyRank(userSettings.Characters.Current.GetRank(this.game.Director.rankDatabase).rank);
		int score = session.ScoreDisplayValue;
		int distance = session.SkateDistanceDisplayValue;
		bool newBestScore = score > userSettings.Stats.BestScore;
		session.FinalScoreAfterGameOverView = score;

		// The run's coins and coin streak bonus are banked without a notification of their own.
		this.game.DisableCurrecyNotification = true;
		userSettings.Currency.Coins += session.Coins + session.StreakCoins;
		this.game.DisableCurrecyNotification = false;

		userSettings.Stats.RunCompleted(score, distance, session.Coins);
		userSettings.Tokens.EndRun(this.game);
		if (userSettings.Tokens.TokenPickedUp != null)
		{
			userSettings.Tokens.CheckForPrizes(this.game);
		}
		if (newBestScore)
		{
			this.game.Director.GameEventManager.FireEvent(GameEventType.BeatOwnHighScore);
		}
		this.game.Director.TournamentManager.SubmitScore(score);
		// A skateboard run counts for the tournament's participation rewards, any other for the league's.
		(userSettings.Boards.Current.Definition.boardClass == BoardDefinition.BoardClass.Skateboard ? userSettings.TournamentParticipationRewards : userSettings.LeagueParticipationRewards).MarkRun();
		Module module = this.game.LevelSpawner.GameElementSpawner.CurrentModule;
		this.game.Director.Analytics.LogEOR(module != null ? module.ID : string.Empty, session.DeathPosition, session.SkateDistance, session.Score, session.TimePlayed, session.Coins, session.DeathType);
		this.game.SaveUserSettings();
		this.game.Helicopter.gameObject.SetActive(false);

		if (newBestScore)
		{
			NewHighScoreView view = this.game.GameMenu.OverlayViews.PushView<NewHighScoreView>();
			view.Show(score, distance);
			while (!view.Finished)
			{
				yield return null;
			}
		}

		this.game.CurrentState = Game.State.MainMenu;
	}
}
