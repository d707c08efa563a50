/// <summary>
/// A user as CloudClientBase caches it, looked up by its CloudId.
/// </summary>
public class CloudUser
{
	[JsonSerializable("cloudId")]
	public string CloudId { get; set; }

	[JsonSerializable("facebookId")]
	public string FacebookId { get; set; }

	[JsonSerializable("displayName")]
	public string DisplayName { get; set; }
}
