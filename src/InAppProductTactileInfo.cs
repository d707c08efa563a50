/// <summary>
/// A store product as the configuration describes it: what it gives and what it costs.
/// </summary>
public class InAppProductTactileInfo
{
	/// <summary>
	/// Put before a configured (partial) identifier to make the store's product identifier.
	/// </summary>
	public static string IdentifierPrefix = "skaterunner.";

	[JsonSerializable("Identifier")]
	public string Identifier { get; set; }
	// What the product gives: coins, bucks, board, skater, collection or removeads.
	[JsonSerializable("Type")]
	public string Type { get; set; }
	[JsonSerializable("Amount")]
	public int Amount { get; set; }
	[JsonSerializable("Price")]
	public float Price { get; set; }
	[JsonSerializable("FormattedPrice")]
	public string FormattedPrice { get; set; }
	// The regular price while the product is on sale; null when it is not.
	[JsonSerializable("OnSale")]
	public string OnSale { get; set; }
}
