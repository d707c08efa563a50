using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : EntityManager<CharacterDefinition, Character>
{
	public event Action<MissionManager, Mission> MissionComplete;

	public void SetMissionAndGameEventManagers(MissionDatabase missionDatabase, GameEventManager gameEventManager, RankDatabase rankDatabase) { throw new NotImplementedException(); }
	public void GameStarted(Game game) { throw new NotImplementedException(); }
	public int GetMaximumRankOfAnyCharacter(RankDatabase rankDatabase) { throw new NotImplementedException(); }
	public bool IsAnyCharacterMaxedOut(RankDatabase rankDatabase) { throw new NotImplementedException(); }
	public bool TryHandleIAPPurchase(GameDirector director, InAppProduct product) { throw new NotImplementedException(); }
}
