/*
 * Holds one JSON-mapped price, in coins and bucks, for a character at a given rank.
 */
using System;

[Serializable]
public class CharacterRankGatePrice {
	
	public CharacterRankGatePrice() {}
	
	[JsonSerializable("character")]
	public string Character { get; set; }

	[JsonSerializable("rank")]
	public int Rank { get; set; }
	
	[JsonSerializable("coinprice")]
	public int CoinPrice { get; set; }
	
	[JsonSerializable("bucksprice")]
	public int BucksPrice { get; set; }
	
}
