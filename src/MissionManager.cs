using System;
using System.Collections.Generic;

/// <summary>
/// The active missions of a character, of the achievements or of the daily event, fed by game
/// events. A completed mission stays active until CompleteMission or ResolveMissionAndCreateNew
/// moves it to the completed list, which keeps it from being chosen again.
/// </summary>
public class MissionManager
{
	public event Action<MissionManager, Mission> MissionComplete;

	/// <summary>
	/// When set, ResolveMissionAndCreateNew only offers definitions it accepts.
	/// </summary>
	public Func<MissionDefinition, bool> MissionEvaluator;

	private MissionDatabase database;

	public MissionManager()
	{
		this.ActiveMissions = new List<Mission>();
		this.CompletedMissions = new List<string>();
	}

	[JsonSerializable("active", JsonOption.Container, typeof(Mission))]
	public List<Mission> ActiveMissions { get; private set; }

	[JsonSerializable("completed", JsonOption.Container, typeof(string))]
	private List<string> CompletedMissions { get; set; }

	/// <summary>
	/// Matches saved missions to the database, dropping those it no longer has. Without a game
	/// event manager the owner passes the events on through HandleGameEvent.
	/// </summary>
	public void SetDatabaseAndEventManager(MissionDatabase database, GameEventManager gameEventManager)
	{
		this.database = database;
		for (int i = this.ActiveMissions.Count - 1; i >= 0; i--)
		{
			MissionDefinition definition = database.GetMission(this.ActiveMissions[i].ID);
			if (definition == null)
			{
				this.ActiveMissions.RemoveAt(i);
			}
			else
			{
				this.ActiveMissions[i].Definition = definition;
			}
		}
		if (gameEventManager != null)
		{
			gameEventManager.OnEvent += this.HandleGameEvent;
		}
	}

	public void ActivateAllMissionsDefined()
	{
		foreach (MissionDefinition definition in this.database.missions)
		{
			if (this.IsAvailable(definition))
			{
				this.ActiveMissions.Add(new Mission { Definition = definition });
			}
		}
	}

	public void ActivateMissions(List<string> ids)
	{
		ids.ForEach(id => this.ActiveMissions.Add(new Mission { Definition = this.database.GetMission(id) }));
	}

	public void CompleteMission(Mission mission)
	{
		this.ActiveMissions.Remove(mission);
		this.CompletedMissions.Add(mission.ID);
	}

	public void GameStated(Game game)
	{
		foreach (Mission mission in this.ActiveMissions)
		{
			if (mission.Definition.SingleRun && !mission.IsComplete)
			{
				mission.Progress = 0;
			}
		}
	}

	/// <summary>
	/// Completes the mission, if one is given, and activates a new one at random, a level-up
	/// mission if asked to favour those and one is there. Once every definition has been
	/// completed the completed list starts over. Null when there is nothing to offer.
	/// </summary>
	public Mission ResolveMissionAndCreateNew(Mission mission, bool favoriteLevelUpMissions)
	{
		if (mission != null)
		{
			this.CompleteMission(mission);
		}
		List<MissionDefinition> candidates = this.database.missions.FindAll(d => this.IsAvailable(d) && (this.MissionEvaluator == null || this.MissionEvaluator(d)));
		if (candidates.Count == 0 && this.CompletedMissions.Count > 0)
		{
			this.CompletedMissions.Clear();
			return this.ResolveMissionAndCreateNew(null, favoriteLevelUpMissions);
		}
		if (candidates.Count == 0)
		{
			return null;
		}
		if (favoriteLevelUpMissions && candidates.Exists(d => d.IsLevelUpMission))
		{
			candidates = candidates.FindAll(d => d.IsLevelUpMission);
		}
		Mission created = new Mission { Definition = candidates[UnityEngine.Random.Range(0, candidates.Count)] };
		this.ActiveMissions.Add(created);
		return created;
	}

	/// <summary>
	/// An absolute amount replaces the progress, except for PickupAllPowerups whose amounts are
	/// bits that add up to the full set; other amounts add to it. MissionComplete is raised once,
	/// when a mission reaches its amount.
	/// </summary>
	public void HandleGameEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute)
	{
		foreach (Mission mission in this.ActiveMissions.ToArray())
		{
			if (mission.Definition.Objective != gameEvent || mission.IsComplete)
			{
				continue;
			}
			if (!isAbsolute)
			{
				mission.Progress += amount;
			}
			else
			{
				mission.Progress = gameEvent == GameEventType.PickupAllPowerups ? mission.Progress | amount : amount;
			}
			if (mission.IsComplete && this.MissionComplete != null)
			{
				this.MissionComplete(this, mission);
			}
		}
	}

	private bool IsAvailable(MissionDefinition definition)
	{
		return !this.CompletedMissions.Contains(definition.ID) && !this.ActiveMissions.Exists(m => m.ID == definition.ID);
	}
}
