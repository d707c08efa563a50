using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticipationRewardMenu : MonoBehaviour
{
	public void Initialize(Game game, ParticipationRewardManager manager) { throw new NotImplementedException(); }
	public void UpdateUI(bool animate) { throw new NotImplementedException(); }
}
