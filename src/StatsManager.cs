using UnityEngine;

/// <summary>
/// Gets and sets all the stats that are tracked for the player.
/// </summary>
public class StatsManager
{
    #region Boards
    /// <summary>
    /// The string in each JsonSerializable attribute is the key under which the value is written,
    /// so changing one stops older stored values from matching.
    /// </summary>
    [JsonSerializable("bestScore")]
    public int BestScore { get; private set; }

    [JsonSerializable("totalScore")]
    public int TotalScore { get; private set; }

    [JsonSerializable("bestDistance")]
    public int BestDistance { get; private set; }

    [JsonSerializable("totalDistance")]
    public int TotalDistance { get; private set; }

    [JsonSerializable("bestCoinsCollected")]
    public int BestCoinsCollected { get; private set; }

    [JsonSerializable("totalCoinsCollected")]
    public int TotalCoinsCollected { get; private set; }
    #endregion
    #region Currency
    [JsonSerializable("totalCoinsEarned")]
    public int TotalCoinsEarned { get; private set; }

    [JsonSerializable("totalCoinsSpent")]
    public int TotalCoinsSpent { get; private set; }

    [JsonSerializable("totalBucksEarned")]
    public int TotalBucksEarned { get; private set; }

    [JsonSerializable("totalBucksSpent")]
    public int TotalBucksSpent { get; private set; }

    //For tracking the spots in the game where the player can watch ads.
    [JsonSerializable("totalBoostVideosSeen")]
    public int TotalBoostVideosSeen { get; set; }

    [JsonSerializable("totalCoinsVideosSeen")]
    public int TotalCoinsVideosSeen { get; set; }

    [JsonSerializable("totalContinueVideosSeen")]
    public int TotalContinueVideosSeen { get; set; }
    #endregion

    /// <summary>
    /// Total number of run the player is has done.
    /// </summary>
    [JsonSerializable("totalRuns")]
    public int TotalRuns { get; private set; }

    /// <summary>
    /// Average of player total score by total runs.
    /// </summary>
    public int AverageScore { get { return TotalRuns == 0 ? 0 : Mathf.FloorToInt((float)TotalScore / TotalRuns); } }

    /// <summary>
    /// Average of total distance skated by total runs.
    /// </summary>
    public int AverageDistance { get { return TotalRuns == 0 ? 0 : Mathf.FloorToInt((float)TotalDistance / TotalRuns); } }

    /// <summary>
    /// Average of coins collected by total by total runs.
    /// </summary>
    public int AverageCoins { get { return TotalRuns == 0 ? 0 : Mathf.FloorToInt((float)TotalCoinsCollected / TotalRuns); } }

    CurrencyManager currencyManager;

    public StatsManager()
    {

    }

    ~StatsManager()
    {
        if(currencyManager!=null)
        {
            currencyManager.CoinsChanged -= HandleCoinsChanged;
            currencyManager.DiamondChanged -= HandleDiamondChanged;
        }
    }

    /// <summary>
    /// Set the CurrencyManager to track the currency earned/ substracted.
    /// </summary>
    /// <param name="mgr">Mgr.</param>
    public void SetCurrencyManager(CurrencyManager mgr)
    {
        // Detach from the previous manager first so a swap doesn't leave it still feeding these
        // totals. Calling this twice with the same manager still leaves exactly one subscription.
        if(currencyManager!=null)
        {
            currencyManager.CoinsChanged -= HandleCoinsChanged;
            currencyManager.DiamondChanged -= HandleDiamondChanged;
        }
        currencyManager = mgr;
        // mgr must not be null: subscribing to a null manager throws here.
        currencyManager.CoinsChanged += HandleCoinsChanged;
        currencyManager.DiamondChanged += HandleDiamondChanged;
    }

    void HandleDiamondChanged (CurrencyManager mgr, int lastDiamonds, int newDiamonds)
    {
        // Currency events report the old and new balance. A rise counts as earned and a drop as
        // spent, and an equal value changes nothing. For example, 120 to 150 adds 30 to
        // TotalBucksEarned.
        if(lastDiamonds < newDiamonds)
        {
            TotalBucksEarned += (newDiamonds - lastDiamonds);
        }
        else if(lastDiamonds > newDiamonds)
        {
            TotalBucksSpent += (lastDiamonds - newDiamonds);
        }
    }

    void HandleCoinsChanged (CurrencyManager mgr, int lastCoins, int newCoins)
    {
        if(lastCoins < newCoins)
        {
            TotalCoinsEarned += (newCoins - lastCoins);
        }
        else if(lastCoins > newCoins)
        {
            TotalCoinsSpent += (lastCoins - newCoins);
        }
    }

    /// <summary>
    /// Method called on game end, to record a game just completed
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="distance">Distance.</param>
    /// <param name="coins">Coins.</param>
    public void RunCompleted(int score, int distance, int coins)
    {
        // Bests keep the highest single-run value, while totals add every run. Bests start at 0,
        // so zero or negative values never raise them.
        if (score > BestScore)
        {
            BestScore = score;
        }
        TotalScore += score;

        if (distance > BestDistance)
        {
            BestDistance = distance;
        }
        TotalDistance += distance;

        if (coins > BestCoinsCollected)
        {
            BestCoinsCollected = coins;
        }
        TotalCoinsCollected += coins;

        // TotalRuns divides the totals in the averages, so it must go up exactly once per run
        // together with them.
        TotalRuns++;
    }
}
