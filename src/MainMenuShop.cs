using System;
using UnityEngine;

/// <summary>
/// The shop tab: the configuration's shop items, one of them expanded with its title and price,
/// and bought with its buy button.
/// </summary>
public class MainMenuShop : MonoBehaviour
{
	public UILabel titleLabel;

	public UILabel priceLabel;

	private Game game;

	private ShopItem expanded;

	private bool focusOnPowerups;

	private bool purchasing;

	public void Initialize(Game game)
	{
		this.game = game;
	}

	public void ExpandShopItemType(ShopItemType type)
	{
		this.Expand(this.game.Director.ConfigurationManager.Config.FindShopItem(type));
	}

	/// <summary>
	/// The next time the tab shows, it opens on the power-up upgrades.
	/// </summary>
	public void PrepareFocusOnPowerus()
	{
		this.focusOnPowerups = true;
	}

	private void Expand(ShopItem item)
	{
		this.expanded = item;
		this.titleLabel.text = Language.Get(item.Title);
		this.priceLabel.text = item.GetFormattedPrice(this.game.Director.InAppPurchaseManager, this.game);
	}

	private void TabShown()
	{
		if (this.focusOnPowerups || this.expanded == null)
		{
			this.ExpandShopItemType(this.focusOnPowerups ? ShopItemType.PowerupLevelup : this.game.Director.ConfigurationManager.Config.ShopItems[0].Type);
			this.focusOnPowerups = false;
		}
	}

	/// <summary>
	/// The payload is the item's index in the shop, or the name of its type.
	/// </summary>
	private void ShopItemClicked(UIEvent e)
	{
		if (e.payload is int)
		{
			this.Expand(this.game.Director.ConfigurationManager.Config.ShopItems[(int)e.payload]);
		}
		else
		{
			this.ExpandShopItemType((ShopItemType)Enum.Parse(typeof(ShopItemType), (string)e.payload));
		}
	}

	private void BuyShopItemClicked(UIEvent e)
	{
		if (this.purchasing)
		{
			return;
		}
		this.purchasing = true;
		ShopItem item = this.expanded;
		FiberCtrl.Pool.Run(item.Purchase(this.game, success =>
		{
			this.purchasing = false;
			this.Expand(item);
		}));
	}
}
