using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoardDatabase : EntityDatabase<BoardDefinition>
{
	[Serializable]
	public class BoardType
	{
		public string Name;
		public string PluralisName;
		public Modifier ModifierType;
	}

	public class AbilityData
	{
		public string Description;
	}

	public void Initialize(ConfigurationManager configurationManager) { throw new NotImplementedException(); }
	public void BuyBoard(Game game, BoardDefinition board, Action<bool> callback) { throw new NotImplementedException(); }
	public void UpgradeBoard(Game game, Board board, Action<bool> callback) { throw new NotImplementedException(); }
	public int CountBoardsOfType(BoardDefinition board) { throw new NotImplementedException(); }
	public BoardDefinition FindBoardDefinitionWithPartialInAppId(string partialId) { throw new NotImplementedException(); }
	public AbilityData GetAbilityData(SpecialAbility ability) { throw new NotImplementedException(); }
	public BoardDefinition GetBoardFromName(string name) { throw new NotImplementedException(); }
	public BoardDefinition GetFirstBoardOfClass(BoardManager boards, BoardDefinition.BoardClass boardClass) { throw new NotImplementedException(); }
	public float GetModifierTotalOfType(Game game, BoardDefinition board, int level) { throw new NotImplementedException(); }
}
