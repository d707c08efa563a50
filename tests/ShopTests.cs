/*
 * Checks the shop on a booted game: buying with coins or bucks, what happens when the player can't
 * afford an item, purchases through store billing, restoring purchases, rewards for likes and
 * shares, and the box, starter pack and share views. Each test boots a fresh game, reads balances
 * from the director's user settings, then runs a purchase coroutine or clicks a view's handler. It
 * steps frames so the views can react, then compares balances and the top overlay with the values
 * read before.
 */
using Xunit;
using static TestGame;

public class ShopTests
{
	private static Configuration Config(Game game)
	{
		return game.Director.ConfigurationManager.Config;
	}

	[Fact]
	public void BuyingWithCoinsOrBucksTakesThePriceAndGivesTheItem()
	{
		Game game = Boot();
		UserSettingsManager settings = game.Director.UserSettings;
		// Balances are read first so the asserts compare differences, not the amounts a fresh
		// device starts with.
		int coins = settings.Currency.Coins, bucks = settings.Currency.Diamonds;
		int shields = settings.Boosts.GetAmountFromShopItem(ShopItemType.Shield);
		int blasts = settings.Boosts.GetAmountFromShopItem(ShopItemType.FinalBlast);

		Run(Config(game).FindShopItem(ShopItemType.Shield).Purchase(game), frames: 60);
		Run(Config(game).FindShopItem(ShopItemType.FinalBlast).Purchase(game), frames: 60);

		Assert.Equal(coins - 1000, settings.Currency.Coins);
		Assert.Equal(bucks - 2, settings.Currency.Diamonds);
		Assert.Equal(shields + 1, settings.Boosts.GetAmountFromShopItem(ShopItemType.Shield));
		Assert.Equal(blasts + 1, settings.Boosts.GetAmountFromShopItem(ShopItemType.FinalBlast));
	}

	[Fact]
	public void TooFewCoinsOffersTheSmallestPackThatCovers()
	{
		Game game = Boot();
		// With 1000 coins the headstart can't be afforded, so the purchase offers a coin pack
		// instead of charging.
		game.Director.UserSettings.Currency.Coins = 1000;

		// Started on the fibers without waiting for the coroutine to end, so the overlay it opens
		// can be checked after ten frames.
		FiberCtrl.Pool.Run(Config(game).FindShopItem(ShopItemType.Headstart).Purchase(game));
		Frames(10);

		MessageBoxView alert = Assert.IsType<MessageBoxView>(Overlay(game));
		Assert.Contains("Buy 5000 coins for $0.99", alert.messageLabel.text);
	}

	[Fact]
	public void TooFewBucksOpensOutOfBucks()
	{
		Game game = Boot();
		game.Director.UserSettings.Currency.Diamonds = 0;

		FiberCtrl.Pool.Run(Config(game).FindShopItem(ShopItemType.SuperBox).Purchase(game));
		Frames(10);

		Assert.IsType<OutOfBucksView>(Overlay(game));
	}

	[Fact]
	public void MoneyPurchasesEndUnpaid()
	{
		Game game = Boot();
		UserSettingsManager settings = game.Director.UserSettings;
		int coins = settings.Currency.Coins;

		// No purchase here is marked paid with StoreBilling.PayNextPurchase, so both money
		// purchases end unpaid: coins are unchanged and the player isn't marked as paying.
		Run(Config(game).ShopCoins[0].Purchase(game), frames: 60);
		Run(Config(game).FindShopItem(ShopItemType.RemoveAds).Purchase(game), frames: 60);
		Assert.Equal(coins, settings.Currency.Coins);
		Assert.False(settings.PayingUser);
	}

	[Fact]
	public void RestoreFindsNothingAndSaysItIsDone()
	{
		Game game = Boot();
		int coins = game.Director.UserSettings.Currency.Coins;
		BuyCurrencyView shop = game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Frames(60);

		Click(shop, "RestorePurchaseClicked");

		MessageBoxView box = Assert.IsType<MessageBoxView>(Overlay(game));
		Assert.Equal(Language.Get("RESTORE_SUCCESSFUL"), box.messageLabel.text);
		Assert.Equal(coins, game.Director.UserSettings.Currency.Coins);
	}

	[Fact]
	public void FacebookLikePaysOnceAndOpensTheLink()
	{
		Game game = Boot();
		int coins = game.Director.UserSettings.Currency.Coins;
		BuyCurrencyView shop = game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Frames(60);

		// The like handler is expected to add 5000 coins, mark the player as having liked, open
		// the normal like URL in the web view and hide its button, so it can't pay twice.
		Click(shop, "LikeClicked");

		Assert.Equal(coins + 5000, game.Director.UserSettings.Currency.Coins);
		Assert.True(game.Director.UserSettings.LikedOnFacebook);
		Assert.Equal(Config(game).FacebookLikeNormalUrl, EtceteraAndroid.LastWebViewUrl);
		Assert.False(shop.likeButton.activeSelf);
	}

	[Fact]
	public void BoxPrizesAreDrawnByWeight()
	{
		Game game = Boot();
		Configuration config = Config(game);

		// Gear box weights 40, 20, 10, 10, 10, 10: half way falls in the second item's share.
		Assert.Same(config.GearBoxItems[1], config.GetRandomShopItemFromList(0.5f, config.GearBoxItems));
		// 0.999 lands in the last share, which covers the top tenth of the total weight of 100.
		Assert.Same(config.GearBoxItems[5], config.GetRandomShopItemFromList(0.999f, config.GearBoxItems));
		Assert.Same(config.SuperBoxItems[0], config.GetRandomShopItemFromList(0f, config.SuperBoxItems));
	}

	/// <summary>
	/// Sums coins, bucks and the three boost counts, so a gear box prize of any of these kinds
	/// shows as a rise.
	/// </summary>
	private static int Wealth(Game game)
	{
		UserSettingsManager settings = game.Director.UserSettings;
		return settings.Currency.Coins + settings.Currency.Diamonds + settings.Boosts.GetAmountFromShopItem(ShopItemType.Headstart)
			+ settings.Boosts.GetAmountFromShopItem(ShopItemType.Shield) + settings.Boosts.GetAmountFromShopItem(ShopItemType.FinalBlast);
	}

	[Fact]
	public void CurrencyShopListsThePacksWithPricesAndSellsThemThroughBilling()
	{
		Game game = Boot();
		int coins = game.Director.UserSettings.Currency.Coins;
		BuyCurrencyView shop = game.GameMenu.OverlayViews.PushView<BuyCurrencyView>();
		Frames(60);

		BuyCurrencyItem[] items = shop.GetComponentsInChildren<BuyCurrencyItem>();
		Assert.Equal(6, items.Length);
		Assert.Equal("5,000", items[0].amountLabel.text);
		Assert.Equal("$0.99", items[0].priceLabel.text);
		// Marks the next billing purchase paid; without it the purchase ends unpaid, as
		// MoneyPurchasesEndUnpaid checks.
		StoreBilling.PayNextPurchase();
		// The button gets OnClick as the host's click would deliver it; a paid pack adds its
		// coins, marks the player as paying and leaves the shop on top.
		items[0].button.gameObject.SendMessage("OnClick");
		Frames(60);
		Assert.Equal(coins + 5000, game.Director.UserSettings.Currency.Coins);
		Assert.True(game.Director.UserSettings.PayingUser);
		Assert.Same(shop, Overlay(game));

		Click(shop, "CloseButtonClicked");
		Assert.NotSame(shop, Overlay(game));
	}

	[Fact]
	public void GearBoxOpensOnATapGivesThePrizeAndClosesOnTheNext()
	{
		Game game = Boot();
		game.Director.UserSettings.Currency.Coins = 5000;
		// Bought with 5000 coins and not waited for, so the gear box view can be checked as the
		// overlay.
		FiberCtrl.Pool.Run(Config(game).FindShopItem(ShopItemType.Gearbox).Purchase(game));
		Frames(10);
		GearBoxView box = Assert.IsType<GearBoxView>(Overlay(game));
		int wealth = Wealth(game);

		// The first tap opens the box; its prize is either a token or a rise in Wealth, and the
		// view stays open until the second tap.
		Click(box, "Clicked");
		Frames(120);
		Assert.True(box.WasTokenGiven || Wealth(game) > wealth);
		Assert.False(box.Finished);

		Click(box, "Clicked");
		Assert.True(box.Finished);
	}

	[Fact]
	public void StarterPackShowsItsContentsAndPriceAndAPaidOneGivesThemOnce()
	{
		Game game = Boot();
		UserSettingsManager settings = game.Director.UserSettings;
		int coins = settings.Currency.Coins;
		int headstarts = settings.Boosts.GetAmountFromShopItem(ShopItemType.Headstart);
		StarterPackView pack = game.GameMenu.OverlayViews.PushView<StarterPackView>();
		pack.Show();
		Frames(60);

		Assert.Equal("10,000", pack.textLabels[0].amount.text);
		Assert.Equal("$1.99", pack.iapPriceLabel.text);
		StoreBilling.PayNextPurchase();
		Click(pack, "BuyClicked");
		Assert.True(pack.Finished);
		// Restoring after the paid purchase must not give the pack again: the balances below count
		// it once and the pack number is 1.
		Run(game.Director.InAppPurchaseManager.RestoreAppPurchases(null), frames: 60);

		Assert.Equal(coins + 10000, settings.Currency.Coins);
		Assert.Equal(headstarts + 3, settings.Boosts.GetAmountFromShopItem(ShopItemType.Headstart));
		Assert.Equal(1, settings.PackNumber);
	}

	[Fact]
	public void PowerUpLevelUpShowsAndSharingPaysOnce()
	{
		Game game = Boot();
		game.Director.UserSettings.Currency.Coins = 5000;
		Run(Config(game).ShopItems.Find(item => item.Type == ShopItemType.PowerupLevelup).Purchase(game), frames: 60);
		PowerLevelUpView view = Assert.IsType<PowerLevelUpView>(Overlay(game));
		Assert.Equal("Magnet upgraded!", view.titleLabel.text);
		ShareButton share = view.shareButton.GetInstanceAs<ShareButton>();
		// Coins after the upgrade; for example, if it cost 2000, coins is 3000, the share reward
		// is 2000 / 10 = 200 and 3200 is expected.
		int coins = game.Director.UserSettings.Currency.Coins;

		share.googlePlusButton.button.SendMessage("OnClick");
		Frames(10);

		// The reward is a tenth of the price paid.
		Assert.Equal(coins + (5000 - coins) / 10, game.Director.UserSettings.Currency.Coins);
		Assert.Contains(NGUILocalization.Get("MAGNET"), GooglePlusShare.Posts[GooglePlusShare.Posts.Count - 1]);
		// The Google+ button is hidden after its first post, so sharing pays only once.
		Assert.False(share.googlePlusButton.button.activeSelf);
		Frames(300);
		Click(view, "Clicked");
		Assert.True(view.Finished);
	}

	[Fact]
	public void NewHighScoreShowsTheScoreAndSharesTheReplay()
	{
		Game game = Boot();
		int replays = Everyplay.SharingModalsShown;
		NewHighScoreView view = game.GameMenu.OverlayViews.PushView<NewHighScoreView>();
		view.Show(4321, 800);
		Frames(30);
		Assert.Equal("4,321", view.scoreLabel.text);

		view.everyPlayShareButton.GetInstanceAs<EveryPlayShareButton>().GetComponentInChildren<UIButtonSimple>().SendMessage("OnClick");
		Frames(10);

		Assert.Equal(replays + 1, Everyplay.SharingModalsShown);
		Assert.False(view.everyPlayShareButton.GetInstanceAs<EveryPlayShareButton>().gameObject.activeSelf);
		Click(view, "CloseClicked");
		Assert.True(view.Finished);
	}
}
