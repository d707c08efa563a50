/*
 * Initialize must run before the other methods. It finds the board whose in-app identifier
 * contains partialInAppId and fills the name and store price labels. UpdateItem shows the bought
 * or the not-bought pivot depending on whether the player owns that board. A buy click runs the
 * matching shop item's purchase and refreshes the pivots when it ends, whatever the outcome.
 */
using UnityEngine;

/// <summary>
/// A board sold for money in the currency shop, shown as bought once the player owns it.
/// </summary>
public class BuyBoardItem : MonoBehaviour
{
	public string partialInAppId = "ufo_board";
	public UILabel nameLabel;
	public UILabel priceLabel;
	public GameObject boughtPivot;
	public GameObject notBoughtPivot;

	private Game game;
	private BoardDefinition board;

	public void Initialize(GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
		this.board = this.game.Director.boardDatabase.FindBoardDefinitionWithPartialInAppId(this.partialInAppId);
		this.nameLabel.text = this.board.Name;
		this.priceLabel.text = this.game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(this.board.PartialIAPIdentifier).FormattedPrice;
	}

	public void UpdateItem()
	{
		bool bought = this.game.Director.UserSettings.Boards.GetEntityFromDefinition(this.board) != null;
		this.boughtPivot.SetActive(bought);
		this.notBoughtPivot.SetActive(!bought);
	}

	private void BuyClicked(UIEvent e)
	{
		ShopItem item = this.game.Director.ConfigurationManager.Config.ShopItems.Find(i => i.PartialIAPIdentifier == this.board.PartialIAPIdentifier);
		FiberCtrl.Pool.Run(item.Purchase(this.game, (bool success) => this.UpdateItem()), false);
	}
}
