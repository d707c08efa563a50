/*
 * Designer-set data for one board type. Price and token id are looked up in the remote
 * configuration by Name, falling back to the serialized values. The board's modifier value grows
 * linearly with level. A purchase-price comparison orders coin boards before bucks boards for
 * sorting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoardDefinition : EntityDefinition<BoardDefinition>, ITokenizable
{
	public string Name;

	public BoardDatabase.BoardType boardType;

	public BoardRarity rarity;

	public string PartialIAPIdentifier;

    public SpecialAbility ability;

	public float startingValue;

	public float deltaValue;

	public GameObject prefab;

	public float ProbabilityWeight;

	public string openGraphObjectIdDev;

	public string openGraphObjectIdProd;

	public BoardDefinition.BoardClass boardClass;

	public string tokenID;

	public int originalCoinPrice;

	public int originalBucksPrice;

	/// <summary>
	/// Config wins whenever a price entry exists for Name. The setter only writes the local field,
	/// so a configured token still overrides it.
	/// </summary>
	public string TokenID
	{
		get
		{
			if (this.ConfigurationManager != null && this.ConfigurationManager.Config.BoardPrices != null)
			{
				PriceDefinition price = this.ConfigurationManager.Config.BoardPrices.GetPrice(this.Name);
				if (price != null)
				{
					return price.TokenID;
				}
			}
			return this.tokenID;
		}
		set
		{
			this.tokenID = value;
		}
	}

	private float GetStartValue(PowerupType powerupType)
	{
		return 0f;
	}

	public float GetPowerupValue(PowerupType powerupType, BoardDatabase database, int level)
	{
		return 0f;
	}

	public float GetModifierValue(Game game, int level)
	{
		// Linear in level. For example, startingValue 1, deltaValue 0.5 and level 4 give 1 + 4 ×
		// 0.5 = 3.
		float modifierValue = this.startingValue + level * this.deltaValue;
        if (this.ability == SpecialAbility.FriendX10)
        {
            if (game.Director.FacebookClient.IsSessionValid)
            {
                List<CloudUser> cachedFriends = game.Director.CloudClient.CachedFriends;
                if (cachedFriends != null)
                {
                    // FriendX10 adds 10 per cached cloud friend, but only while the Facebook
                    // session is valid. Three friends add 30.
                    modifierValue += cachedFriends.Count * 10f;
                }
            }
        }
		return modifierValue;
	}

	/// <summary>
	/// Same-currency boards compare by price. In mixed cases, a board with a coin price sorts
	/// first, and any other case returns 1, so this never returns 0 across currencies.
	/// </summary>
	public int ComparePurchasePrices(BoardDefinition other)
	{
		if (this.Price.BucksPrice > 0 && other.Price.BucksPrice > 0)
		{
			return this.Price.BucksPrice.CompareTo(other.Price.BucksPrice);
		}
		if (this.Price.CoinPrice > 0 && other.Price.CoinPrice > 0)
		{
			return this.Price.CoinPrice.CompareTo(other.Price.CoinPrice);
		}
		if (this.Price.CoinPrice > 0)
		{
			return -1;
		}
		return 1;
    }

    public string GetOpenGraphObjectId()
    {
        return this.openGraphObjectIdProd;
    }

    public PriceDefinition Price
    {
        get
        {
            PriceDefinition price = this.ConfigurationManager.Config.BoardPrices.GetPrice(this.Name);
            // Boards without a configured entry get a new PriceDefinition on each read, built from
            // the serialized prices.
            return price != null ? price : new PriceDefinition()
            {
                NormalCoinPrice = this.originalCoinPrice,
                NormalBucksPrice = this.originalBucksPrice
            };
        }
    }

    public enum BoardClass
    {
        Skateboard,
        Scooter
    }
}
