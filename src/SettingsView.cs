/*
 * Settings screen. Show binds each toggle to a user setting that is saved on every change, binds
 * notifications to the cloud device's push flag and to local notifications, and fills the score
 * and version labels and the visibility of the buttons. Initialize must run first, because it sets
 * the game that the Facebook login handler uses. The weekly tournament score appears only with a
 * valid Facebook session. The other handlers close the view, restore purchases, start a Facebook
 * login and open the credits, leaderboards and achievements.
 */
using UnityEngine;

public class SettingsView : View, IGameView
{
    public SettingsOptionsButton sound;
    public SettingsOptionsButton music;
    public SettingsOptionsButton tutorial;
    public SettingsOptionsButton notifications;
    public UILabel weeklyScoreLabel;
    public UILabel lifetimeScoreLabel;
    public UILabel versionLabel;
    public UILocalize gameCenterButtonLocalize;
    public Transform gameCenterButton;
    public Transform facebookLoginButton;
    public Transform restorePurchasesButton;
    public GameObject devButton;
    public GameObject gameServicesButton;
    public GameObject gameCircleButton;

    private bool finished;
    private Game game;

    public void Show(Game game)
    {
        UserSettingsManager userSettings = game.Director.UserSettings;
        TournamentManager tournamentManager = game.Director.TournamentManager;
        sound.Initialize(userSettings.Settings.SoundsEnabled, delegate(bool e)
        {
            userSettings.Settings.SoundsEnabled = e;
            userSettings.Save();
        });
        music.Initialize(userSettings.Settings.MusicEnabled, delegate(bool e)
        {
            userSettings.Settings.MusicEnabled = e;
            userSettings.Save();
        });
        tutorial.Initialize(userSettings.TutorialActive, delegate(bool e)
        {
            userSettings.TutorialActive = e;
            userSettings.Save();
        });
        // Without a registered device the toggle starts on, and changing it only updates local
        // notifications.
        bool active = game.Director.CloudClient.HasValidDevice ? game.Director.CloudClient.CachedDevice.PushEnabled : true;
        notifications.Initialize(active, delegate(bool e)
        {
            if (game.Director.CloudClient.HasValidDevice)
            {
                game.Director.CloudClient.CachedDevice.PushEnabled = e;
                // For a registered device, the push flag is sent to the cloud in the background
                // through a registration update.
                FiberCtrl.Pool.Run(game.Director.CloudClient.UpdateRegistrationCr(), false);
            }
            LocalNotificationManager.Enabled = e;
        });
        // Refreshes the Facebook-dependent labels each time the view is shown.
        this.LoggedIntoFacebook();
        lifetimeScoreLabel.text = Language.FormatNumber(userSettings.Stats.BestScore);
        versionLabel.text = "Version " + SystemInfoHelper.BundleShortVersion + "-" + SystemInfoHelper.BundleVersion;
        // Of the platform service buttons, only the game services button is shown.
        gameCenterButton.gameObject.SetActive(false);
        gameServicesButton.SetActive(true);
        gameCircleButton.SetActive(false);
        restorePurchasesButton.gameObject.SetActive(false);
        devButton.SetActive(false);
        finished = false;
        ControllerInputManager.Instance.RefreshGroups();
    }

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        // Subscribed once here, so a login while this view exists refreshes the Facebook labels.
        game.Director.FacebookClient.FacebookLogin += this.LoggedIntoFacebook;
    }

    private void LoggedIntoFacebook()
    {
        weeklyScoreLabel.gameObject.SetActive(game.Director.FacebookClient.IsSessionValid);
        facebookLoginButton.gameObject.SetActive(!game.Director.FacebookClient.IsSessionValid);
        if (!game.Director.FacebookClient.IsSessionValid)
            return;
        // With no active tournament score, the label shows 0.
        var score = game.Director.TournamentManager.GetActiveTournamentScore();
        var tempScore = score != null ? score.Score : 0;
        weeklyScoreLabel.text = Language.FormatNumber(tempScore);
    }
    public bool Finished
    {
        get
        {
            return finished;
        }
    }

    private void CloseClicked(UIEvent e)
    {
        finished = true;
    }

    private void ShowDeveloperMenu(UIEvent e)
    {
    }

    private void RestorePurchaseClicked(UIEvent e)
    {
        FiberCtrl.Pool.Run(game.Director.InAppPurchaseManager.RestoreAppPurchases((bool succeed) =>
        {
            if (succeed)
            {
                // Only a successful restore shows a message; a failed one shows nothing.
                game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("RESTORE_SUCCESSFUL"), Language.Get("OK_BTN"), null);
            }
        }), false);
    }

    private void CreditsClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<CreditsView>().Show();
    }

    private void FacebookLoginClicked(UIEvent e)
    {
        // Clicks are ignored while a login is running, so only one login coroutine is started at a
        // time.
        if (game.Director.FacebookClient.LoginInProgress)
            return;
        FiberCtrl.Pool.Run(FacebookUtils.EnsureLoggedInAndUserRegistered(game, game.Director.FacebookClient, game.Director.CloudClient), false);
    }

    private void LeaderboardsClicked(UIEvent e)
    {
        game.Director.GameServiceClient.ShowLeaderboards();
    }

    private void AchievementsClicked(UIEvent e)
    {
        game.Director.GameServiceClient.ShowAchievements();
    }
}
