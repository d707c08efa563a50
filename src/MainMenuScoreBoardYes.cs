using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuScoreBoardYes : MonoBehaviour
{
	public Func<DateTime> EndTimerFunction;
	public Func<CloudUser, CloudScore> GetScoreFunction;
	public Func<int, CompetitionPlacementPrize> GetPlacementFunction;
	public Func<CloudUser, bool> IsLocalUser;

	public void Initialize(Game game) { throw new NotImplementedException(); }
	public void UpdateList(List<CloudUser> users) { throw new NotImplementedException(); }
}
