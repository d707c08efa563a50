/*
 * Describes one day's event loaded from JSON: its date, its mission IDs, and a prize given by
 * kind, amount and a data string that holds a token ID for token prizes. GetDayID turns the date
 * into a day ID at local midnight, and Equals compares all of these fields. GetRealPrize and
 * GetPrizeDesription both look the token up in a list the caller supplies. The first swaps an
 * already unlocked token for one gearbox, and the second builds localized prize text.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyEventDefinition {
    public DailyEventDefinition() {
	}
	
	public int GetDayID() {
		// The DateTime constructor throws ArgumentOutOfRangeException when Year, Month and Day
		// don't form a valid date, such as the zeros of an unset definition.
		return DateHelper.GetDayIDFromDate(new DateTime(this.Year, this.Month, this.Day, 0, 0, 0, DateTimeKind.Local));
	}
	
	[JsonSerializable("day")]
	public int Day { get; set; }

	[JsonSerializable("month")]
	public int Month { get; set; }
	
	[JsonSerializable("year")]
	public int Year { get; set; }
	
	[JsonSerializable("missionIDs", JsonOption.Container, typeof(string))]
	public List<string> MissionIDs { get; set; }

	[JsonSerializable("prize")]
	public DailyEventPrize Prize { get; set; }
	
	[JsonSerializable("prizeAmount")]
	public int PrizeAmount { get; set; }

	[JsonSerializable("prizeData")]
	public string PrizeData { get; set; }
	
	public bool Equals(DailyEventDefinition d) {
		if (d == null) {
			return false;
		}
		bool equal = d.Day == this.Day
			&& d.Month == this.Month 
			&& d.Year == this.Year
			&& this.Prize == d.Prize
			&& this.PrizeAmount == d.PrizeAmount
			&& this.PrizeData == d.PrizeData;

		if (equal == false) {
			return false;
		}
		//check missions
		if (d.MissionIDs == null && this.MissionIDs == null) {
			return true;
		} else if (d.MissionIDs != null && this.MissionIDs == null) {
			return false;
		} else if (d.MissionIDs == null && this.MissionIDs != null) {
			return false;
		}

		// missions are not null
		if (d.MissionIDs.Count != this.MissionIDs.Count) {
			return false;
		}

		// Equal counts plus every ID of each list present in the other count as a match, so order
		// is ignored.
		for (int i = 0; i < d.MissionIDs.Count; i++) {
			if (this.MissionIDs.Contains(d.MissionIDs[i]) == false || d.MissionIDs.Contains(this.MissionIDs[i]) == false) {
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Linear search by exact ID that returns the first match, or null if none matches.
	/// </summary>
	private TokenDefinition GetTokenFromID(List<TokenDefinition> tokens, string ID) {
		for (int i = 0; i < tokens.Count; i++) {
			if (tokens[i].ID == ID) {
				return tokens[i];
			}
		}
		return null;
	}
	
	public DailyEventDefinition GetRealPrize(List<TokenDefinition> tokens, TokenManager tokenManager) {
		if (this.Prize == DailyEventPrize.Token) {
			TokenDefinition token = this.GetTokenFromID(tokens, this.PrizeData);
			if (tokenManager.IsTokenUnlocked(token)) {
				// The substitute carries only prize fields, so its date is all zeros and its
				// MissionIDs is null.
				return new DailyEventDefinition() {
					Prize = DailyEventPrize.GearBox,
					PrizeAmount = 1
				};
			}
		}
		return this;
	}

	public string GetPrizeDesription(List<TokenDefinition> tokens, TokenManager tokenManager) {
		switch (this.Prize) {
		case DailyEventPrize.Token:
			string name = null;
			TokenDefinition token = this.GetTokenFromID(tokens, this.PrizeData);
			if (token != null) {
				name = tokenManager.GetTokenEntityName(token);
			}
			// The template gets the formatted amount as {0} and the token name as {1}, or an empty
			// string when the token isn't found.
			return string.Format(Language.Get(this.PrizeAmount == 1 ? "TOKEN_PRIZE_TEXT_SINGULAR" : "TOKEN_PRIZE_TEXT_PLURAL"), Language.FormatNumber(this.PrizeAmount), (name != null ? name : string.Empty));

		case DailyEventPrize.Bucks:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "BUCK" : "BUCK_PLURAL");
		case DailyEventPrize.Coins:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "COIN" : "COINS");
		case DailyEventPrize.FinalBlast:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "FINAL_BLAST" : "FINAL_BLAST_PLURAL");
		case DailyEventPrize.Headstart:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "HEAD_START" : "HEADSTART_PLURAL");
		case DailyEventPrize.Shield:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "FORCE_FIELD" : "FORCE_FIELD_PLURAL");
		case DailyEventPrize.GearBox:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "GEARBOX" : "GEARBOX");
		case DailyEventPrize.SuperGearBox:
			return Language.FormatNumber(this.PrizeAmount) + " " + Language.Get(this.PrizeAmount == 1 ? "SUPERBOX" : "SUPERBOX");
		}

		// Prize kinds without a case fall back to the amount followed by the enum member's name.
		return string.Format("{0} {1}", Language.FormatNumber(this.PrizeAmount), this.Prize.ToString());
	}
}
