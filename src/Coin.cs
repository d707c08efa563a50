using UnityEngine;

/// <summary>
/// Picked up once per entry, by the player's trigger or by Pickup; a coin left behind unpicked
/// breaks the run of collected coins.
/// </summary>
public class Coin : GameElementTraits
{
	public GameObject pivot;
	public AudioSource pickupSound;

	private Game game;
	private bool isPickedUp;

	protected override void GameEntered(Game game, int moduleIndex)
	{
		this.game = game;
		this.isPickedUp = false;
		this.pivot.SetActive(true);
	}

	public override void GameExited(Game game)
	{
		if (!this.isPickedUp && game.Session != null)
			game.Session.CoinStreaksMissed++;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (this.game == null)
			return;

		Pickup(true);
	}

	public void Pickup(bool playSound)
	{
		if (this.isPickedUp)
			return;

		this.isPickedUp = true;
		this.pivot.SetActive(false);
		if (playSound)
			this.pickupSound.Play();

		this.game.Session.Coins++;
		this.game.Director.GameEventManager.FireEvent(GameEventType.PickupCoin);
	}
}
