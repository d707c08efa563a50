/*
 * Runs the shop screen for coins and bucks. Initialize builds one item per configured shop entry,
 * lays the items out in a row, sets up board items and tabs, and fills in the remove-ads price.
 * OnEnter runs each time the screen opens: it refreshes item prices, the like and follow reward
 * labels, board items and remove-ads visibility, and subscribes to purchase events, which
 * OnFadeDone drops again on fade-out. Button handlers start purchases as fibers on FiberCtrl.Pool,
 * and Finished reports when the close button was pressed. Initialize must run before OnEnter,
 * because nearly every path reads gameMenu.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class BuyCurrencyView : View, IGameView
{
	/// <summary>
	/// Holds every item that CreateItems builds, from both the coins and the bucks calls. It stays
	/// null until Initialize has run.
	/// </summary>
	List<BuyCurrencyItem> currencyItems;
	
	public GameObject itemCoinsPrefab;
	public GameObject itemBucksPrefab;
	public GameObject coinsRoot;
	public GameObject bucksRoot;
	public MainMenuTabs tabs;

	public GameObject cheatCoins;
	public GameObject cheatBucks;

	public UILabel twitterFollowRewardLabel;
	public UILabel facebookLikeRewardLabel;

	public GameObject ufoBoughtPivot;
	public GameObject ufoNotBoughtPivot;

	public GameObject likeButton;
	public GameObject likeCheckmark;
	public GameObject followButton;
	public GameObject followCheckmark;

	public Transform restorePurchasesButton;
	public BuyBoardItem[] boardItems;

	public UILabel bucksDescription;
	public UILabel[] descriptions;

	public GameObject removeAdsPivot;
	public UILabel removeAdsPriceLabel;

	ShopItem ufoBoardShopItem;

	/// <summary>
	/// Set by the close button and cleared on each OnEnter, so Finished only reports a close from
	/// the current visit.
	/// </summary>
	private bool exit;
	protected override void OnEnter ()
	{
		exit = false;

		bucksDescription.text = Language.Get("SHOP_BUCK_EXPLAIN");

		// Null before Initialize has built any items, so the price refresh is skipped in that
		// case.
		if (currencyItems != null) {
			for (int i = 0; i < currencyItems.Count; i++) {
				currencyItems [i].UpdateUI(IAPManager);
			}
		}

		// This subscribes on every OnEnter; the fade out unsubscribes again.
		ShopItem.ShopItemTypePurchased += HandleShopItemPurchased;
		
		Configuration config = gameMenu.Game.Director.ConfigurationManager.Config;
		
		ShopItem twitterItem = config.FindShopItem(ShopItemType.TwitterFollow);
		// Shows 5000 when the configuration has no matching shop item; otherwise the item's
		// CoinPrice is shown as the reward.
		twitterFollowRewardLabel.text = string.Format("+{0}", Language.FormatNumber(twitterItem == null ? 5000 : twitterItem.CoinPrice));
		
		ShopItem facebookItem = config.FindShopItem(ShopItemType.FacebookLike);
		facebookLikeRewardLabel.text = string.Format("+{0}", Language.FormatNumber(facebookItem == null ? 5000 : facebookItem.CoinPrice));
		
		// Update the UFO board
		UpdateBoardItems();
		
		// The restore button is hidden again on every open, whatever state it was left in.
		restorePurchasesButton.gameObject.SetActive(false);
		
		
		// Every description label is forced to a fixed x offset and line width each time the view
		// opens, which overrides its prior layout.
		for (int i = 0; i < descriptions.Length; i++) {
			Vector3 pos = descriptions[i].transform.localPosition;
			pos.x = -0.55f;
			descriptions[i].transform.localPosition = pos;
			descriptions[i].lineWidth = 2.5f;
		}
		
		Vector3 removeAdsPosition = removeAdsPivot.transform.localPosition;
		removeAdsPosition.x = 1.363901f;
		removeAdsPivot.transform.localPosition = removeAdsPosition;
	}
	

	ConfigurationManager ConfigManager {
		get { return gameMenu.Game.Director.ConfigurationManager; }
	}

	InAppPurchaseManager IAPManager {
		get { return gameMenu.Game.Director.InAppPurchaseManager; }
	}

	GameMenu gameMenu;
	/// <summary>
	/// Stores gameMenu before anything else, because the ConfigManager and IAPManager properties
	/// and every handler reach the game through it.
	/// </summary>
	public void Initialize (GameMenu gameMenu)
	{
		this.gameMenu = gameMenu;

		// Both calls append to currencyItems, so the list holds the coin items followed by the
		// bucks items.
		CreateItems(itemCoinsPrefab, coinsRoot, ConfigManager.Config.ShopCoins);
		CreateItems(itemBucksPrefab, bucksRoot, ConfigManager.Config.ShopBucks);

		cheatCoins.SetActive(false);
		cheatBucks.SetActive(false);

		foreach (var item in boardItems) {
			item.Initialize(gameMenu);
		}

		UpdateBoardItems();

		tabs.InitializePages(gameMenu.Game);

		ShopItem removeAds = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.RemoveAds);
		// The price label is left unchanged when there is no remove-ads item or no product info
		// matching its partial identifier.
		if (removeAds != null) {
			InAppProductTactileInfo iapInfo = gameMenu.Game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(removeAds.PartialIAPIdentifier);
			if (iapInfo != null) {
				removeAdsPriceLabel.text = iapInfo.FormattedPrice;
			}
		}
	}

	void UpdateBoardItems()
	{
		foreach (var item in boardItems) {
			item.UpdateItem();
		}
		
		UpdateRemoveAdsButton();
	}

	void UpdateRemoveAdsButton()
	{
		// Paying users never see the remove-ads button; everyone else does.
		removeAdsPivot.SetActive(!gameMenu.Game.Director.UserSettings.PayingUser);
	}

	protected override void OnFadeDone (IViewFadeDirection direction)
	{
		// Fade-in hands controller input to this view. Fade-out removes the purchase handler that
		// OnEnter added and shows the store-closed video.
		if (direction == IViewFadeDirection.In) {
			ControllerInputManager.Instance.NewViewEvent(this);
		}
		if (direction == IViewFadeDirection.Out) {
			ShopItem.ShopItemTypePurchased -= HandleShopItemPurchased;
			gameMenu.Game.Director.AdProviderManager.ShowStoreClosedVideo();
		}
	}

	public void ShowLivesTab()
	{
		// Tab 0 is the one this method treats as the lives tab.
		tabs.SelectedTab = 0;
	}

	void CloseButtonClicked (UIEvent e)
	{
		exit = true;
	}

	public bool Finished {
		get { return exit; }
	}

	/// <summary>
	/// Creates the items, then spaces them evenly along x, centred on the parent, with each step
	/// equal to the summed widths divided by the item count.
	/// </summary>
	void CreateItems (GameObject prefab, GameObject parent, List<ShopItem> items)
	{
		List<BuyCurrencyItem> itemObjects = new List<BuyCurrencyItem>();
		
		foreach (ShopItem item in items) {
			itemObjects.Add(CreateItem(prefab, parent, item));
		}
		
		Vector2 totalSize = new Vector2(0, 0);
		foreach (BuyCurrencyItem item in itemObjects) {
			totalSize += item.container.size;
		}
		
		// Example: three items 2 wide each give a total of 6, so the start is -3 and the step is
		// 2. Adding half a step puts the items at -2, 0 and 2.
		Vector3 topLeft = new Vector3(-totalSize.x * .5f, 0, 0);
		Vector3 inc = new Vector3(totalSize.x / itemObjects.Count, 0, 0);
		
		topLeft += inc * 0.5f;
		
		foreach (BuyCurrencyItem item in itemObjects) {
			item.transform.localPosition = topLeft;
			topLeft += inc;
		}

		if (currencyItems == null) {
			currencyItems = new List<BuyCurrencyItem>();
		}
		currencyItems.AddRange(itemObjects);

		// Refreshes the like and follow buttons once the items exist, because Initialize has no
		// other call that does this.
		HandleShopItemPurchased();
	}

	/// <summary>
	/// The type argument is ignored. The default value lets the method be called with no argument
	/// and also be attached to ShopItem.ShopItemTypePurchased. Each button and its checkmark are
	/// shown as opposites based on user settings.
	/// </summary>
	void HandleShopItemPurchased(ShopItemType type = ShopItemType.FacebookLike)
	{
		likeButton.SetActive(!gameMenu.Game.Director.UserSettings.LikedOnFacebook);
		likeCheckmark.SetActive(gameMenu.Game.Director.UserSettings.LikedOnFacebook);
		
		followButton.SetActive(!gameMenu.Game.Director.UserSettings.FollowedOnTwitter);
		followCheckmark.SetActive(gameMenu.Game.Director.UserSettings.FollowedOnTwitter);
	}

	BuyCurrencyItem CreateItem (GameObject prefab, GameObject parent, ShopItem shopItem)
	{
		GameObject itemContainer = (GameObject)GameObject.Instantiate(prefab);
		itemContainer.transform.parent = parent.transform;
		BuyCurrencyItem item = itemContainer.GetComponent<BuyCurrencyItem>();
		item.Initialize(shopItem);
		
		// The button sends its click to the method named Clicked on this view, with the item as
		// payload, and Clicked casts it back.
		item.button.receiver = gameObject;
		item.button.methodName = "Clicked";
		item.button.payload = item;
		
		
		return item;
	}

	void WatchAdClicked (UIEvent e)
	{
		
	}

	void RestorePurchaseClicked (UIEvent e)
	{
		// Only a successful restore shows a message; a failure shows nothing.
		FiberCtrl.Pool.Run(gameMenu.Game.Director.InAppPurchaseManager.RestoreAppPurchases((bool succeed) => {
			if (succeed) {
				gameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), Language.Get("OK_BTN"), null);
			}
		}), false);
	}

	/// <summary>
	/// Returns the first item with a non-empty partial IAP identifier, or null when there is none.
	/// </summary>
	ShopItem FindUfoBoard (List<ShopItem> items)
	{
		for (int i = 0; i < items.Count; i++) {
			ShopItem shopItem = items [i];
			if (!string.IsNullOrEmpty(shopItem.PartialIAPIdentifier)) {
				return shopItem;
			}
		}
		return null;
	}

	void LikeClicked (UIEvent e)
	{
		Configuration config = gameMenu.Game.Director.ConfigurationManager.Config;

		ShopItem item = config.FindShopItem(ShopItemType.FacebookLike);

		if (item == null) {
			return;
		}

		// The button refresh runs right after the purchase fiber starts, and the subscribed
		// purchase handler can refresh it again later.
		FiberCtrl.Pool.Run(item.Purchase(gameMenu.Game), false);

		HandleShopItemPurchased();
	}

	void FollowClicked (UIEvent e)
	{
		Configuration config = gameMenu.Game.Director.ConfigurationManager.Config;

		ShopItem item = config.FindShopItem(ShopItemType.TwitterFollow);

		if (item == null) {
			return;
		}

		FiberCtrl.Pool.Run(item.Purchase(gameMenu.Game), false);

		HandleShopItemPurchased();
	}

	bool isBuying = false;
	void Clicked (UIEvent e)
	{
		BuyCurrencyItem item = (BuyCurrencyItem)e.payload;

		FiberCtrl.Pool.Run(Purchase(item), false);
	}

	/// <summary>
	/// isBuying is true from the start of the item's purchase until that coroutine finishes.
	/// </summary>
	IEnumerator Purchase (BuyCurrencyItem item)
	{
		isBuying = true;
		yield return item.shopItem.Purchase(gameMenu.Game);
		isBuying = false;
	}

	bool isRemoveAdsClicked = false;
	void RemoveAdsButtonClicked (UIEvent e)
	{
		ShopItem shopItem = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.RemoveAds);
		if (shopItem == null) {
			return;
		}
		// Ignores repeat clicks while a remove-ads purchase is still pending. The callback clears
		// the flag whether the purchase succeeds or fails.
		if (isRemoveAdsClicked) {
			return;
		}

		isRemoveAdsClicked = true;

		FiberCtrl.Pool.Run(shopItem.Purchase(gameMenu.Game, (bool succes) => {
			isRemoveAdsClicked = false;
			if (succes) {
				// On success the button's visibility is read again from PayingUser.
				UpdateRemoveAdsButton();
			}
		}), false);
	}

	void CheatCoinsClicked (UIEvent e)
	{
	}

	void CheatBucksClicked (UIEvent e)
	{
	}
}
