using UnityEngine;

/// <summary>
/// Shows the player's coins and bucks, kept up to date from the currency, with optional buttons
/// that open the shop.
/// </summary>
public class CurrencyBar : MonoBehaviour
{
	public UILabel coinsLabel;

	public UILabel bucksLabel;

	public GameObject buyButtons;

	private CurrencyManager currency;

	private ViewDirector overlayViews;

	public void Initialize(Game game, CurrencyManager currency, ViewDirector overlayViews, bool showBuyButtons)
	{
		this.currency = currency;
		this.overlayViews = overlayViews;
		this.buyButtons.SetActive(showBuyButtons);
		currency.CoinsChanged += (c, previous, current) => this.ForceUpdate();
		currency.DiamondChanged += (c, previous, current) => this.ForceUpdate();
		this.ForceUpdate();
	}

	public void ForceUpdate()
	{
		this.coinsLabel.text = Language.FormatNumber(this.currency.Coins);
		this.bucksLabel.text = Language.FormatNumber(this.currency.Diamonds);
	}

	private void BuyCurrencyClicked(UIEvent e)
	{
		this.overlayViews.PushView<BuyCurrencyView>();
	}
}
