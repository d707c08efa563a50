using System;
using UnityEngine;

/// <summary>
/// Under the selected board: a buy button with its price while it is not owned, then an upgrade
/// button with the next level's price until the board is fully upgraded.
/// </summary>
public class MainMenuBoardsUpgradeButton : MonoBehaviour
{
	public event Action<MainMenuBoardsUpgradeButton> BuyClicked;
	public event Action<MainMenuBoardsUpgradeButton> UpgradeClicked;

	public GameObject buyButton;

	public GameObject upgradeButton;

	public GameObject maxedOut;

	public UILabel priceLabel;

	private GameMenu gameMenu;

	public void Initialize(GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;
	}

	public void UpdateBoard(Board board, BoardDefinition boardDefinition)
	{
		BoardDatabase database = this.gameMenu.Game.Director.boardDatabase;
		bool maxed = board != null && board.Level >= database.MaxLevel;
		this.buyButton.SetActive(board == null);
		this.upgradeButton.SetActive(board != null && !maxed);
		this.maxedOut.SetActive(maxed);
		if (board == null)
		{
			PriceDefinition price = boardDefinition.Price;
			InAppProductTactileInfo product = string.IsNullOrEmpty(boardDefinition.PartialIAPIdentifier) ? null : this.gameMenu.Game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(boardDefinition.PartialIAPIdentifier);
			// A board with no price and no store product (the logged-in reward) is not for sale.
			this.buyButton.SetActive(product != null || price.CoinPrice > 0 || price.BucksPrice > 0);
			this.priceLabel.text = product != null ? product.FormattedPrice : this.buyButton.activeSelf ? Language.FormatNumber(price.CoinPrice > 0 ? price.CoinPrice : price.BucksPrice) : string.Empty;
		}
		else
		{
			this.priceLabel.text = maxed ? string.Empty : Language.FormatNumber(database.GetUpgradePrice(board));
		}
	}

	private void BuyBoardClicked(UIEvent e)
	{
		if (this.buyButton.activeSelf && this.BuyClicked != null)
		{
			this.BuyClicked(this);
		}
	}

	private void UpgradeBoardClicked(UIEvent e)
	{
		if (this.upgradeButton.activeSelf && this.UpgradeClicked != null)
		{
			this.UpgradeClicked(this);
		}
	}
}
