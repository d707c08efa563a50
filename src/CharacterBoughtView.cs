/*
 * Shows the celebration after a character is unlocked by borrowing the character's existing skin
 * model. Show records the model's parent and layer, moves it under characterPivot, plays the claim
 * and idle animations and sets the share reward. CloseClicked undoes the move, returning the skin
 * to its old parent with an identity local transform, its saved layer and the main menu idle
 * animation. Initialize must run before Show, and Show before CloseClicked, since CloseClicked
 * relies on the fields Show fills.
 */
using UnityEngine;

public class CharacterBoughtView : View, IGameView
{
	public UILabel levelUpTitle;

	public ParticleSystem confetti;

	public Transform characterPivot;

	public Instantiator2 shareButton;

	private GamePlayerSkin skin;
	private Game game;
	private AnimationDatabase.AnimationEntry idle;
	private AnimationDatabase.AnimationEntry yeah;
	private Transform oldTransform;
	private int skinLayer;

	private bool finished = false;

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
		// Disable automatic loading at startup; the content is loaded manually

		shareButton.DisableAutomaticInstanceCreation = true;
		shareButton.GetInstanceAs<ShareButton>().Initialize(game);
	}

	public void Show(Character character)
	{
		finished = false;

		levelUpTitle.text = string.Format(NGUILocalization.Get ("ITEM_UNLOCKED"), character.Definition.Name);

		// Play celebration
		game.Director.Sounds.levelUp.Play();
		confetti.Stop();
		confetti.time = 0;
		confetti.Simulate(0.001f);
		confetti.Play();

		skin = character.Definition.SkinModel;
		skinLayer = skin.gameObject.layer;
		oldTransform = skin.transform.parent; 
		skin = character.Definition.SkinModel; 
		skin.transform.parent = characterPivot;
		skin.transform.localScale = Vector3.one;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		NGUITools.SetLayer (skin.gameObject, gameObject.layer);
		skin.gameObject.SetActive(true);

		idle = skin.animationPlayer.GetAnimation("LevelUpIdle");
		yeah = skin.animationPlayer.GetAnimation("LevelUpClaim");
		
		skin.animationPlayer.Play(yeah, false, 0f, false);
		skin.animationPlayer.Play(idle, true, 0, false);

		// Handle social sharing
		if (!string.IsNullOrEmpty(character.Definition.PartialIAPIdentifier))
		{
			// Characters with an IAP identifier share for a fixed reward of 10 with the coins flag
			// off.
			shareButton.GetInstanceAs<ShareButton>().Refresh(10,
			                                                 false,
			                                                 (SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback) =>
			                                                 	SocialSharingHelper.PostPurchaseSkaterStory(game, character, service, didShareCallback));
		}
		else
		{
			// Otherwise the reward is a tenth of the price, in coins when the coin price is
			// positive and in bucks otherwise: a coin price of 1500 yields 150, and a bucks-only
			// price of 40 yields 4.
			bool shareableForCoins = character.Definition.Price.CoinPrice > 0;
			int cashedAmount = shareableForCoins ? character.Definition.Price.CoinPrice : character.Definition.Price.BucksPrice;
			cashedAmount = Mathf.RoundToInt(cashedAmount * .1f);
			shareButton.GetInstanceAs<ShareButton>().Refresh (cashedAmount,
			                                                  shareableForCoins,
			                                                  (SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback) =>
			                                                  	SocialSharingHelper.PostPurchaseSkaterStory(game, character, service, didShareCallback));
			ControllerInputManager.Instance.RefreshGroups();
		}
	}
	
	public bool Finished 
	{
		get
		{
			return finished;
		}
	}

	void CloseClicked(UIEvent e)
	{

		// Guards against repeated clicks, since a second click would reach the skin field that is
		// set to null below.
		if (finished) { return; }

		finished = true;

		confetti.Stop();
		
		// Restores the parent and layer saved in Show, but the local transform is reset to
		// identity rather than to the values the skin had before Show.
		skin.transform.parent = oldTransform;
		skin.transform.localScale = Vector3.one;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localPosition = Vector3.zero;
		NGUITools.SetLayer (skin.gameObject, skinLayer);
		skin.animationPlayer.Play(skin.animationPlayer.GetAnimation("MainMenuIdle"), false, 0f, false);
		skin = null;
	}
}
