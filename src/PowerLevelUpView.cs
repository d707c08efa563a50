/*
 * Shows the powerup level-up overlay. Show stores the item, starts FlowLogic on flowFiber and
 * configures the share button with a coin reward and a story callback. FlowLogic sets the title
 * and icon, fills one or two slot bars to the previous level, shakes the active bar, and then
 * advances it to the current level while a slot callback places a glow on the newest slot. Clicked
 * sets Finished only after the flow fiber has terminated.
 */
using UnityEngine;
using System.Collections;

public class PowerLevelUpView : View, IGameView
{
	public UILabel titleLabel;
	public UISprite icon;
	public ParticleSystem confetti;
	public SlotProgressBar slotBar;
    public SlotProgressBar slotBar2;
	public ParticleSystem glowParticle;

    public Instantiator2 shareButton;

	private ShopItem shopItem;
	private Game game;

	/// <summary>
	/// Creates the share button instance by hand and fixes the first bar's slot count at one gate.
	/// </summary>
	public void Initialize (GameMenu gameMenu)
	{
        this.game = gameMenu.Game;
		
		this.slotBar.SlotCount = PowerupSettingsManager.GateSize;

        this.shareButton.DisableAutomaticInstanceCreation = true;
        this.shareButton.GetInstanceAs<ShareButton>().Initialize(this.game);
	}

	public void Show(ShopItem shopItem)
	{
        this.finished = false;
        
		this.shopItem = shopItem;
		this.flowFiber.Start(this.FlowLogic());
		
        // Refresh share button
        CharacterDatabase.PowerupValue powerupValue = this.game.Director.characterDatabase.powerupValues[(int)shopItem.PowerupType];
        int currentPoints = this.game.Director.UserSettings.Powerups.GetPowerupLevel(shopItem.PowerupType);
        
        // The share reward is 10% of the price of the level just reached, indexed by
        // previousPoints and clamped to the list's last entry. With prices 100, 200, 400 and level
        // 3, it is 400 * 0.1 = 40.
        int previousPoints = currentPoints - 1;
        int coins = Mathf.RoundToInt((previousPoints < shopItem.CoinPricesPerLevel.Count ? shopItem.CoinPricesPerLevel[previousPoints] : shopItem.CoinPricesPerLevel[shopItem.CoinPricesPerLevel.Count - 1]) * 0.1f);

        // The callback posts an upgrade story for levels above 1 and an unlock story for level 1,
        // using values captured when Show ran.
        this.shareButton.GetInstanceAs<ShareButton>().Refresh(coins, true, delegate(SocialSharingHelper.ServiceType service, System.Action<bool> didShareCallback)
        {
            if (currentPoints > 1)
            {
                return SocialSharingHelper.PostUpgradePowerupStory(this.game, shopItem.Title, powerupValue, currentPoints, service, didShareCallback);
            }

            return SocialSharingHelper.PostUnlockPowerupStory(this.game, shopItem.Title, powerupValue, service, didShareCallback);
        });
	}

	/// <summary>
	/// Offsets the transform randomly each frame with a strength that moves from start to end over
	/// duration, then restores the starting position. The last offset is applied one frame after
	/// the timer passes duration.
	/// </summary>
	IEnumerator Shake(Transform transform, float start, float end, float duration)
	{
		Vector3 position = transform.localPosition;
		
		float timer = 0;

		while (true) 
		{
            float shakeStrength = Mathf.Lerp(start, end, Mathf.Clamp01(timer / duration));

			Vector3 shake = new Vector3(-1 + UnityEngine.Random.value * 2, -1 + UnityEngine.Random.value * 2, -1 + UnityEngine.Random.value * 2) * shakeStrength;

			transform.localPosition = position + shake * UnityEngine.Random.value;
			
			if (timer > duration)
			{
			    break;
			}
			
			timer += Time.deltaTime;
			
			yield return null;
		}
		
		transform.localPosition = position;
	}

	private Fibers.Fiber flowFiber = new Fibers.Fiber();

	private IEnumerator FlowLogic()
	{   
		this.game.Director.Sounds.levelUp.Play();

		// Stopping, rewinding and simulating a tiny step clears confetti left over from an earlier
		// showing.
		this.confetti.Stop();
		this.confetti.time = 0;
		this.confetti.Simulate(0.001f);
		
		int currentPoints = this.game.Director.UserSettings.Powerups.GetPowerupLevel(this.shopItem.PowerupType);
		int previousPoints = currentPoints - 1;

		if (currentPoints > 1)
		{
			this.titleLabel.text = string.Format(NGUILocalization.Get("ITEM_UPGRADED"), NGUILocalization.Get(this.shopItem.Title));
		}
		else
		{
			this.titleLabel.text = string.Format(NGUILocalization.Get("ITEM_UNLOCKED"), NGUILocalization.Get(this.shopItem.Title));
		}
		
		this.icon.spriteName = this.shopItem.Icon;
		
        // Progress values are relative to the upgrade gate: level minus gate number times
        // GateSize.
        int gateNo = this.game.Director.UserSettings.Powerups.GetUpgradeGate(this.shopItem.PowerupType);
        
        this.slotBar.SlotBehaviour = null;
        this.slotBar2.SlotBehaviour = null;

        // The second bar appears only once the level passes the first gate.
        this.slotBar2.gameObject.SetActive(currentPoints > PowerupSettingsManager.GateSize);

        if (this.slotBar2.gameObject.activeSelf)
        {
            this.slotBar2.SlotCount = PowerupSettingsManager.GateSize;
        }

		// Up to the first gate, only the first bar animates.
		if (currentPoints <= PowerupSettingsManager.GateSize)
		{
            this.slotBar.Progress = previousPoints - gateNo * PowerupSettingsManager.GateSize;
            this.slotBar2.Progress = 0;

            // Reacts to the slot at index Progress - 1, the highest filled one, so once Progress
            // rises the glow and tick mark the newly filled slot.
            this.slotBar.SlotBehaviour = delegate(SlotProgressBarSlot slot, bool active, int index) 
            {
                if (index == this.slotBar.Progress - 1)
                {
                    this.glowParticle.transform.position = slot.transform.position + new Vector3(0, 0, -0.2f);
                    this.glowParticle.Play();
                    this.game.Director.Sounds.tutorialStepTick.Play();
                }
            };

			yield return FiberHelper.Wait(0.5f);
			yield return Shake(this.slotBar.transform, 0, 0.05f, 0.5f);
            
            this.slotBar.Progress =  currentPoints - gateNo * PowerupSettingsManager.GateSize;
		}
		else
		{
            // Example with a gate size of 5, gate 1 and level 7: the first bar stays full at 5,
            // and the second goes from 6 - 5 = 1 to 7 - 5 = 2 filled slots.
            this.slotBar.Progress = PowerupSettingsManager.GateSize;

            this.slotBar2.Progress = previousPoints - gateNo * PowerupSettingsManager.GateSize;

            this.slotBar2.SlotBehaviour = delegate(SlotProgressBarSlot slot, bool active, int index) 
            {
                if (index == this.slotBar2.Progress - 1)
                {
                    this.glowParticle.transform.position = slot.transform.position + new Vector3(0, 0, -0.2f);
                    this.glowParticle.Play();
                    this.game.Director.Sounds.tutorialStepTick.Play();
                }
            };
			
			yield return FiberHelper.Wait(0.5f);
			yield return Shake(this.slotBar2.transform, 0, 0.05f, 0.5f);

            this.slotBar2.Progress = currentPoints - gateNo * PowerupSettingsManager.GateSize;
		}
		
		yield return FiberHelper.Wait(0.3f);

        this.slotBar.SlotBehaviour = null;
		
		this.confetti.Play();
    }

    private bool finished;
    public bool Finished 
    {
        get
        {
            return finished;
        }
    }
	
	/// <summary>
	/// Clicks during the animation are ignored; only after FlowLogic ends does a click finish the
	/// view and stop the confetti.
	/// </summary>
	private void Clicked(UIEvent e)
	{
		if (this.flowFiber.IsTerminated) 
		{
            finished = true;
			this.confetti.Stop();
		}
	}
}
