using System.Collections.Generic;

/// <summary>
/// Configured prices of boards, characters or outfits, looked up by name or ID.
/// </summary>
public class PriceList
{
	[JsonSerializable("prices", JsonOption.Container, typeof(PriceDefinition))]
	public List<PriceDefinition> Prices { get; set; }

	/// <summary>
	/// Null when no price is configured for the ID, so the definition's own price applies.
	/// </summary>
	public PriceDefinition GetPrice(string id)
	{
		return this.Prices.Find(price => price.ID == id);
	}
}
