using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MissionDefinition
{
	public string ID;
	public GameEventType Objective;
	public string PlatformAchievementId;
	public bool IsLevelUpMission;

	public string FormattedTitle { get { throw new NotImplementedException(); } }
}
