/// <summary>
/// Graph user fields id and name, filled from JSON by their attribute keys.
/// </summary>
public class FacebookUser
{
	[JsonSerializable("id")]
	public string Id { get; set; }

	[JsonSerializable("name")]
	public string Name { get; set; }
}
