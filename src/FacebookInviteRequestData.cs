/// <summary>
/// The data an invite carries, so the invited player's game knows who sent it.
/// </summary>
public class FacebookInviteRequestData
{
	public FacebookInviteRequestData(string cloudId, string facebookId)
	{
		this.CloudId = cloudId;
		this.FacebookId = facebookId;
	}

	[JsonSerializable("cloudId")]
	public string CloudId { get; private set; }

	[JsonSerializable("facebookId")]
	public string FacebookId { get; private set; }
}
