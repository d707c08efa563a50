/// <summary>
/// One owned boost, saved as JSON with its amount and activated flag.
/// </summary>
public class Boost : Entity<Boost, BoostDefinition>
{
	[JsonSerializable("amount")]
	public int Amount { get; set; }

	[JsonSerializable("activated")]
	public bool IsActivated { get; set; }
}
