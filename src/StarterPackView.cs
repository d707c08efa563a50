/*
 * Starter pack offer built on the configured collection shop item. Initialize finds the item and
 * shows its price. Show finishes the view at once when there is no item or collection; otherwise
 * it fills each label row and loads each texture from Resources. A buy click runs the purchase in
 * the background and hides the view on success, while isBuying blocks further buy and cancel
 * clicks; hiding unloads the loaded textures.
 */
using UnityEngine;

public class StarterPackView : View, IGameView
{
    [System.Serializable]
    public class TextLabel
    {
        public UILabel text;

        public UILabel amount;

        public ShopItemType type;

        /// <summary>
        /// Shows the row with the amount of the first entry of this row's type and hides the row
        /// when there is no such entry; with no collection it changes nothing.
        /// </summary>
        public void Refresh(ShopItem item)
        {
            if (item.Collection == null)
                return;
            for (int i = 0; i < item.Collection.Count; i++)
            {
                if (item.Collection[i].Type == type)
                {
                    text.gameObject.SetActive(true);
                    amount.gameObject.SetActive(true);
                    amount.text = Language.FormatNumber(item.Collection[i].Amount);
                    return;
                }
            }
            text.gameObject.SetActive(false);
            amount.gameObject.SetActive(false);
        }
    }

    [System.Serializable]
    public class TextureToLoad
    {
        public string TextureFileName;

        public TextureQuad quad;
    }

    public StarterPackView.TextLabel[] textLabels;
    public StarterPackView.TextureToLoad[] texturesToLoad;
    public UILabel iapPriceLabel;

    private GameMenu gameMenu;
    private ShopItem shopItem;
    private bool exit;
    private bool isBuying;

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        shopItem = gameMenu.Game.Director.ConfigurationManager.Config.FindShopItem(ShopItemType.Collection);
        if (shopItem != null)
        {
            iapPriceLabel.text = shopItem.GetFormattedPrice(gameMenu.Game.Director.InAppPurchaseManager, gameMenu.Game);
        }
    }

    public bool Finished
    {
        get
        {
            return exit;
        }
    }

    private void BuyClicked(UIEvent e)
    {
        if (isBuying)
            return;
        isBuying = true;
        FiberCtrl.Pool.Run(shopItem.Purchase(gameMenu.Game, (bool succes) =>
        {
            if (succes)
                Hide();
            // Cleared after both success and failure, so buying can be tried again after a failed
            // purchase.
            isBuying = false;
        }), false);
    }

    private void CancelClicked(UIEvent e)
    {
        if (isBuying)
            return;
        Hide();
    }

    public void Show()
    {
        isBuying = false;
        // Without a collection shop item, the view is marked finished before anything is shown.
        if (shopItem == null || shopItem.Collection == null)
        {
            exit = true;
            return;
        }
        exit = false;
        for (int i = 0; i < textLabels.Length; i++)
        {
            textLabels[i].Refresh(shopItem);
        }
        for (int i = 0; i < texturesToLoad.Length; i++)
        {
            texturesToLoad[i].quad.SetTexture(UnityEngine.Resources.Load<Texture2D>(texturesToLoad[i].TextureFileName));
        }
    }

    private void Hide()
    {
        exit = true;
        for (int i = 0; i < texturesToLoad.Length; i++)
        {
            UnityEngine.Resources.UnloadAsset(texturesToLoad[i].quad.Texture);
            texturesToLoad[i].quad.SetTexture(null);
        }
    }
}
