using UnityEngine;

/// <summary>
/// One pack in the currency shop. Its button is wired by BuyCurrencyView, which buys shopItem.
/// </summary>
public class BuyCurrencyItem : MonoBehaviour
{
	public UIButtonSimple button;
	public UIContainer container;
	public UISprite icon;
	public UILabel amountLabel;
	public UILabel priceLabel;
	public ShopItem shopItem;

	public void Initialize(ShopItem shopItem)
	{
		this.shopItem = shopItem;
		this.icon.spriteName = shopItem.Icon;
	}

	/// <summary>
	/// A pack sold in the store shows the store product's amount and price.
	/// </summary>
	public void UpdateUI(InAppPurchaseManager manager)
	{
		InAppProduct product = this.shopItem.GetInAppProduct(manager);
		this.amountLabel.text = Language.FormatNumber(product != null ? product.Amount : this.shopItem.Amount);
		this.priceLabel.text = this.shopItem.GetFormattedPrice(manager);
	}
}
