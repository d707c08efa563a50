using TactileModules.Rating.Scripts.Rating;
using UnityEngine;

/// <summary>
/// Asks the player to rate the game with one to five stars: four or five lead to the review page,
/// fewer to the feedback offer.
/// </summary>
public class RatingView : View, IGameView
{
	public GameObject dontAskAgainCheckmark;

	public void Initialize(GameMenu gameMenu)
	{
	}

	public bool Finished { get; private set; }

	public AskForReviewViewResult AskForReviewViewResult { get; private set; }

	public bool DontAskAgainResult { get; private set; }

	public void Show(UserSettingsManager userSettings)
	{
		this.Finished = false;
		this.AskForReviewViewResult = AskForReviewViewResult.Later;
		this.DontAskAgainResult = false;
		this.dontAskAgainCheckmark.SetActive(false);
	}

	/// <summary>
	/// Each star's button sends its count as the payload.
	/// </summary>
	private void StarClicked(UIEvent e)
	{
		this.AskForReviewViewResult = (int)e.payload >= 4 ? AskForReviewViewResult.Review : AskForReviewViewResult.Feedback;
		this.Finished = true;
	}

	private void LaterClicked(UIEvent e)
	{
		this.Finished = true;
	}

	private void DontAskAgainClicked(UIEvent e)
	{
		this.DontAskAgainResult = !this.DontAskAgainResult;
		this.dontAskAgainCheckmark.SetActive(this.DontAskAgainResult);
	}
}
