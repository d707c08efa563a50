/*
 * Keeps all per-player progress and settings in one object that is serialized to JSON and stored
 * under a single secured prefs key. Load rebuilds it from that key or falls back to a fresh
 * default instance, and in both cases links Stats to the instance's Currency. Save writes the
 * whole object back at once, so changes to any nested manager persist only when Save is next
 * called.
 */
using System.Collections;

using UnityEngine;

using Fiber = FiberCtrl;


public class UserSettingsManager
{
    /// <summary>
    /// Defaults for a new player: every nested manager starts new, the first super box is free, the
    /// board chance is 1.0, and the player counts as non-paying.
    /// </summary>
    public UserSettingsManager()
    {

        Characters = new CharacterManager();
        Boards = new BoardManager();
        Pets = new PetManager();
        Boosts = new BoostManager();
        Currency = new CurrencyManager();
        Settings = new SettingsValues();
        Stats = new StatsManager();
        Powerups = new PowerupSettingsManager();
        SpecialEvent = new SpecialEventManager();
        FirstSuperBoxFree = true;
        ChanceForBoardInSuperBox = 1.0f;
        PayingUser = false;

        Achievements = new MissionManager();
        PackNumber = 0;
        DailyVideoLastSeenDay = 0;
        Tokens = new TokenManager();
        DailyEvent = new DailyEventManager();
        LeagueParticipationRewards = new ParticipationRewardManager();
        TournamentParticipationRewards = new ParticipationRewardManager();


    }

    
    /// <summary>
    /// The whole settings object lives under this one key, so Save and Clear always act on all of
    /// it together.
    /// </summary>
    private static string UserSettingsPrefsKey = "UserSettings";

    /// <summary>
    /// Converts this object to a hashtable with JsonSerializer and then to JSON, stores it as a
    /// secured string, and flushes PlayerPrefs to storage.
    /// </summary>
    public void Save()
    {
        string json = JsonSerializer.ObjectToHashtable(this).toJson();
        TactilePlayerPrefs.SetSecuredString(UserSettingsPrefsKey, json);
        PlayerPrefs.Save();

    }
    [JsonSerializable("likedFacebook")]
    public bool LikedOnFacebook
    {
        get;
        set;
    }
    [JsonSerializable("followedTwitter")]
    public bool FollowedOnTwitter
    {
        get;
        set;
    }
    [JsonSerializable("tutorial")]
    public bool TutorialActive
    {
        get;
        set;
    }
    [JsonSerializable("boardChance")]
    public float ChanceForBoardInSuperBox
    {
        get;
        set;
    }
    [JsonSerializable("paying")]
    public bool PayingUser
    {
        get;
        set;
    }
    [JsonSerializable("freebox")]
    public bool FirstSuperBoxFree
    {
        get;
        set;
    }
    [JsonSerializable("packNumber")]
    public int PackNumber
    {
        get;
        set;
    }

    [JsonSerializable("dailyVideoLastSeenDay")]
    public int DailyVideoLastSeenDay
    {
        get;
        set;
    }

    /// <summary>
    /// Nested managers use the Embedded option and private setters, so code outside this class can
    /// change their contents but cannot replace the instances.
    /// </summary>
    [JsonSerializable("characters", JsonOption.Embedded)]
    public CharacterManager Characters { get; private set; }
    [JsonSerializable("boards", JsonOption.Embedded)]
    public BoardManager Boards { get; private set; }
    [JsonSerializable("pets", JsonOption.Embedded)]
    public PetManager Pets { get; private set; }
    [JsonSerializable("boosts", JsonOption.Embedded)]
    public BoostManager Boosts { get; private set; }
    [JsonSerializable("currency", JsonOption.Embedded)]
    public CurrencyManager Currency { get; private set; }
    [JsonSerializable("settings", JsonOption.Embedded)]
    public SettingsValues Settings { get; private set; }
    [JsonSerializable("powerups", JsonOption.Embedded)]
    public PowerupSettingsManager Powerups { get; private set; }
    [JsonSerializable("stats", JsonOption.Embedded)]
    public StatsManager Stats { get; private set; }
    [JsonSerializable("specialEvent", JsonOption.Embedded)]
    public SpecialEventManager SpecialEvent { get; private set; }
    [JsonSerializable("achievements", JsonOption.Embedded)]
    public MissionManager Achievements { get; private set; }
    [JsonSerializable("tokens", JsonOption.Embedded)]
    public TokenManager Tokens { get; private set; }
    [JsonSerializable("dailyEvent", JsonOption.Embedded)]
    public DailyEventManager DailyEvent { get; private set; }
    [JsonSerializable("leagueParticipation", JsonOption.Embedded)]
    public ParticipationRewardManager LeagueParticipationRewards { get; private set; }
    [JsonSerializable("tournamentParticipation", JsonOption.Embedded)]
    public ParticipationRewardManager TournamentParticipationRewards { get; private set; }



    /// <summary>
    /// succes becomes true only when a non-empty stored string is found and handed to the
    /// deserializer; a missing key or an empty string leaves it false, and a default instance is
    /// returned.
    /// </summary>
    public static UserSettingsManager Load(out bool succes)
    {
        UserSettingsManager manager = null;
        succes = false;

        if (TactilePlayerPrefs.HasKey(UserSettingsPrefsKey))
        {
            string json = TactilePlayerPrefs.GetSecuredString(UserSettingsPrefsKey, null);
            if (json != null && json.Length > 0)
            {
                
                succes = true;
                Hashtable hashtable = json.hashtableFromJson();
                manager = JsonSerializer.HashtableToObject<UserSettingsManager>(hashtable);

            }
        }

        if (manager == null)
        {
            manager = new UserSettingsManager();
        }

        // Runs after either path, so Stats always uses the Currency object of the instance being
        // returned.
        manager.Stats.SetCurrencyManager(manager.Currency);

        return manager;
    }

    /// <summary>
    /// Removing the key makes the next Load return a fresh default instance with succes false.
    /// </summary>
    public static void Clear()
    {
        if (TactilePlayerPrefs.HasKey(UserSettingsPrefsKey))
        {
            TactilePlayerPrefs.DeleteKey(UserSettingsPrefsKey);
        }
    }
}
