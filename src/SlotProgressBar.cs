using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlotProgressBar : MonoBehaviour
{
	public Action<SlotProgressBarSlot, bool, int> SlotBehaviour;

	public int SlotCount { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
	public int Progress { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

	public SlotProgressBarSlot GetSlot(int index) { throw new NotImplementedException(); }
}
