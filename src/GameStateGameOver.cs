using System.Collections;
using UnityEngine;

/// <summary>
/// The run is over: its results go to the player's data and are saved, a new best score and a friend
/// passed are celebrated, and the menu returns.
/// </summary>
public class GameStateGameOver : GameState
{
	protected override IEnumerator Logic()
	{
		GameSession session = this.game.Session;
		UserSettingsManager userSettings = this.game.Director.UserSettings;

		session.ApplyRank(userSettings.Characters.Current.GetRank(this.game.Director.rankDatabase).rank);
		// The owned boards of the current board's type raise the run's coins or score, whichever
		// their modifier names, by their bonus in percent.
		BoardDefinition board = userSettings.Boards.Current.Definition;
		float bonus = 1f + userSettings.Boards.GetModifierValueOfType(this.game, board) / 100f;
		if (board.boardType.ModifierType.Name == "Coins")
		{
			session.Coins = Mathf.CeilToInt(session.Coins * bonus);
		}
		else
		{
			session.Score = Mathf.CeilToInt(session.Score * bonus);
		}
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
		// A skateboard plays the friends' tournament, any other board the league; the run counts
		// toward that competition's participation rewards.
		TournamentManager tournament = this.game.Director.TournamentManager;
		CloudScore own = tournament.GetActiveTournamentScore();
		int oldScore = own != null ? own.Score : 0;
		if (userSettings.Boards.Current.Definition.boardClass == BoardDefinition.BoardClass.Skateboard)
		{
			tournament.SubmitScore(score);
			userSettings.TournamentParticipationRewards.MarkRun();
		}
		else
		{
			this.game.Director.LeagueManager.SubmitScore(score);
			userSettings.LeagueParticipationRewards.MarkRun();
		}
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

		// The friend right below the own score in the sorted standings was passed by this run.
		own = tournament.GetActiveTournamentScore();
		int rank = own != null ? tournament.ActiveTournament.Scores.IndexOf(own) : -1;
		CloudScore friend = rank >= 0 && rank + 1 < tournament.ActiveTournament.Scores.Count ? tournament.ActiveTournament.Scores[rank + 1] : null;
		if (friend != null && friend.Score > oldScore && friend.Score < score)
		{
			BeatFriendsView view = this.game.GameMenu.OverlayViews.PushView<BeatFriendsView>();
			view.Show(new CloudScore { UserId = own.UserId, Score = oldScore }, friend, rank, score);
			while (!view.Finished)
			{
				yield return null;
			}
		}

		this.game.CurrentState = Game.State.MainMenu;
	}
}
