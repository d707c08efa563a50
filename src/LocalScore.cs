/// <summary>
/// The local best league score, and whether it has reached the server.
/// </summary>
public class LocalScore
{
	[JsonSerializable("score")]
	public int Score { get; set; }

	[JsonSerializable("videoId")]
	public int VideoId { get; set; }

	[JsonSerializable("submitted")]
	public bool SubmittedToCloud { get; set; }
}
