using UnityEngine;

/// <summary>
/// Rewards for taking part in a competition: the runs played toward the next reward, and a claim
/// button once rewards are reached, which pays their coins and bucks.
/// </summary>
public class ParticipationRewardMenu : MonoBehaviour
{
	public UILabel progressLabel;

	public UILabel prizeLabel;

	public GameObject claimButton;

	private Game game;

	private ParticipationRewardManager manager;

	public void Initialize(Game game, ParticipationRewardManager manager)
	{
		this.game = game;
		this.manager = manager;
	}

	/// <summary>
	/// Animated, the claim button pulses when it appears.
	/// </summary>
	public void UpdateUI(bool animate)
	{
		ParticipationRewardDefinition next = this.manager.Rewards.Find(r => r.GetState(this.manager) != ParticipationRewardDefinition.State.Claimed);
		this.progressLabel.text = next == null ? string.Empty : string.Format("{0}/{1}", Mathf.Min(this.manager.Runs, next.RunCount), next.RunCount);
		this.prizeLabel.text = next == null ? string.Empty : string.Format(Language.Get("PRIZE_COINS_AND_BUCKS"), Language.FormatNumber(next.CoinPrize), Language.FormatNumber(next.BucksPrize));
		bool claim = this.manager.IsThereAnythingThatNeedsClaiming();
		if (animate && claim && !this.claimButton.activeSelf)
		{
			FiberCtrl.Pool.Run(FiberAnimations.ScaleTransform(this.claimButton.transform, Vector3.one * 1.3f, Vector3.one, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), 0.3f));
		}
		this.claimButton.SetActive(claim);
	}

	private void ClaimRewardClicked(UIEvent e)
	{
		if (!this.claimButton.activeSelf)
		{
			return;
		}
		UserSettingsManager userSettings = this.game.Director.UserSettings;
		foreach (ParticipationRewardDefinition reward in this.manager.Rewards)
		{
			if (reward.GetState(this.manager) == ParticipationRewardDefinition.State.NeedsClaiming)
			{
				userSettings.Currency.Coins += reward.CoinPrize;
				userSettings.Currency.Diamonds += reward.BucksPrize;
			}
		}
		this.manager.SetClaimedRun(this.manager.Runs);
		userSettings.Save();
		this.UpdateUI(false);
	}
}
