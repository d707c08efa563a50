/*
 * Describes a playable character and its outfits, with prices that the configuration can override.
 * The Price and TokenID getters look up an entry by character name in the configured character
 * prices and fall back to the serialized original values; each Outfit's Price does the same by
 * outfit ID. OnInitialize links every outfit back to this definition, which outfit price lookups
 * need. Outfit lookup, choosing the default outfit and applying an outfit to SkinModel all work on
 * the Outfits list, and the expiry methods apply only to the Theo character type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterDefinition : EntityDefinition<CharacterDefinition>, ITokenizable
{
	public string Name;
	public int OriginalCoinPrice;
	public int OriginalBucksPrice;
	public string PartialIAPIdentifier;
	public string SkinName;
	public SpecialAbility Ability;

	public string openGraphObjectIdDev;
	public string openGraphObjectIdProd;

	public GamePlayerSkin SkinModel { get; set; }
	public GameObject OutfitSkin { get; set; }

	public string MottoLocalized
	{
		get
		{
			return Language.Get(Name.ToUpper() + "_MOTTO");
		}
	}

	// Social sharing

	public string GetOpenGraphObjectId()
	{
		return openGraphObjectIdProd;
	}

	// ITokenizable

	public string Motto;
	public string tokenID;
	public string TokenID
	{
		get
		{
			// If the config has a definition for this TokenID, use it (to support easier A/B testing)
			if(ConfigurationManager != null && ConfigurationManager.Config.CharacterPrices != null)
			{
				PriceDefinition priceDef = ConfigurationManager.Config.CharacterPrices.GetPrice(Name);
				if(priceDef != null)
				{
					return priceDef.TokenID;
				}
			}

			// Return value already present in actual data
			return tokenID;
		}
		set
		{
			tokenID = value;
		}
	}

	// Outfits

	[Serializable]
	public class Outfit
	{
		[NonSerialized]
		public CharacterDefinition definition;

		public string ID;
		public string Name;
		public string Visual;
		public int OriginalCoinPrice;
		public int OriginalBucksPrice;
		public string PartialIAPIdentifier;

		public int MinimumRank;

		public PriceDefinition Price
		{
			get
			{
				PriceDefinition def = definition.ConfigurationManager.Config.OutfitPrices.GetPrice(ID);
				if(def != null)
				{
					return def;
				}
				else
				{
					return new PriceDefinition{NormalCoinPrice = OriginalCoinPrice, NormalBucksPrice = OriginalBucksPrice};
				}
			}
		}

		public bool IsFree
		{
			get 
			{
				return Price.CoinPrice == 0 && Price.BucksPrice == 0 && string.IsNullOrEmpty(PartialIAPIdentifier);
			}
		}


		public bool IsUnlocked(Character character, RankDatabase rankDatabase)
		{
			// Unlocks one rank early relative to MinimumRank: an outfit with MinimumRank 10
			// unlocks when GetRank reports 9, which the rank-up view displays as 10.
			return character.GetRank(rankDatabase).rank >= MinimumRank-1;
		}

		public bool IsClaimed(Character character)
		{
			return character.ClaimedOutfits.Contains(ID);
		}

		/// <summary>
		/// An outfit can be equipped when its rank is unlocked and it is either free (no price and
		/// no IAP identifier) or recorded as bought.
		/// </summary>
		public bool CanBeEquipped(Character character, RankDatabase rankDatabase)
		{
			if(!IsUnlocked(character, rankDatabase))
			{
				return false;
			}

			if(IsFree)
			{
				return true;
			}

			return character.BoughtOutfits.Contains(ID);
		}

		private Texture2D previewTexture;
		/// <summary>
		/// Loads the thumbnail from Resources on the first call and caches it; UnloadPreviewTexture
		/// releases it and clears the cache so the next call reloads it.
		/// </summary>
		public Texture2D GetPreviewTexture()
		{
			if(previewTexture == null)
			{
				previewTexture = Resources.Load<Texture2D>("Outfits/" + Visual + "_thumb");
			}
			return previewTexture;
		}

		public void UnloadPreviewTexture()
		{
			if(previewTexture != null)
			{
				Resources.UnloadAsset(previewTexture);
				previewTexture = null;
			}
		}
	}
	public List<Outfit> Outfits;

	// Methods

	protected override void OnInitialize()
	{
		for(int i = 0; i < Outfits.Count; ++i)
		{
			Outfits[i].definition = this;
		}
	}
	
	public Outfit GetOutfitFromID(string id)
	{
		for(int i = 0; i < Outfits.Count; ++i)
		{
			if(Outfits[i].ID == id)
			{
				return Outfits[i];
			}
		}

		return null;
	}

	public void ApplyDefaultOutfit()
	{
		ApplyOutfit(FindDefaultOutfit().ID);
	}

	public void ApplyOutfit(string id)
	{
		SkinModel.ApplyOutfit(GetOutfitFromID(id));
	}

	/// <summary>
	/// Picks the outfit with the lowest MinimumRank; strict less-than keeps the earliest outfit on
	/// ties, and an empty list gives null.
	/// </summary>
	public Outfit FindDefaultOutfit()
	{
		int minMedals = int.MaxValue;
		Outfit result = null;
		for(int i = 0; i < Outfits.Count; ++i)
		{
			if(Outfits[i].MinimumRank < minMedals)
			{ 
				minMedals = Outfits[i].MinimumRank;
				result = Outfits[i];
			}
		}
		return result;
	}

	public bool CanExpire(Configuration configuration)
	{
		if (SkinModel.characterType != CharacterType.Theo)
		{
			return false;
		}
		return configuration.TheoExpireDay > 0;
	}

	public bool HasExpired(Configuration configuration)
	{
		if (!CanExpire(configuration))
		{
			return false;
		}
		// The character counts as expired from the configured day onward, compared as day IDs from
		// DateHelper.
		return DateHelper.GetDayID() >= configuration.TheoExpireDay;
	}

	public System.TimeSpan GetTimeToExpire(Configuration configuration)
	{
		// The result becomes negative once the expiry moment has passed.
		return DateHelper.GetLocalTimeFromDayID(configuration.TheoExpireDay) - System.DateTime.Now;
	}

	public PriceDefinition Price
	{
		get
		{
			PriceDefinition def = this.ConfigurationManager.Config.CharacterPrices.GetPrice(Name);
			if(def != null)
			{
				return def;
			}
			else
			{
				return new PriceDefinition{NormalCoinPrice = OriginalCoinPrice, NormalBucksPrice = OriginalBucksPrice};
			}
		}
	}
}
