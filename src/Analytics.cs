/*
 * Sends game and economy events through the DeltaDNA SDK. Each event starts from the shared
 * parameters built by GetBasicEventParams (run count, plus coins and bucks earned, spent and held)
 * and then adds its own values. The constructor subscribes to game state changes so the base
 * class's background tasks are switched off during a run. Purchase, upgrade and run-end events are
 * recorded and then uploaded at once, while continue and currency events are only recorded.
 * Validated purchases go through the base implementation and are also passed to the director's
 * GameThrive object.
 */
using UnityEngine;
using DeltaDNA;

public class Analytics : AnalyticsBase
{
    /// <summary>
    /// Every event reads the current state, user settings, cloud client and rank database through
    /// this game.
    /// </summary>
    Game game;

    public Analytics(Game game)
    {
        this.game = game;
        game.CurrentStateChanged += GameStateChanged;
    }

    /// <summary>
    /// Background tasks are turned off while a run is in progress (Playing or FallingDown) and
    /// turned back on in every other state.
    /// </summary>
    protected void GameStateChanged(Game game)
    {
        if (game.CurrentState == Game.State.Playing ||
            game.CurrentState == Game.State.FallingDown)
        {
            EnableBackgroundTasks = false;
        }
        else
        {
            EnableBackgroundTasks = true;
        }
    }

    /// <summary>
    /// Builds a new EventBuilder on each call, so parameters one log method adds never leak into
    /// another event; the totals are read at call time.
    /// </summary>
    protected override DeltaDNA.EventBuilder GetBasicEventParams()
    {
        var settings = game.Director.UserSettings;

        var args = new EventBuilder();
        args.AddParam("runs", TotalRuns);
        args.AddParam("coinsEarned", settings.Stats.TotalCoinsEarned);
        args.AddParam("coinsSpent", settings.Stats.TotalCoinsSpent);
        args.AddParam("coinsTotal", settings.Currency.Coins);
        args.AddParam("bucksEarned", settings.Stats.TotalBucksEarned);
        args.AddParam("bucksSpent", settings.Stats.TotalBucksSpent);
        args.AddParam("bucksTotal", settings.Currency.Diamonds);
        return args;
    }

    /// <summary>
    /// The director's cloud client is handed to the base class, so analytics shares the one
    /// instance with the rest of the game.
    /// </summary>
    protected override CloudClientBase CloudClient
    {
        get { return game.Director.CloudClient; }
    }

    /// <summary>
    /// Keeps the base logging and also passes the product's price to the director's GameThrive
    /// object.
    /// </summary>
    public override void LogValidatedPurchase(InAppProduct p, int amount, string transactionID)
    {
        base.LogValidatedPurchase(p, amount, transactionID);
        game.Director.GameThrive.OnPurchase(p.TactileInfo.Price);
    }

    public void LogGearBoxPurchased()
    {
        var args = GetBasicEventParams();
        SDK.Instance.RecordEvent("gearboxPurchased", args);
        SDK.Instance.Upload();
    }

    public void LogSuperBoxPurchased()
    {
        var args = GetBasicEventParams();
        SDK.Instance.RecordEvent("superboxPurchased", args);
        SDK.Instance.Upload();
    }

    public void LogContinueUsed(ContinueView.ContinueType continueType)
    {
        var args = GetBasicEventParams();
        args.AddParam("continueType", continueType.ToString());
        // No Upload follows, unlike the purchase and upgrade events.
        SDK.Instance.RecordEvent("continueUsed", args);
    }

    public void LogPowerupUpgrade(string powerup, int level)
    {
        var args = GetBasicEventParams();
        args.AddParam("powerupType", powerup);
        args.AddParam("powerupLevel", level);
        SDK.Instance.RecordEvent("powerupUpgraded", args);
        SDK.Instance.Upload();
    }

    public void LogCharacterPurchased(string characterName)
    {
        var args = GetBasicEventParams();
        args.AddParam("characterName", characterName);
        SDK.Instance.RecordEvent("characterPurchased", args);
        SDK.Instance.Upload();
    }

    public void LogCharacterRankUp(string characterName, int rank)
    {
        var args = GetBasicEventParams();
        args.AddParam("characterName", characterName);
        // Adds 1 to the incoming rank, so a rank of 0 is reported as 1; skin purchases and run
        // results use the same offset.
        args.AddParam("characterRank", rank + 1);
        SDK.Instance.RecordEvent("characterRankedUp", args);
        SDK.Instance.Upload();
    }

    public void LogCharacterSkinPurchased(string characterName, int rank, string skinName)
    {
        var args = GetBasicEventParams();
        args.AddParam("characterName", characterName);
        args.AddParam("characterRank", rank + 1);
        args.AddParam("characterSkin", skinName);
        SDK.Instance.RecordEvent("characterSkinPurchased", args);
        SDK.Instance.Upload();
    }

    public void LogBoardPurchased(string boardName, string type, string boardClass)
    {
        var args = GetBasicEventParams();
        args.AddParam("boardName", boardName);
        args.AddParam("boardClass", boardClass);
        args.AddParam("boardType", type);
        SDK.Instance.RecordEvent("boardPurchased", args);
        SDK.Instance.Upload();
    }

    public void LogBoardUpgrade(string boardName, string type, string boardClass, int level)
    {
        var args = GetBasicEventParams();
        args.AddParam("boardName", boardName);
        args.AddParam("boardType", type);
        args.AddParam("boardClass", boardClass);
        // Level gets the same offset: a board at level 2 is sent as boardLevel 3.
        args.AddParam("boardLevel", level + 1);
        SDK.Instance.RecordEvent("boardUpgraded", args);
        SDK.Instance.Upload();
    }

    /// <summary>
    /// Reports the end of a run. Besides the values passed in, it reads the currently selected
    /// board and character from user settings.
    /// </summary>
    public void LogEOR(string moduleID, Vector2 deathPosition, float skateDistance, float score, float timePlayed, int coinsCollected, GameSession.GameDeathType deathType)
    {
        var settings = game.Director.UserSettings;

        var args = GetBasicEventParams();
        // The int casts truncate the float values, so a timePlayed of 12.9 is sent as 12.
        args.AddParam("score", (int)score);
        args.AddParam("distance", (int)skateDistance);
        args.AddParam("deathType", deathType.ToString());
        args.AddParam("timePlayed", (int)timePlayed);
        args.AddParam("boardName", settings.Boards.Current.Definition.Name);
        args.AddParam("boardLevel", settings.Boards.Current.Level + 1);
        args.AddParam("boardClass", settings.Boards.Current.Definition.boardClass);
        args.AddParam("boardType", settings.Boards.Current.Definition.boardType.Name);
        args.AddParam("characterName", settings.Characters.Current.Definition.Name);
        args.AddParam("characterSkin", settings.Characters.Current.CurrentOutfit.Name);
        args.AddParam("charaAdjucterRank", settings.Characters.Current.GetRank(game.Director.rankDatabase).rank + 1);
        args.AddParam("coinsCollected", coinsCollected);
        args.AddParam("moduleID", moduleID);
        // Positions are scaled by 1000 and rounded to keep three decimals as integers, e.g. x =
        // 1.23456 is sent as 1235.
        args.AddParam("deathPositionX", Mathf.RoundToInt(deathPosition.x * 1000));
        args.AddParam("deathPositionY", Mathf.RoundToInt(deathPosition.y * 1000));
        SDK.Instance.RecordEvent("runCompleted", args);
        SDK.Instance.Upload();
    }

    public void LogCoinsPurchased(int coinsPurchased)
    {
        var args = GetBasicEventParams();
        args.AddParam("coinsPurchased", coinsPurchased);
        // Like the other currency events below, this one is recorded without an Upload call.
        SDK.Instance.RecordEvent("coinsPurchased", args);
    }

    public void LogBucksPurchased(int bucksPurchased)
    {
        var args = GetBasicEventParams();
        args.AddParam("bucksPurchased", bucksPurchased);
        SDK.Instance.RecordEvent("bucksPurchased", args);
    }

    public void LogCoinsConvertedFromBucks(int coinsConverted, int bucksUsed)
    {
        var args = GetBasicEventParams();
        args.AddParam("coinsConvertedFromBucks", coinsConverted);
        args.AddParam("bucksUsedForCoinConversion", bucksUsed);
        SDK.Instance.RecordEvent("coinsConvertedFromBucks", args);
    }

    /// <summary>
    /// Reads the run counter from the stats on every access.
    /// </summary>
    float TotalRuns
    {
        get { return game.Director.UserSettings.Stats.TotalRuns; }
    }
}
