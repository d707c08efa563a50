/*
 * Shows one mission in a row and tells its owner, through ClaimClicked and SkipClicked, when the
 * row's buttons are pressed. Initialize records the row's index, its claiming permission and its
 * resting place, then UpdateUI fills the labels, adds medal copies from the template as needed and
 * sets the buttons. Which buttons show follows from four things: completion, claimingEnabled,
 * claimingNeeded and buttonsDisabled. DisableButtons and SetClaimingNeeded recompute this. The
 * medal and slide animations are returned as enumerators for the caller to run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the missions panel: the mission's title and progress, its medals, a claim button
/// once it is complete and a skip button, at the row's price, while it is not.
/// </summary>
public class MissionItem : MonoBehaviour
{
	public event Action<MissionItem> ClaimClicked;
	public event Action<MissionItem> SkipClicked;

	public Transform ClaimButton;
	public GameObject skipButton;
	public UILabel titleLabel;
	public UILabel progressLabel;
	public UILabel priceLabel;
	public GameObject saleLabel;
	public GameObject medalTemplate;
	public AnimationCurve moveCurve;
	public float moveDistance = 3f;

	/// <summary>
	/// Medals are cloned from the template only when a mission needs more than exist, and are kept
	/// for reuse; surplus ones are hidden rather than destroyed.
	/// </summary>
	private readonly List<GameObject> medals = new List<GameObject>();
	private int index;
	private bool claimingEnabled;
	private bool claimingNeeded;
	private bool buttonsDisabled;
	private Vector3 restPosition;

	public Mission CurrentMission { get; private set; }

	/// <summary>
	/// A level-up mission is replaced by another level-up mission when one is left.
	/// </summary>
	public bool FavoriteLevelUpMissions
	{
		get { return this.CurrentMission.Definition.IsLevelUpMission; }
	}

	public int MedalsCount
	{
		get { return this.CurrentMission.Definition.Medals; }
	}

	public void Initialize(Game game, int index, Mission mission, RankBar rankBar, bool claimingEnabled, bool isFromPauseMenu, string price, bool showSaleLabel)
	{
		this.index = index;
		this.claimingEnabled = claimingEnabled;
		this.buttonsDisabled = false;
		// MoveIn and MoveOut slide relative to this position, so Initialize must run while the row
		// sits where it rests.
		this.restPosition = this.transform.localPosition;
		this.saleLabel.SetActive(showSaleLabel);
		this.medalTemplate.SetActive(false);
		this.UpdateUI(mission, price);
	}

	public void UpdateUI(Mission mission, string price)
	{
		this.CurrentMission = mission;
		// A null mission hides the row and leaves CurrentMission null; MedalsCount,
		// FavoriteLevelUpMissions and UpdateButtons all read through it.
		this.gameObject.SetActive(mission != null);
		if (mission == null)
		{
			return;
		}
		this.titleLabel.text = mission.Definition.FormattedTitle;
		// Progress is capped at the amount, so 7 against an amount of 5 shows "5/5".
		this.progressLabel.text = string.Format("{0}/{1}", Language.FormatNumber(Mathf.Min(mission.Progress, mission.Definition.Amount)), Language.FormatNumber(mission.Definition.Amount));
		this.priceLabel.text = price;
		while (this.medals.Count < this.MedalsCount)
		{
			GameObject medal = (GameObject)UnityEngine.Object.Instantiate(this.medalTemplate);
			medal.transform.parent = this.medalTemplate.transform.parent;
			// Each medal sits 0.2 units right of the one before; the third (Count 2) lands at the
			// template's position plus 0.4.
			medal.transform.localPosition = this.medalTemplate.transform.localPosition + new Vector3(this.medals.Count * 0.2f, 0f, 0f);
			this.medals.Add(medal);
		}
		for (int i = 0; i < this.medals.Count; i++)
		{
			this.medals[i].SetActive(i < this.MedalsCount);
		}
		this.UpdateButtons();
	}

	private void UpdateButtons()
	{
		bool complete = this.CurrentMission.IsComplete;
		this.ClaimButton.gameObject.SetActive(!this.buttonsDisabled && complete && this.claimingEnabled);
		// Skipping is offered only for an unfinished mission while no claim is waiting.
		this.skipButton.SetActive(!this.buttonsDisabled && !complete && !this.claimingNeeded);
	}

	public void DisableButtons()
	{
		this.buttonsDisabled = true;
		this.UpdateButtons();
	}

	public void SetClaimingNeeded(bool claimingNeeded)
	{
		this.claimingNeeded = claimingNeeded;
		this.UpdateButtons();
	}

	public void StartClaim()
	{
		this.ClaimButton.gameObject.SetActive(false);
	}

	public void ShowMedal(int index)
	{
		this.medals[index].SetActive(true);
	}

	public void HideMedal(int index)
	{
		this.medals[index].SetActive(false);
	}

	/// <summary>
	/// Flies the medal to the destination, such as the rank bar's next slot, and takes it away.
	/// </summary>
	public IEnumerator MoveMedal(int index, Vector3 destination)
	{
		Transform medal = this.medals[index].transform;
		Vector3 start = medal.localPosition;
		// The flight uses world positions. Afterwards the medal is hidden and put back at its
		// local start, so ShowMedal can reuse it.
		yield return FiberAnimations.MoveTransform(medal, medal.position, destination, this.moveCurve, 0.4f);
		medal.gameObject.SetActive(false);
		medal.localPosition = start;
	}

	public IEnumerator MoveIn()
	{
		return FiberAnimations.MoveLocalTransform(this.transform, this.restPosition + Vector3.right * this.moveDistance, this.restPosition, this.moveCurve, 0.3f);
	}

	public IEnumerator MoveOut()
	{
		return FiberAnimations.MoveLocalTransform(this.transform, this.restPosition, this.restPosition + Vector3.right * this.moveDistance, this.moveCurve, 0.3f);
	}

	/// <summary>
	/// A button only works while shown; the host's click names the row by its index.
	/// </summary>
	private void ClaimMissionClicked(UIEvent e)
	{
		if (this.IsForThisRow(e) && this.ClaimButton.gameObject.activeSelf && this.ClaimClicked != null)
		{
			this.ClaimClicked(this);
		}
	}

	private void SkipMissionClicked(UIEvent e)
	{
		if (this.IsForThisRow(e) && this.skipButton.activeSelf && this.SkipClicked != null)
		{
			this.SkipClicked(this);
		}
	}

	private bool IsForThisRow(UIEvent e)
	{
		// A payload that is not an int applies to every row. An int payload must equal this row's
		// index, e.g. 2 reaches only the row initialized with index 2.
		return !(e.payload is int) || (int)e.payload == this.index;
	}
}
