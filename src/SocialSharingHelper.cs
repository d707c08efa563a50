using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SocialSharingHelper
{
	public enum ServiceType
	{
		Facebook,
		Twitter,
		GooglePlus,
	}

	public static IEnumerator PostBeatFriendStory(Game game, int score, string friendName, int friendScore, string friendFacebookId, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostGetNewHighscoreStory(Game game, int score, float distance, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostPurchaseBoardStory(Game game, Board board, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostUpgradeBoardStory(Game game, Board board, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostPurchaseSkaterStory(Game game, Character character, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostRankUpSkaterStory(Game game, int rank, Character character, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostUnlockPowerupStory(Game game, string title, CharacterDatabase.PowerupValue value, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator PostUpgradePowerupStory(Game game, string title, CharacterDatabase.PowerupValue value, int points, ServiceType service, Action<bool> didShare) { throw new NotImplementedException(); }
	public static IEnumerator ShowEveryPlayReplay(Game game, Action<bool> didShare) { throw new NotImplementedException(); }
}
