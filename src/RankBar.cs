using UnityEngine;

/// <summary>
/// The current character's rank, and a medal slot for each medal its next rank takes, filled by
/// the medals won toward it.
/// </summary>
public class RankBar : MonoBehaviour
{
	public SlotProgressBar medals;

	public UILabel rankLabel;

	public void UpdateBar(Game game)
	{
		Character character = game.Director.UserSettings.Characters.Current;
		RankDatabase ranks = game.Director.rankDatabase;
		int rank = character.GetRank(ranks).rank;
		int start = ranks.GetMedalsToReachRank(rank);
		this.rankLabel.text = (rank + 1).ToString();
		this.medals.SlotCount = ranks.GetMedalsToReachRank(rank + 1) - start;
		this.medals.Progress = Mathf.Min(character.Medals - start, this.medals.SlotCount);
	}
}
