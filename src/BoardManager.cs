using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoardManager : EntityManager<BoardDefinition, Board>
{
	public int CountBoardsOfType(BoardDefinition board) { throw new NotImplementedException(); }
	public float GetModifierValueOfType(Game game, BoardDefinition board) { throw new NotImplementedException(); }
	public void GiveRandomBoard(BoardDatabase database) { throw new NotImplementedException(); }
	public bool IsEveryThingUpgraded(BoardDatabase database) { throw new NotImplementedException(); }
	public bool TryHandleIAPPurchase(GameDirector director, InAppProduct product) { throw new NotImplementedException(); }
}
