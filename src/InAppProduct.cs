/// <summary>
/// A product the store sells, under its full identifier.
/// </summary>
public class InAppProduct
{
	public string Identifier { get; set; }
	public InAppProductTactileInfo TactileInfo { get; set; }

	public string Type { get { return this.TactileInfo.Type; } }
	public int Amount { get { return this.TactileInfo.Amount; } }
	public string FormattedPrice { get { return this.TactileInfo.FormattedPrice; } }
}
