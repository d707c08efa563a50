using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionItem : MonoBehaviour
{
	public event Action<MissionItem> ClaimClicked;
	public event Action<MissionItem> SkipClicked;

	public Transform ClaimButton;

	public Mission CurrentMission { get { throw new NotImplementedException(); } }
	public bool FavoriteLevelUpMissions { get { throw new NotImplementedException(); } }
	public int MedalsCount { get { throw new NotImplementedException(); } }

	public void Initialize(Game game, int index, Mission mission, RankBar rankBar, bool claimingEnabled, bool isFromPauseMenu, string price, bool showSaleLabel) { throw new NotImplementedException(); }
	public void DisableButtons() { throw new NotImplementedException(); }
	public void SetClaimingNeeded(bool claimingNeeded) { throw new NotImplementedException(); }
	public void StartClaim() { throw new NotImplementedException(); }
	public void ShowMedal(int index) { throw new NotImplementedException(); }
	public void HideMedal(int index) { throw new NotImplementedException(); }
	public IEnumerator MoveMedal(int index, Vector3 destination) { throw new NotImplementedException(); }
	public IEnumerator MoveIn() { throw new NotImplementedException(); }
	public IEnumerator MoveOut() { throw new NotImplementedException(); }
	public void UpdateUI(Mission mission, string price) { throw new NotImplementedException(); }
}
