/*
 * Each Post…Story method formats a localized text and hands it to Post together with an action
 * name. Post starts the share on the chosen service, yields one frame at a time until that service
 * answers, and then passes the result to didShare. The Everyplay replay has its own route: it
 * waits for the sharing modal to close. Every method returns an enumerator, so nothing happens
 * until a coroutine or fiber runner steps it.
 */
using System;
using System.Collections;
using Prime31;

/// <summary>
/// Posts the game's stories (scores, purchases, level-ups) to a social network and tells the
/// caller whether the post went out.
/// </summary>
public static class SocialSharingHelper
{
	/// <summary>
	/// The services Post can send to, each with its own case in Post's switch.
	/// </summary>
	public enum ServiceType
	{
		Facebook,
		Twitter,
		GooglePlus,
	}

	public static IEnumerator PostGetNewHighscoreStory(Game game, int score, int distance, ServiceType service, Action<bool> didShare)
	{
		return Post(game, "score", null, service, string.Format(Language.Get("SHARE_NEW_HIGHSCORE"), Language.FormatNumber(score), Language.FormatNumber(distance)), didShare);
	}

	/// <summary>
	/// This story is the only one that passes a friend's id, which Post puts in the Facebook
	/// story's tags.
	/// </summary>
	public static IEnumerator PostBeatFriendStory(Game game, int score, string friendName, int friendScore, string friendFacebookId, ServiceType service, Action<bool> didShare)
	{
		return Post(game, "beat_friend", friendFacebookId, service, string.Format(Language.Get("SHARE_BEAT_FRIEND"), Language.FormatNumber(score), friendName, Language.FormatNumber(friendScore)), didShare);
	}

	public static IEnumerator PostPurchaseBoardStory(Game game, Board board, ServiceType service, Action<bool> didShare)
	{
		return Post(game, "buy_board", null, service, string.Format(Language.Get("SHARE_BUY_BOARD"), board.Definition.Name), didShare);
	}

	public static IEnumerator PostUpgradeBoardStory(Game game, Board board, ServiceType service, Action<bool> didShare)
	{
		// Level is zero-based, as BoardLevelUpView shows it.
		return Post(game, "upgrade_board", null, service, string.Format(Language.Get("SHARE_UPGRADE_BOARD"), board.Definition.Name, board.Level + 1), didShare);
	}

	public static IEnumerator PostPurchaseSkaterStory(Game game, Character character, ServiceType service, Action<bool> didShare)
	{
		return Post(game, "buy_skater", null, service, string.Format(Language.Get("SHARE_BUY_SKATER"), character.Definition.Name), didShare);
	}

	public static IEnumerator PostRankUpSkaterStory(Game game, int rank, Character character, ServiceType service, Action<bool> didShare)
	{
		return Post(game, "rank_up_skater", null, service, string.Format(Language.Get("SHARE_RANK_UP_SKATER"), character.Definition.Name, rank), didShare);
	}

	public static IEnumerator PostUnlockPowerupStory(Game game, string title, CharacterDatabase.PowerupValue value, ServiceType service, Action<bool> didShare)
	{
		// The title is a localization key, resolved through NGUILocalization before it is placed
		// into the shared text.
		return Post(game, "unlock_powerup", null, service, string.Format(Language.Get("SHARE_UNLOCK_POWERUP"), NGUILocalization.Get(title)), didShare);
	}

	public static IEnumerator PostUpgradePowerupStory(Game game, string title, CharacterDatabase.PowerupValue value, int points, ServiceType service, Action<bool> didShare)
	{
		// The points value fills the text's second placeholder, after the localized title.
		return Post(game, "upgrade_powerup", null, service, string.Format(Language.Get("SHARE_UPGRADE_POWERUP"), NGUILocalization.Get(title), points), didShare);
	}

	public static IEnumerator ShowEveryPlayReplay(Game game, Action<bool> didShare)
	{
		// The handler sets this flag when the modal closes, and the loop below polls it once per
		// frame.
		bool closed = false;
		Action wasClosed = () => closed = true;
		Everyplay.WasClosed += wasClosed;
		Everyplay.ShowSharingModal();
		while (!closed)
		{
			yield return null;
		}
		// The handler is removed once the modal has closed, so later closes no longer reach this
		// finished coroutine.
		Everyplay.WasClosed -= wasClosed;
		// Closing the modal is the only signal given, so didShare always receives true here.
		didShare(true);
	}

	// A Facebook post is an Open Graph action of the game, naming the friend it is about.
	private static IEnumerator Post(Game game, string action, string friendFacebookId, ServiceType service, string text, Action<bool> didShare)
	{
		// The done flag ends the wait loop below, and shared keeps the service's answer until it
		// is passed to didShare.
		bool done = false;
		bool shared = false;
		Action<bool> answer = ok =>
		{
			shared = ok;
			done = true;
		};
		// The tweet composer answers through the plugin's manager: 1 is sent, 0 cancelled.
		Action<int> tweetAnswer = code => answer(code == 1);

		switch (service)
		{
			case ServiceType.Facebook:
				Hashtable story = new Hashtable { { "message", text } };
				if (friendFacebookId != null)
				{
					story["tags"] = friendFacebookId;
				}
				// The Open Graph post runs on its own fiber. It counts as shared when its callback
				// receives a null error.
				FiberCtrl.Pool.Run(game.Director.FacebookClient.PostOpenGraphActionCr(action, story, error => answer(error == null)));
				break;
			case ServiceType.Twitter:
				// The plugin's manager for TwitterNativeManager is set up before its hidden event
				// is subscribed to.
				AbstractManager.initialize(typeof(TwitterNativeManager));
				TwitterNativeManager.tweetComposerHiddenEvent += tweetAnswer;
				TwitterNative.showTweetComposer(text);
				break;
			case ServiceType.GooglePlus:
				GooglePlusShare.Share(text, answer);
				break;
		}

		// Waits until one of the service handlers calls answer.
		while (!done)
		{
			yield return null;
		}
		// This runs for every service. Removing a handler that was never added leaves a plain C#
		// event unchanged.
		TwitterNativeManager.tweetComposerHiddenEvent -= tweetAnswer;
		didShare(shared);
	}
}
