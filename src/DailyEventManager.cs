using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyEventManager
{
	[JsonSerializable("missions", JsonOption.Embedded)]
	public MissionManager Missions { get; private set; }

	public bool IsCompleted { get { throw new NotImplementedException(); } }
	public bool NeedBadge { get { throw new NotImplementedException(); } }

	public void Initialize(ConfigurationManager configurationManager, TokenManager tokens) { throw new NotImplementedException(); }
}
