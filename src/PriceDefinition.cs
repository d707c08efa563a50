/// <summary>
/// JSON-mapped item price with normal and sale amounts. Any positive sale amount marks the item on
/// sale and replaces the normal price for that currency, so OnSaleCoinPrice 0 with OnSaleBucksPrice
/// 40 keeps the normal coin price but charges 40 bucks.
/// </summary>
public class PriceDefinition {
	
	public PriceDefinition() {
	}
	
	[JsonSerializable("id")]
	public string ID 
	{
		get; set;
	}	
	
	[JsonSerializable("coinPrice")]
	public int NormalCoinPrice 
	{
		get; set;
	}	
	
	[JsonSerializable("bucksPrice")]
	public int NormalBucksPrice 
	{
		get; set;
	}	
	
	[JsonSerializable("onSaleCoinPrice")]
	public int OnSaleCoinPrice 
	{
		get; set;
	}	
	
	[JsonSerializable("onSaleBucksPrice")]
	public int OnSaleBucksPrice 
	{
		get; set;
	}	
	
	[JsonSerializable("isNew")]
	public bool IsNew 
	{
		get; set;
	}
	
	[JsonSerializable("tokenID")]
	public string TokenID 
	{
		get; set;
	}
	
	public bool IsOnSale 
	{
		get { return (this.OnSaleCoinPrice > 0 || this.OnSaleBucksPrice > 0); }
	}
	
	public int CoinPrice {
		get { return this.OnSaleCoinPrice > 0 ? this.OnSaleCoinPrice : this.NormalCoinPrice; }
	}
	
	public int BucksPrice {
		get { return this.OnSaleBucksPrice > 0 ? this.OnSaleBucksPrice : this.NormalBucksPrice; }
	}
	
}
