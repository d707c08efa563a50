/*
 * Shows the rank-up celebration by moving the character's skin model under characterPivot for a
 * while. It saves the model's parent, layer and current animation so ClaimClicked can put them
 * back. Show displays the rank one above the value GetRank returns for the user's current
 * character, plus a score bonus of ten percent per rank, and sets the share reward. ClaimClicked
 * restores the skin, marks the view finished, pops this overlay and pushes a rank-up gear box
 * view.
 */
using UnityEngine;

public class CharacterRankUpView : View, IGameView
{
	public UILabel bonusLabel;
	public UILabel levelLabel;
	public UILabel titleLabel;

	public ParticleSystem confetti;

	public Transform characterPivot;

	public Instantiator2 shareButton;

	private GamePlayerSkin skin;
	private AnimationDatabase.AnimationEntry idle;
	private AnimationDatabase.AnimationEntry yeah;
	private AnimationDatabase.AnimationEntry originalAnimation;
	private Transform oldTransform;
	private int skinLayer;

	private Game game;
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

		titleLabel.text = string.Format(NGUILocalization.Get ("RANKED_UP_TITLE"), character.Definition.Name);

		var rankResult = game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase);
		var rank = rankResult.rank + 1;


		// The bonus is 10% per displayed rank, floored, so rank 5 shows 50.
		bonusLabel.text = string.Format(NGUILocalization.Get ("SCORE_BONUS_PCT"), Mathf.FloorToInt(rank * .1f * 100));
		levelLabel.text = rank.ToString();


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
		
		// Saved so ClaimClicked can return the skin to whatever it was playing before.
		originalAnimation = skin.animationPlayer.CurrentAnimation;
		idle = skin.animationPlayer.GetAnimation("LevelUpIdle");
		yeah = skin.animationPlayer.GetAnimation("LevelUpClaim");
		
		skin.animationPlayer.Play(yeah, false, 0f, true);
		skin.animationPlayer.Play(idle, true, 0, false);

		// Every fifth rank shares for rank/5 with the coins flag off, capped at 5, so rank 15
		// gives 3 and rank 30 gives 5; other ranks share for 2500 with the flag on.
		bool shareableForCoins = true;
		int cashedAmount = 2500;
		if(rank % 5 == 0)
		{
			shareableForCoins = false;
			cashedAmount = Mathf.Min(5, rank / 5);
		}
		shareButton.GetInstanceAs<ShareButton>().Refresh (cashedAmount, 
		                                                  shareableForCoins, 
		                                                  (SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback) =>
		                                                  	SocialSharingHelper.PostRankUpSkaterStory(game, rank, character, service, didShareCallback));
		ControllerInputManager.Instance.RefreshGroups();
	}

	public bool Finished 
	{
		get
		{
			return finished;
		}
	}


	void ClaimClicked(UIEvent e)
	{
		skin.transform.parent = oldTransform;
		skin.transform.localScale = Vector3.one;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localPosition = Vector3.zero;
		NGUITools.SetLayer (skin.gameObject, skinLayer);
		skin.animationPlayer.Play(originalAnimation, false, 0f, false);
		skin = null;

		finished = true;
		confetti.Stop();

		// Pops this overlay before pushing the gear box, so the gear box takes its place in the
		// overlay stack.
		this.game.GameMenu.OverlayViews.PopView();

		this.game.GameMenu.OverlayViews.PushView<GearBoxView>().Show(GearBoxView.BoxType.RankUpGearBox, null);
	}
}
