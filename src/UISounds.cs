using UnityEngine;

/// <summary>
/// Plays the click sound for every button clicked in the menu.
/// </summary>
public class UISounds
{
	private Game game;

	public void Initialize(Game game)
	{
		this.game = game;
		UIGlobalEvents.OnClick += this.ButtonClicked;
	}

	private void ButtonClicked(GameObject button, object value)
	{
		// A menu whose game is gone stops listening.
		if (this.game == null)
		{
			UIGlobalEvents.OnClick -= this.ButtonClicked;
			return;
		}
		this.game.Director.Sounds.purchaseButtonClick.Play();
	}
}
