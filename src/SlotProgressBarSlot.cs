using UnityEngine;

/// <summary>
/// One slot of a SlotProgressBar; its filled object shows while the slot counts as progress.
/// </summary>
public class SlotProgressBarSlot : MonoBehaviour
{
	public GameObject filled;
}
