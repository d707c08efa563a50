/*
 * Rewards and ad moments for the Kiip ad SDK. A static constructor subscribes one handler to Kiip
 * content events, and that handler credits coins or diamonds to the saved user settings. The Show*
 * coroutines push a celebration overlay and wait until it is dismissed. Each then calls
 * SaveMoment, which offers a Kiip moment only to players who do not pay, have ads enabled and have
 * reached the configured rank. The handler uses the static gameReference, which only SaveMoment
 * assigns, so a moment must be saved before any reward can be credited.
 */
using System;
using System.Collections;
using UnityEngine;

public static class AdProviderKiip
{
    private const string COIN_MOMENT_ID = "coins";

    private const string DIAMOND_MOMENT_ID = "bucks";

    public static Game gameReference;

    /// <summary>
    /// Runs once, the first time the class is touched, so the handler is registered exactly once
    /// however many moments are saved.
    /// </summary>
    static AdProviderKiip()
    {
        Kiip.onContentEvent += new Action<Kiip.Content>(HandleonContentEvent);
    }

    private static void HandleonContentEvent(Kiip.Content content)
    {
        // Rewards with zero or negative quantity are ignored outright, and nothing is saved.
        if (content.quantity <= 0)
        {
            return;
        }

        // Only the moment ids "coins" and "bucks" change currency. Any other id with a positive
        // quantity still reaches Save below without changing anything.
        if (content.momentId == COIN_MOMENT_ID)
        {
            gameReference.Director.UserSettings.Currency.Coins += content.quantity;
        }
        else if (content.momentId == DIAMOND_MOMENT_ID)
        {
            gameReference.Director.UserSettings.Currency.Diamonds += content.quantity;
        }
        gameReference.Director.UserSettings.Save();
    }

    public static void SaveMoment(Game game, string momentId)
    {
        if (SystemInfoHelper.IsLowPerformanceDevice())
        {
            return;
        }

        // Assigned before the paying-user and ads checks, so rewards can still be credited for
        // players who are skipped below. Low-performance devices return before this, so there it
        // is never set.
        gameReference = game;

        if (game.Director.UserSettings.PayingUser)
        {
            return;
        }

        if (!game.Director.AdProviderManager.AreAdsEnabled)
        {
            return;
        }

        int rank = game.Director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(game.Director.rankDatabase);
        // The rank is zero-based against the config value. For example, with RankRequiredForKiip
        // 3, a best rank of 2 gives 2 + 1 >= 3, so the moment is saved.
        if (rank + 1 >= game.Director.ConfigurationManager.Config.RankRequiredForKiip)
        {
            Kiip.saveMoment(momentId);
        }
    }

    public static IEnumerator ShowBoardBoughtView(Game game, Board board)
    {
        BoardBoughtView view = game.GameMenu.OverlayViews.PushView<BoardBoughtView>();
        view.Show(board);
        // Polls once per frame until the overlay's object is deactivated, which happens after it
        // is popped and faded out. Only then is the moment saved.
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }

        SaveMoment(game, "buying " + board.Definition.Name);
    }

    public static IEnumerator ShowBoardLevelUpView(Game game, Board board, int coinPrice)
    {
        BoardLevelUpView view = game.GameMenu.OverlayViews.PushView<BoardLevelUpView>();
        view.Show(board, coinPrice);
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }

        SaveMoment(game, "leveling up " + board.Definition.Name);
    }

    public static IEnumerator ShowCharacterBoughtView(Game game, Character character)
    {
        CharacterBoughtView view = game.GameMenu.OverlayViews.PushView<CharacterBoughtView>();
        view.Show(character);
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }

        SaveMoment(game, "buying " + character.Definition.Name);
    }

    public static IEnumerator ShowCharacterRankUpView(Game game, Character character)
    {
        CharacterRankUpView view = game.GameMenu.OverlayViews.PushView<CharacterRankUpView>();
        view.Show(character);
        // Waits on Finished rather than activeSelf, then waits separately for the gear box view to
        // close, so the moment comes after both screens.
        while (!view.Finished)
        {
            yield return null;
        }

        GearBoxView gearBoxView = game.GameMenu.GetView<GearBoxView>();
        while (gearBoxView.gameObject.activeSelf)
        {
            yield return null;
        }

        SaveMoment(game, "ranking up " + character.Definition.Name);
    }

    public static IEnumerator ShowPowerLevelUpView(Game game, ShopItem item)
    {
        PowerLevelUpView view = game.GameMenu.OverlayViews.PushView<PowerLevelUpView>();
        view.Show(item);
        while (view.gameObject.activeSelf)
        {
            yield return null;
        }

        SaveMoment(game, "leveling up " + item.Title);
    }
}
