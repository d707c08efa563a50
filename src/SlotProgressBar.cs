using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of SlotCount slots made from a template slot, of which the first Progress are filled.
/// SlotBehaviour is told of each slot as the bar redraws it.
/// </summary>
public class SlotProgressBar : MonoBehaviour
{
	public SlotProgressBarSlot slotTemplate;

	public float spacing = 0.3f;

	public Action<SlotProgressBarSlot, bool, int> SlotBehaviour;

	private readonly List<SlotProgressBarSlot> slots = new List<SlotProgressBarSlot>();

	private int progress;

	public int SlotCount
	{
		get { return this.slots.Count; }
		set
		{
			this.slotTemplate.gameObject.SetActive(false);
			while (this.slots.Count < value)
			{
				SlotProgressBarSlot slot = UnityEngine.Object.Instantiate(this.slotTemplate);
				slot.transform.parent = this.transform;
				slot.transform.localPosition = new Vector3(this.slots.Count * this.spacing, 0f, 0f);
				slot.gameObject.SetActive(true);
				this.slots.Add(slot);
			}
			while (this.slots.Count > value)
			{
				UnityEngine.Object.Destroy(this.slots[this.slots.Count - 1].gameObject);
				this.slots.RemoveAt(this.slots.Count - 1);
			}
			this.Redraw();
		}
	}

	public int Progress
	{
		get { return this.progress; }
		set
		{
			this.progress = value;
			this.Redraw();
		}
	}

	public SlotProgressBarSlot GetSlot(int index)
	{
		return this.slots[index];
	}

	private void Redraw()
	{
		for (int i = 0; i < this.slots.Count; i++)
		{
			bool active = i < this.progress;
			this.slots[i].filled.SetActive(active);
			if (this.SlotBehaviour != null)
			{
				this.SlotBehaviour(this.slots[i], active, i);
			}
		}
	}
}
