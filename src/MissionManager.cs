using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager
{
	public event Action<MissionManager, Mission> MissionComplete;

	public Func<MissionDefinition, bool> MissionEvaluator;

	public List<Mission> ActiveMissions { get { throw new NotImplementedException(); } }

	public void SetDatabaseAndEventManager(MissionDatabase database, GameEventManager gameEventManager) { throw new NotImplementedException(); }
	public void ActivateAllMissionsDefined() { throw new NotImplementedException(); }
	public void CompleteMission(Mission mission) { throw new NotImplementedException(); }
	public void GameStated(Game game) { throw new NotImplementedException(); }
	public Mission ResolveMissionAndCreateNew(Mission mission, bool favoriteLevelUpMissions) { throw new NotImplementedException(); }
}
