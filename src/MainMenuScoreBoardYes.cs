/*
 * Ranks a copy of the given users by the score GetScoreFunction supplies, highest first, and fills
 * one row per user, reusing rows made on earlier calls and cloning the template for new ones, then
 * hides any rows left over. Each frame the timer label counts down to the time EndTimerFunction
 * returns. All four delegates must be set before UpdateList or Update runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A competition's scoreboard: the users ranked by their scores, highest first, each with the
/// prize of the place, and the time left until the competition ends.
/// </summary>
public class MainMenuScoreBoardYes : MonoBehaviour
{
	public Func<DateTime> EndTimerFunction;
	public Func<CloudUser, CloudScore> GetScoreFunction;
	public Func<int, CompetitionPlacementPrize> GetPlacementFunction;
	public Func<CloudUser, bool> IsLocalUser;

	public MainMenuScoreBoardItem itemTemplate;

	public UILabel timerLabel;

	public float rowHeight = 0.4f;

	private readonly List<MainMenuScoreBoardItem> items = new List<MainMenuScoreBoardItem>();

	private Game game;

	public void Initialize(Game game)
	{
		this.game = game;
		this.itemTemplate.gameObject.SetActive(false);
	}

	public void UpdateList(List<CloudUser> users)
	{
		List<CloudUser> ranked = new List<CloudUser>(users);
		// Reversed comparison sorts descending; a user with no score counts as -1, so scores 5,
		// none and 12 come out as 12, 5, none.
		ranked.Sort((a, b) => ScoreOf(this.GetScoreFunction(b)).CompareTo(ScoreOf(this.GetScoreFunction(a))));
		for (int i = 0; i < ranked.Count; i++)
		{
			// Rows are added one at a time, so a new row is needed exactly when i reaches the row
			// count.
			if (i == this.items.Count)
			{
				MainMenuScoreBoardItem made = UnityEngine.Object.Instantiate(this.itemTemplate);
				made.transform.parent = this.itemTemplate.transform.parent;
				// Each clone sits rowHeight below the template per place: with 0.4, the fourth row
				// (i = 3) is 1.2 lower.
				made.transform.localPosition = this.itemTemplate.transform.localPosition - new Vector3(0f, i * this.rowHeight, 0f);
				this.items.Add(made);
			}
			MainMenuScoreBoardItem item = this.items[i];
			bool local = this.IsLocalUser(ranked[i]);
			item.gameObject.SetActive(true);
			item.Initialize(this.game, ranked[i], this.GetScoreFunction(ranked[i]), this.game.Director.FacebookClient, local);
			item.SetRank(i + 1, local);
			// Placement index is zero-based, while the rank shown is i + 1.
			CompetitionPlacementPrize prize = this.GetPlacementFunction(i);
			item.prizeLabel.text = prize == null ? string.Empty : Language.FormatNumber(prize.Coins);
		}
		for (int i = ranked.Count; i < this.items.Count; i++)
		{
			this.items[i].gameObject.SetActive(false);
		}
	}

	private static int ScoreOf(CloudScore score)
	{
		return score != null ? score.Score : -1;
	}

	private void Update()
	{
		TimeSpan left = this.EndTimerFunction() - DateTime.UtcNow;
		// Once the end has passed the label is empty; 1 day 2 h 5 min 9 s reads "1d 02:05:09".
		this.timerLabel.text = left.Ticks > 0 ? string.Format("{0}d {1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds) : string.Empty;
	}
}
