using UnityEngine;

/// <summary>
/// One row of a scoreboard: rank, portrait, name, score and the prize for the place, highlighted
/// for the local player.
/// </summary>
public class MainMenuScoreBoardItem : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UILabel nameLabel;
	public UILabel prizeLabel;
	public GameObject highlight;
	public ProfilePictureLoader picture;

	public void Initialize(Game game, CloudUser user, CloudScore score, FacebookClient facebookClient, bool highlight)
	{
		this.nameLabel.text = user.DisplayName;
		this.scoreLabel.text = Language.FormatNumber(score != null ? score.Score : 0);
		this.highlight.SetActive(highlight);
		this.picture.UpdateUI(facebookClient, user);
	}

	public void SetRank(int rank, bool highlight = false)
	{
		this.rankLabel.text = rank.ToString();
		this.highlight.SetActive(highlight);
	}
}
