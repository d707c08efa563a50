using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuScoreBoardItem : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel scoreLabel;

	public void Initialize(Game game, CloudUser user, CloudScore score, FacebookClient facebookClient, bool highlight) { throw new NotImplementedException(); }
	public void SetRank(int rank, bool highlight = false) { throw new NotImplementedException(); }
}
