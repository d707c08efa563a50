/*
 * Celebration overlay shown when a board is unlocked. Initialize wires the share button once, and
 * Show can then be called repeatedly to reset state, restart the confetti, place a fresh copy of
 * the board model and set the share reward. The close click sets Finished, which the ViewDirector
 * update loop treats as the signal to pop the view, and destroys the model that Show created.
 */
using System;
using UnityEngine;

public class BoardBoughtView : View, IGameView
{
	public UILabel upgradeTitle;

    public ParticleSystem confetti;

	public Transform boardPivot;

	public Transform scooterPivot;

    public Instantiator2 shareButton;

	private Game game;

    private GameObject boardObject;

	private bool finished;

	public bool Finished
	{
		get
		{
			return this.finished;
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
        // Automatic creation is turned off before GetInstanceAs, so the button instance is the one
        // created here and initialized with the game.
        this.shareButton.DisableAutomaticInstanceCreation = true;
        this.shareButton.GetInstanceAs<ShareButton>().Initialize(game);
    }

	public void Show(Board board)
	{
        // Reset on every Show because the same view instance is reused between unlocks.
        finished = false;

		this.upgradeTitle.text = string.Format(NGUILocalization.Get("ITEM_UNLOCKED"), board.Definition.Name);
		this.game.Director.Sounds.levelUp.Play();
		// Stop, rewind, a tiny Simulate step and then Play restart the burst from its first frame,
		// even if the previous one was still running.
		this.confetti.Stop();
		this.confetti.time = 0f;
		this.confetti.Simulate(0.001f);
		this.confetti.Play();
        boardObject = (GameObject)UnityEngine.Object.Instantiate(board.Definition.prefab);
        boardObject.transform.parent = (board.Definition.boardClass == BoardDefinition.BoardClass.Skateboard) ? this.boardPivot : this.scooterPivot;
		boardObject.transform.localScale = Vector3.one;
		boardObject.transform.localPosition = Vector3.zero;
		boardObject.transform.localRotation = Quaternion.identity;
        // The model must share the view's layer, or this director's layer-masked camera would not
        // render it.
        NGUITools.SetLayer(boardObject.gameObject, base.gameObject.layer);
		boardObject.gameObject.SetActive(true);
        if (!string.IsNullOrEmpty(board.Definition.PartialIAPIdentifier))
        {
            // Boards with an IAP identifier get a fixed share reward of 10, not in coins.
            this.shareButton.GetInstanceAs<ShareButton>().Refresh(10, false, delegate(SocialSharingHelper.ServiceType serviceType, Action<bool> didShareCallback)
			{
				return SocialSharingHelper.PostUpgradeBoardStory(this.game, board, serviceType, didShareCallback);
            });
        }
        else
        {
            bool inCoins = (board.Definition.Price.CoinPrice > 0);
            int shareAmount = inCoins ? board.Definition.Price.CoinPrice : board.Definition.Price.BucksPrice;
            // Other boards reward a tenth of their price, in coins when a coin price exists. For
            // example, a 250-coin board gives 25 coins, and a 40-bucks board gives 4 bucks.
            shareAmount = Mathf.RoundToInt(shareAmount * 0.1f);
            this.shareButton.GetInstanceAs<ShareButton>().Refresh(shareAmount, inCoins, delegate(SocialSharingHelper.ServiceType serviceType, Action<bool> didShareCallback)
            {
                return SocialSharingHelper.PostPurchaseBoardStory(this.game, board, serviceType, didShareCallback);
            });
        }
        ControllerInputManager.Instance.RefreshGroups();
    }

	private void CloseClicked(UIEvent e)
	{
		// Guards against a second click destroying an already destroyed model.
		if (this.finished)
		{
			return;
		}
		this.finished = true;
		this.confetti.Stop();
        UnityEngine.Object.Destroy(boardObject);
	}
}
