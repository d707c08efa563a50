using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankBar : MonoBehaviour
{
	public SlotProgressBar medals;

	public void UpdateBar(Game game) { throw new NotImplementedException(); }
}
