using UnityEngine;

/// <summary>
/// Daily event tab of the main menu: the day's missions with their progress, the prize, and a
/// claim button once every mission is complete.
/// </summary>
public class MainMenuDailyEvent : MonoBehaviour
{
	public UILabel prizeLabel;

	public UILabel missionsLabel;

	public GameObject claimButton;

	private Game game;

	public void Initialize(GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
	}

	private void TabShown()
	{
		DailyEventManager dailyEvent = this.game.Director.UserSettings.DailyEvent;
		this.prizeLabel.text = dailyEvent.Definition != null ? dailyEvent.PrizeDescription : string.Empty;
		this.missionsLabel.text = string.Join("\n", dailyEvent.Missions.ActiveMissions.ConvertAll(m => string.Format("{0} {1}/{2}", m.Definition.FormattedTitle, Mathf.Min(m.Progress, m.Definition.Amount), m.Definition.Amount)));
		this.claimButton.SetActive(dailyEvent.NeedBadge);
	}

	private void ClaimDailyEventClicked(UIEvent e)
	{
		this.game.Director.UserSettings.DailyEvent.ClaimPrize(this.game);
		this.TabShown();
	}
}
