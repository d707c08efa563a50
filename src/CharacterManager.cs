/*
 * Builds mission and purchase handling on the generic entity manager.
 * SetMissionAndGameEventManagers stores the mission and rank databases that SetUpMissions reads,
 * so it must run before Create is used. It also subscribes to game events and sets up the missions
 * of characters already loaded. Characters made later get their missions in Create. A purchase is
 * matched to a character definition first and then to an outfit of an owned character.
 */
using System;
using UnityEngine;

/// <summary>
/// Every owned character keeps its own missions; game events feed only the current character's,
/// and their completions are raised here as MissionComplete.
/// </summary>
public class CharacterManager : EntityManager<CharacterDefinition, Character>
{
	/// <summary>
	/// SetUpMissions fills each character's missions up to this count.
	/// </summary>
	private const int ActiveMissionCount = 3;

	public event Action<MissionManager, Mission> MissionComplete;

	private MissionDatabase missionDatabase;
	private RankDatabase rankDatabase;

	public void SetMissionAndGameEventManagers(MissionDatabase missionDatabase, GameEventManager gameEventManager, RankDatabase rankDatabase)
	{
		this.missionDatabase = missionDatabase;
		this.rankDatabase = rankDatabase;
		// Current is read when each event fires, so changing the character sends later events to
		// the new one's missions; with no current character, events are dropped.
		gameEventManager.OnEvent += (manager, gameEvent, amount, isAbsolute) =>
		{
			if (this.Current != null)
			{
				this.Current.Missions.HandleGameEvent(manager, gameEvent, amount, isAbsolute);
			}
		};
		foreach (Character character in this.Entities)
		{
			this.SetUpMissions(character);
		}
	}

	public override Character Create(CharacterDefinition definition)
	{
		Character character = base.Create(definition);
		// Missions are set up before the outfit is applied; base.Create may already have made this
		// character current if it is the first.
		this.SetUpMissions(character);
		character.ApplyOutfit();
		return character;
	}

	public void GameStarted(Game game)
	{
		this.Current.Missions.GameStated(game);
	}

	public int GetMaximumRankOfAnyCharacter(RankDatabase rankDatabase)
	{
		// Starting at 0 means no characters, or only lower ranks, gives rank 0.
		int rank = 0;
		foreach (Character character in this.Entities)
		{
			rank = Mathf.Max(rank, character.GetRank(rankDatabase).rank);
		}
		return rank;
	}

	public bool IsAnyCharacterMaxedOut(RankDatabase rankDatabase)
	{
		return this.Entities.Exists(c => c.IsCharacterRankMaxedOut(c.GetRank(rankDatabase)));
	}

	/// <summary>
	/// A product matching a character makes it owned and current; one matching an outfit of an
	/// owned character makes the outfit bought.
	/// </summary>
	public bool TryHandleIAPPurchase(GameDirector director, InAppProduct product)
	{
		foreach (CharacterDefinition definition in this.Database.entities)
		{
			// The ownership check stops a second copy; a product for an owned character falls
			// through to the outfit search.
			if (IsProductFor(product, definition.PartialIAPIdentifier) && this.GetEntityFromDefinition(definition) == null)
			{
				this.Current = this.Create(definition);
				director.UserSettings.Save();
				return true;
			}
		}
		foreach (Character character in this.Entities)
		{
			CharacterDefinition.Outfit outfit = character.Definition.Outfits.Find(o => IsProductFor(product, o.PartialIAPIdentifier));
			if (outfit != null && !character.BoughtOutfits.Contains(outfit.ID))
			{
				character.BoughtOutfits.Add(outfit.ID);
				director.UserSettings.Save();
				return true;
			}
		}
		return false;
	}

	public static bool IsProductFor(InAppProduct product, string partialIdentifier)
	{
		// A null or empty partial identifier never matches, so definitions without one can't be
		// bought. For example, "pack.skater" ends with "skater" and matches.
		return !string.IsNullOrEmpty(partialIdentifier) && product.Identifier.EndsWith(partialIdentifier);
	}

	/// <summary>
	/// Fills the character's missions up to three from the mission database.
	/// </summary>
	private void SetUpMissions(Character character)
	{
		character.Missions.SetDatabaseAndEventManager(this.missionDatabase, null);
		// The loop stops at three missions, or earlier once ResolveMissionAndCreateNew returns
		// null, so running out of missions can't make it loop forever.
		while (character.Missions.ActiveMissions.Count < ActiveMissionCount && character.Missions.ResolveMissionAndCreateNew(null, false) != null)
		{
		}
		// This forwards each character's completions to the manager's single event, so listeners
		// subscribe once.
		character.Missions.MissionComplete += (manager, mission) =>
		{
			if (this.MissionComplete != null)
			{
				this.MissionComplete(manager, mission);
			}
		};
		character.CheckForMaxedOut(this.rankDatabase);
	}
}
