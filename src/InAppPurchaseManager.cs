/*
 * Connects the purchase base class to the game: it hands the base class the director's cloud,
 * Facebook and analytics clients, keeps its product list in step with configuration updates, and
 * grants the reward once a purchase succeeds. The public coroutines wrap the base class's Purchase
 * and RestoreTransactions calls in a progress overlay, and show a message box when a purchase
 * fails or a restore returns an error. The soft and hard currency coroutines offer a top-up pack
 * when the balance is short. Afterwards they re-check the balance and either deduct and save,
 * passing null to the callback, or pass back an error string.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InAppPurchaseManager : InAppPurchaseManagerBase
{
	private GameDirector director;

	/// <summary>
	/// Seeds the base class with the products from the current configuration, then subscribes so
	/// that each later configuration update replaces them through UpdateInAppProducts.
	/// </summary>
	public InAppPurchaseManager(GameDirector director) : base(director.ConfigurationManager.Config.InAppProducts, Constants.ANDROID_PUBLIC_KEY)
	{
		this.director = director;

		director.ConfigurationManager.ConfigurationUpdated += ConfigurationUpdatedHandler;
	}

	/// <summary>
	/// These getters read the director on every access, so the base class always sees the client
	/// the director holds at that moment.
	/// </summary>
	protected override CloudClientBase CloudClient { get { return director.CloudClient; } }
	protected override FacebookClient FacebookClient { get { return director.FacebookClient; } }
	protected override AnalyticsBase Analytics { get { return director.Analytics; } }

	protected override void PurchaseRefundedHandler (string productIdentifier, string transactionId)
	{
		var product = GetProductForIdentifier(productIdentifier);
		
		if (product == null)
			return;
	}

	/// <summary>
	/// Once a purchase is validated, the user is flagged as paying in the persisted user settings.
	/// </summary>
	protected override void PurchaseValidated ()
	{
		director.UserSettings.PayingUser = true;
	}

	void ConfigurationUpdatedHandler (Configuration config)
	{
		UpdateInAppProducts(config.InAppProducts);
	}

	/// <summary>
	/// Searches the coin packs, then the bucks packs, then the general shop items, comparing
	/// FullIAPIdentifier. The first match wins, and null comes back when no list holds the
	/// identifier.
	/// </summary>
	ShopItem GetShopItemForProduct (string productIdentifier)
	{
		foreach (var shopItem in director.ConfigurationManager.Config.ShopCoins)
		{
			if (shopItem.FullIAPIdentifier == productIdentifier)
			{
				return shopItem;
			}
		}

		foreach (var shopItem in director.ConfigurationManager.Config.ShopBucks)
		{
			if (shopItem.FullIAPIdentifier == productIdentifier)
			{
				return shopItem;
			}
		}

		foreach (var shopItem in director.ConfigurationManager.Config.ShopItems)
		{
			if (shopItem.FullIAPIdentifier == productIdentifier)
			{
				return shopItem;
			}
		}

		return null;
	}


	/// <summary>
	/// The base handler runs first. An identifier with no matching product grants nothing. Type
	/// "coins" adds Amount to Coins, and type "bucks" adds it to the Diamonds balance: a coins
	/// product with Amount 500 raises Coins by 500, logs 500 coins purchased and fires
	/// BuyBuckOrCoinPack.
	/// </summary>
	protected override void PurchaseSuccessfulHandler (string productIdentifier, string transactionId, object platformSpecificData)
	{
		base.PurchaseSuccessfulHandler(productIdentifier, transactionId, platformSpecificData);

		var product = GetProductForIdentifier(productIdentifier);
		
		if (product == null)
			return;

		if (product.Type == "coins")
		{
			director.UserSettings.Currency.Coins += product.Amount;
			
			director.Analytics.LogCoinsPurchased(product.Amount);
			
			director.GameEventManager.FireEvent(GameEventType.BuyBuckOrCoinPack);
		}
		else if (product.Type == "bucks")
		{
			director.UserSettings.Currency.Diamonds += product.Amount;
			
			director.Analytics.LogBucksPurchased(product.Amount);
			
			director.GameEventManager.FireEvent(GameEventType.BuyBuckOrCoinPack);
		}
		else if (product.Type == "board")
		{
			if (director.UserSettings.Boards.TryHandleIAPPurchase (director, product))
			{
			}
		}
		else if (product.Type == "skater")
		{
			if (director.UserSettings.Characters.TryHandleIAPPurchase (director, product))
			{
			}
		}
		else if (product.Type == "collection")
		{
			// For a collection, every item in the matching shop item's Collection is told the
			// purchase succeeded. PackNumber is then incremented and user settings are saved
			// through the game.
			var shopItem = GetShopItemForProduct(productIdentifier);
			
			for (int i = 0; i < shopItem.Collection.Count; i++)
			{
				shopItem.Collection[i].PurchaseSucceded(director.Game);
			}
			director.UserSettings.PackNumber++;
			director.Game.SaveUserSettings();
		}
		else
		{
		}
	}

	/// <summary>
	/// Same as the two-argument form with no callback.
	/// </summary>
	public IEnumerator DoInAppPurchase(InAppProduct product)
	{
		return DoInAppPurchase (product, null);
	}

	/// <summary>
	/// Status starts as Cancelled, so it stays Cancelled if Purchase finishes without calling back.
	/// Only Failed shows the error box, and the callback waits until the player dismisses it.
	/// </summary>
	public IEnumerator DoInAppPurchase(InAppProduct product, Action<InAppPurchaseStatus> callback)
	{
		var progress = director.Game.GameMenu.OverlayViews.PushView<ProgressView>();
		
		progress.ShowMessage(Language.Get("PURCHASING_PROGRESS"));
		
		object error = null;

		InAppPurchaseStatus status = InAppPurchaseStatus.Cancelled;
		
		yield return Purchase(product, (receivedError, purchaseStatus)=>
		                             	{
			error = receivedError;

			status = purchaseStatus;
		});
		
		progress.Close();
		
		if (status == InAppPurchaseStatus.Failed)
		{
			var messagebox = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();

			messagebox.ShowMessage(Language.Get("ERROR_PURCHASE_FAILED"), Language.Get("OK_BTN"));
			
			while (!messagebox.Finished) yield return null;
		}

		if (callback != null)
			callback(status);
	}
	
	/// <summary>
	/// Success depends only on whether RestoreTransactions reported a non-null error. On failure
	/// the callback gets false after the message box is dismissed, otherwise it gets true.
	/// </summary>
	public IEnumerator RestoreAppPurchases(Action<bool> callback)
	{
		var progress = director.Game.GameMenu.OverlayViews.PushView<ProgressView>();
		
		progress.ShowMessage(Language.Get("RESTORING_PURCHASES"));
		
		object error = null;
		
		yield return RestoreTransactions((receivedError)=> {
			error = receivedError;
		});
		
		progress.Close();
		
		if (error != null)
		{
			var messagebox = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();

			messagebox.ShowMessage(Language.Get("ERROR_RESTORE_FAILED"), Language.Get("OK_BTN"));
			
			while (!messagebox.Finished) yield return null;

			if (callback != null)
				callback(false);
		}
		else
		{
			if (callback != null)
				callback(true);
		}
	}
	
	/// <summary>
	/// With price 300 and 120 coins, additionalNeeded is 180 and the offered pack is the one
	/// GetInAppProductForNeededAmount picks for 180. An alert result of 1 starts that purchase. The
	/// callback is invoked on every path, so it must not be null.
	/// </summary>
	public IEnumerator DoSoftCurrencyPurchase(int price, Action<object> callback)
	{
		if (price > director.UserSettings.Currency.Coins)
		{
			var additionalNeeded = price - director.UserSettings.Currency.Coins;
			
			var product = GetInAppProductForNeededAmount("coins", additionalNeeded); 
			
			var result = -1;

			yield return PlatformAlertView.Show (director, Language.Get ("NOT_ENOUGH_COINS_TITLE"),
			                                     String.Format(Language.Get ("NOT_ENOUGH_COINS_QUESTION"), additionalNeeded, product.Amount, product.FormattedPrice),
			                                     Language.Get ("CANCEL_BTN"),
			                                     Language.Get ("BUTTON_BUY"),
			                                     (modalResult)=> { result = modalResult; });
			
			if (result == 1)
			{
				yield return DoInAppPurchase(product);
			}
		}
		
		// This check runs whether the alert was skipped, cancelled or led to a purchase, so the
		// price is deducted only if the balance now covers it.
		if (price <= director.UserSettings.Currency.Coins)
		{
			director.UserSettings.Currency.Coins -= price;
			
			director.UserSettings.Save();

			callback(null);
		}
		else
		{
			callback("Not enough coins");
		}
	}

	/// <summary>
	/// Works like DoSoftCurrencyPurchase but on Diamonds. Beforehand, if there is no valid Facebook
	/// session and the director is fully initialized, OutOfBucksView is shown. Its Close and Login
	/// exits end the coroutine without calling the callback, and Login also starts the main menu's
	/// Facebook login.
	/// </summary>
	public IEnumerator DoHardCurrencyPurchase(int diamonds, Action<object> callback)
	{
		if (diamonds > director.UserSettings.Currency.Diamonds)
		{
			if (!FacebookClient.IsSessionValid && director.IsFullyInitialized)
			{
				var outofBucksView = director.Game.GameMenu.OverlayViews.PushView<OutOfBucksView>();
				outofBucksView.Show();
				
				while(!outofBucksView.Finished)
				{
					yield return null;
				}
				
				if (outofBucksView.ExitCode == OutOfBucksView.ExitCodeType.Close)
					yield break;
				else if (outofBucksView.ExitCode == OutOfBucksView.ExitCodeType.Login)
				{
					director.Game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(default(UIEvent));
					yield break;
				}
				
				// Any other exit code continues to the purchase offer after a 0.2-second pause.
				yield return FiberHelper.Wait(0.2f);
			}

			var additionalNeeded = diamonds - director.UserSettings.Currency.Diamonds;
			
			var product = GetInAppProductForNeededAmount("bucks", additionalNeeded); 
			
			var result = -1;

			yield return PlatformAlertView.Show (director, Language.Get ("NOT_ENOUGH_BUCKS_TITLE"),
			                             String.Format(Language.Get ("NOT_ENOUGH_BUCKS_QUESTION"), additionalNeeded, product.Amount, product.FormattedPrice),
			                             Language.Get ("CANCEL_BTN"),
			                             Language.Get ("BUTTON_BUY"),
			                             (modalResult)=> { result = modalResult; });
			
			if (result == 1)
			{
				yield return DoInAppPurchase(product);
			}
		}
		
		if (diamonds <= director.UserSettings.Currency.Diamonds)
		{
			director.UserSettings.Currency.Diamonds -= diamonds;
			
			director.UserSettings.Save();
			
			callback(null);
		}
		else
		{
			callback("Not enough diamonds");
		}
	}
}
