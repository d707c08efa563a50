using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameServiceClientBase
{
	public static GameServiceClientBase Create(bool leaderboards, bool achievements) { throw new NotImplementedException(); }
	public void ShowAchievements() { throw new NotImplementedException(); }
	public void ShowLeaderboards() { throw new NotImplementedException(); }
	public void SubmitAchievement(string id, float percent) { throw new NotImplementedException(); }
}
