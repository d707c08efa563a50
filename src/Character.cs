using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Runtime state of one owned character: medals, rank cap, missions and outfits, all saved as JSON.
/// </summary>
public class Character : Entity<Character, CharacterDefinition>
{
	/// <summary>
	/// Rank caps rise in steps of 25 up to 75, and ranks are zero-based.
	/// </summary>
	public const int MaxRankStep = 25;
	public const int MaxRankOverall = 75;

	/// <summary>
	/// Raised only when IsRankMaxedOut actually changes value.
	/// </summary>
	public System.Action<Character> IsRankMaxedOutChanged;

	public Character()
	{
		Missions = new MissionManager();

		BoughtOutfits = new List<string>();
		ClaimedOutfits = new List<string>();
	}
	
	[JsonSerializable("medals")]
	public int Medals { get; set; }

	[JsonSerializable("missions", JsonOption.Embedded)]
	public MissionManager Missions { get; private set; }


	[JsonSerializable("maxRank")]
	public int MaxRank { get; set; }

	private bool isRankMaxedOut;

	public bool IsRankMaxedOut
	{
		get
		{
			return isRankMaxedOut;
		}
		private set
		{
			if (isRankMaxedOut != value)
			{
				isRankMaxedOut = value;
				if (IsRankMaxedOutChanged != null)
				{
					IsRankMaxedOutChanged(this);
				}
			}
		}
	}

	public void CheckForMaxedOut(RankDatabase rankDatabase)
	{
		var result = GetRank(rankDatabase);
		IsRankMaxedOut = result.wasMaxedOut;
	}
	
	public RankDatabase.Result GetRank(RankDatabase rankDatabase)
	{
		// Initialize

		if (MaxRank == 0)
		{
			// Include "+1" since the current rank isn't included in MaxRank. This handles the
			// rare cases where the player already has enough medals to gain another rank, but
			// has not yet ranked up.
			// Also, don't allow people to get rank 50 by these calculations

			var result = rankDatabase.GetRank(Medals, (MaxRankOverall-1));
			// With MaxRank unset, it is derived once from medals; rank is capped at 49 and medals
			// are cut back to match.
			if (result.rank > 49)
			{
				result.rank = 49;
				Medals = rankDatabase.GetMedalsToReachRank(result.rank);
			}

			// There are enough medals to go one rank further than the max rank

			MaxRank = (Mathf.FloorToInt(result.rank / (float)MaxRankStep) + 1) * MaxRankStep;
		}
		
		// Return

		return rankDatabase.GetRank(Medals, MaxRank - 1);
	}

	public void UpgradeMaxRank(RankDatabase rankDatabase)
	{
		MaxRank += MaxRankStep;

		// Don't allow max rank to exceed overall cap
		
		if (MaxRank >= MaxRankOverall)
		{ 
			MaxRank = MaxRankOverall;
		}

		// Update maxed out status

		CheckForMaxedOut(rankDatabase);
	}

	public bool IsUpgradeRankMaxedOut()
	{
		return MaxRank >= MaxRankOverall;
	}

	public bool IsCharacterRankMaxedOut(RankDatabase.Result result)
	{
		// 74 is the last zero-based rank under MaxRankOverall, 75.
		return result.rank >= 74;
	}

	// Outfit

	[JsonSerializable("outfit")]
	public string CurrentOutfitID { get; set; }

	[JsonSerializable("boughtOutfits", JsonOption.Container, typeof(string))]
	public List<string> BoughtOutfits { get; set; }

	[JsonSerializable("claimedOutfits", JsonOption.Container, typeof(string))]
	public List<string> ClaimedOutfits { get; set; }

	public void ApplyOutfit()
	{
		// The default outfit is always bought and claimed, so a new character has a usable outfit.
		var defaultOutfit = Definition.FindDefaultOutfit();
		if (defaultOutfit != null)
		{
			// If this is the first time ApplyOutfit is called, we need to claim/buy the default outfit

			if (!BoughtOutfits.Contains(defaultOutfit.ID))
			{
				BoughtOutfits.Add(defaultOutfit.ID);
			}

			ClaimOutfit(defaultOutfit.ID);

			// Handle fringe cases (when CurrentOutfit is null)

			if (string.IsNullOrEmpty(CurrentOutfitID))
			{
				CurrentOutfitID = defaultOutfit.ID;
			}
		}

		// Change CurrentOutfit

		Definition.ApplyOutfit(CurrentOutfitID);
	}

	public CharacterDefinition.Outfit CurrentOutfit
	{
		get
		{
			return Definition.GetOutfitFromID(CurrentOutfitID);
		}
	}

	/// <summary>
	/// Returns the highest MinimumRank among unlocked outfits, or 0 when none are unlocked.
	/// </summary>
	public int GetMaximumUnlockedOutfit(RankDatabase rankDatabase)
	{
		// Searches for the next unlocked (not next unclaimed) outfit

		int maxValue = 0;
		for(int i = 0; i < Definition.Outfits.Count; ++i)
		{
			if(Definition.Outfits[i].IsUnlocked(this, rankDatabase))
			{
				maxValue = Mathf.Max(maxValue, Definition.Outfits[i].MinimumRank);
			}
		}
		return maxValue;
	}

	public bool IsNewOutfitsAvailable(RankDatabase rankDatabase)
	{
		// Searches for the next unclaimed outfit (not unlocked)
		// that can be pursued with current rank

		int unlockedOutfits = 0;
		for(int i = 0; i < Definition.Outfits.Count; ++i)
		{
			if(Definition.Outfits[i].IsUnlocked(this, rankDatabase))
			{
				unlockedOutfits ++;
			}
		}
		// This compares counts, not IDs, so claimed outfits that are not unlocked still count
		// against unlocked ones.
		return unlockedOutfits > ClaimedOutfits.Count;
	}

	/// <summary>
	/// Returns true only when the ID was newly added; duplicates are ignored.
	/// </summary>
	public bool ClaimOutfit(string outfitID)
	{
		if(!ClaimedOutfits.Contains(outfitID))
		{
			ClaimedOutfits.Add(outfitID);
			return true;
		}
		return false;
	}

	public CharacterDefinition.Outfit GetNextOutfit(RankDatabase rankDatabase)
	{
		// Searches for the next unlocked (not unclaimed) outfit
		// that can be pursued in the upcoming ranks

		CharacterDefinition.Outfit nextOutfit = null;
		int minValue = int.MaxValue;
		int currentRank = GetRank(rankDatabase).rank;
		for(int i = 0; i < Definition.Outfits.Count; ++i)
		{
			// Only outfits whose MinimumRank is above the current rank count; the nearest one
			// wins, or null if there is none.
			int diff = Definition.Outfits[i].MinimumRank - currentRank;

			// Ignore already unlocked outfits

			if(diff <= 0){ continue; }


			if(diff < minValue)
			{
				nextOutfit = Definition.Outfits[i];
				minValue = diff;
			}
		}
		return nextOutfit;
	}


	public CharacterDefinition.Outfit GetHighestUnlockedOutfit(RankDatabase rankDatabase)
	{
		// Searches for the highest unlocked outfit

		CharacterDefinition.Outfit highestOutfit = null;
		int highestDiff = int.MinValue;
		int currentRank = GetRank(rankDatabase).rank;
		for(int i = 0; i < Definition.Outfits.Count; ++i)
		{
			// Picks the outfit with the largest MinimumRank not above the current rank; null if
			// every outfit is above it.
			int diff = Definition.Outfits[i].MinimumRank - currentRank;


			// Ignore locked outfits
			if(diff > 0){ continue; }


			if(diff > highestDiff)
			{
				highestOutfit = Definition.Outfits[i];
				highestDiff = diff;
			}
		}
		return highestOutfit;
	}
}
