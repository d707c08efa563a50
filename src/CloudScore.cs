/// <summary>
/// One user's score, read and written as JSON under userId and score.
/// </summary>
public class CloudScore
{
	[JsonSerializable("userId")]
	public string UserId { get; set; }

	[JsonSerializable("score")]
	public int Score { get; set; }
}
