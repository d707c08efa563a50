using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TournamentEndedView : View, IGameView
{
	public enum GameMode
	{
		Tournament,
		League,
	}

	public void Initialize(GameMenu gameMenu) { throw new NotImplementedException(); }
	public bool Finished { get { throw new NotImplementedException(); } }
	public void Show(int score, int placement, GameMode mode, CompetitionPlacementPrize prize) { throw new NotImplementedException(); }
}
