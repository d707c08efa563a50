/*
 * Shows share-for-reward buttons and pays the reward when a share succeeds. Refresh stores the
 * amount, the currency kind and a caller-supplied sharing coroutine, then shows the Facebook and
 * Google+ buttons with the amount. It also hides Twitter and moves Google+ into Twitter's slot. A
 * click runs Share on the fiber pool, which yields the caller's coroutine. Its callback adds coins
 * or diamonds, hides the used button and saves settings, while isSharing blocks other clicks until
 * Share finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShareButton : MonoBehaviour
{
    [Serializable]
    public class Button
    {
        public UILabel       amount;
        public UISprite      currency;
        public GameObject    button;

        public void SetActive(bool active)
        {
            button.SetActive(active);   
        }

        public void UpdateUI(string amountText, bool isCoinReward)
        {
            amount.text = amountText;
            // The currency icon is chosen by reward kind: coins or bucks.
            if(isCoinReward) {
                currency.spriteName = "gui_currency_coins_1";
            }
            else {
                currency.spriteName = "gui_icon_bucks_shop";
            }
        }
    }

    public Button facebookButton;
    public Button twitterButton;
    public Button googlePlusButton;

    private Game                        game;
    private bool                        isSharing;
    private SharingHandler              sharingCallback;
    private int                         reward;
    private bool                        isCoinReward;
    public delegate IEnumerator SharingHandler(SocialSharingHelper.ServiceType service, Action<bool> didShareCallback);

    public void Initialize(Game game)
    {
        this.game = game;
        isSharing = false;
    }

    private void OnEnable()
    {
        if(game == null) {
            return;
        }
    }

    private void OnDisable()
    {
        if(game == null) {
            return;
        }
    }

    public void Refresh(int reward, bool isCoinReward, SharingHandler sharingCallback)
    {
        // A non-positive reward becomes 1, so 0 or -5 both show "+1" and grant 1.
        if(reward <= 0) {
            reward = 1;
        }

        this.reward = reward;
        this.isCoinReward = isCoinReward;
        this.sharingCallback = sharingCallback;

        gameObject.SetActive(true);
        string amountText = "+" + Language.FormatNumber(reward);

        facebookButton.SetActive(true);
        facebookButton.UpdateUI(amountText, isCoinReward);
        
        twitterButton.SetActive(false);

        // Google+ takes Twitter's position because Twitter is hidden.
        googlePlusButton.button.transform.localPosition = twitterButton.button.transform.localPosition;
        googlePlusButton.SetActive(true);
        googlePlusButton.UpdateUI(amountText, isCoinReward);
    }

    private void LoginClicked(UIEvent e)
    {
        game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);
    }

    private void ShareButtonClicked(UIEvent e)
    {
        // One share at a time across all three buttons; the flag is cleared only when Share ends.
        if(isSharing) {
            return;
        }

        isSharing = true;
        FiberCtrl.Pool.Run(Share(SocialSharingHelper.ServiceType.Facebook), false);
    }

    private void TweetButtonClicked(UIEvent e)
    {
        if(isSharing) {
            return;
        }

        isSharing = true;
        FiberCtrl.Pool.Run(Share(SocialSharingHelper.ServiceType.Twitter), false);
    }

    private void GooglePlusClicked(UIEvent e)
    {
        if(isSharing) {
            return;
        }

        isSharing = true;
        FiberCtrl.Pool.Run(Share(SocialSharingHelper.ServiceType.GooglePlus), false);
    }

    private IEnumerator Share(SocialSharingHelper.ServiceType serviceType)
    {
        yield return sharingCallback(serviceType, delegate(bool didShare)
        {
            // The reward and its kind are read from the fields when the callback runs, so a
            // Refresh in between changes what is paid.
            if(didShare) {
                if(isCoinReward) {
                    game.Director.UserSettings.Currency.Coins += reward;
                }
                else {
                    game.Director.UserSettings.Currency.Diamonds += reward;
                }

                switch(serviceType)
                {
                case SocialSharingHelper.ServiceType.Facebook:
                    facebookButton.SetActive(false);
                    break;
                case SocialSharingHelper.ServiceType.Twitter:
                    twitterButton.SetActive(false);
                    break;
                case SocialSharingHelper.ServiceType.GooglePlus:
                    googlePlusButton.SetActive(false);
                    break;
                }

                // Settings are saved only after a successful share.
                game.Director.UserSettings.Save();
            }
        });

        // Cleared whether or not the share succeeded, which lets the buttons respond to clicks
        // again.
        isSharing = false;
    }
}
