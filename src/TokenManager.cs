/*
 * Tracks token progress toward unlocking characters and boards, and decides whether a token
 * appears during a run or in a gearbox. For each token ID, TokenData stores a total level, a count
 * for the current day, and the hour of its last level-up. BeginRun rolls each eligible token's
 * chance and picks one. ShouldTokenSpawn then gates it by skate distance, and PickupToken records
 * the collection. CheckForPrizes turns unlocked tokens into newly created characters or boards.
 * Initialize must be called before any method that reads the configuration or the entity managers.
 */
using System;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class TokenManager
{
	ConfigurationManager configurationManager;
	CharacterManager characters;
	BoardManager boards;

	TokenDefinition tokenThisRun;
	TokenProbabilityTier tokenProbabilityTier;

	float tokenSpawnDistance;
	TokenDefinition tokenPickedUp;
	bool canTokenSpawnThisRun;

	public TokenManager()
	{
		tokenLevels = new Dictionary<string, TokenData>();
	}

	public void Initialize(ConfigurationManager configurationManager, CharacterManager characters, BoardManager boards)
	{
		this.configurationManager = configurationManager;
		this.characters = characters;
		this.boards = boards;
	}

	/// <summary>
	/// Returns null when the ID, the configuration or its token list is missing. Otherwise it
	/// returns the first token whose ID matches.
	/// </summary>
	public TokenDefinition GetTokenDefinition(string tokenID)
	{
		if (tokenID == null) {
			return null;
		}
		if (configurationManager.Config == null) {
			return null;
		}
		if (configurationManager.Config.Tokens == null) {
			return null;
		}
		for (int i = 0; i < configurationManager.Config.Tokens.Count; i++) {
			if (configurationManager.Config.Tokens [i].ID == tokenID) {
				return configurationManager.Config.Tokens [i];
			}
		}
		return null;
	}

	[JsonSerializable("tokenLevels", JsonOption.Container, typeof(TokenData))]
	Dictionary<string, TokenData> tokenLevels{ get; set;}

	public int GetTokenLevel(string tokenID)
	{
		TokenData tokenData;
		if (!tokenLevels.TryGetValue(tokenID, out tokenData)) {
			return 0;
		}
		return tokenData.Level;
	}

	/// <summary>
	/// Creates the entry on the first increment. The daily counter restarts when the stored day
	/// differs from today. For example, a counter of 3 from yesterday becomes 0 and then 1 after an
	/// increment of 1.
	/// </summary>
	public void IncrementToken(string tokenID, int amount)
	{
		TokenData tokenData;
		if (!tokenLevels.TryGetValue(tokenID, out tokenData)) {
			tokenData = new TokenData();
			tokenLevels.Add(tokenID, tokenData);
		}
		tokenData.Level += amount;

		int nowDayID = DateHelper.GetDayID();
		if (tokenData.DayLeveledUp != nowDayID) {
			tokenData.DayLevelCounter = 0;
			tokenData.DayLeveledUp = nowDayID;
		}
		tokenData.DayLevelCounter += amount;

		// Records the hour of every increment. IsTokenGuaranteed measures from this value.
		tokenData.HourLeveledUp = DateHelper.GetHourID();
	}

	/// <summary>
	/// A token counts as unlocked when its level reaches Amount, or when a character or board using
	/// this token is already owned. For example, Amount 5 with level 3 is unlocked only through
	/// ownership.
	/// </summary>
	public bool IsTokenUnlocked(TokenDefinition tokenDefinition)
	{
		if (tokenDefinition == null) {
			return false;
		}
		TokenData tokenData;
		if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData)) {
			return IsTokenEntityUnlocked(tokenDefinition);
		}

		if (tokenData.Level >= tokenDefinition.Amount) {
			return true;
		}
		return IsTokenEntityUnlocked(tokenDefinition);
	}

	bool IsTokenDayLimitReached(TokenDefinition tokenDefinition)
	{
		if (tokenDefinition == null) {
			return false;
		}
		TokenData tokenData;
		if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData)) {
			return false;
		}

		int dayID = DateHelper.GetDayID();
		if (dayID != tokenData.DayLeveledUp) {
			return false;
		}
		// Only today's counter counts, so a counter from an earlier day never blocks the token.
		return tokenData.DayLevelCounter >= tokenDefinition.MaxTokensPerDay;
	}

	bool IsTokenGuaranteed(TokenDefinition tokenDefinition)
	{
		if (tokenDefinition == null) {
			return false;
		}
		TokenData tokenData;
		if (!tokenLevels.TryGetValue(tokenDefinition.ID, out tokenData)) {
			return false;
		}

		int hourID = DateHelper.GetHourID();
		int hoursSinceLastLevelUp = hourID - tokenData.HourLeveledUp;
		// For example, a last level-up at hour 100, the current hour 124 and a threshold of 24
		// make the token guaranteed. A token that was never picked up is never guaranteed.
		return hoursSinceLastLevelUp >= tokenDefinition.GuaranteedTokenAfterHours;
	}

	/// <summary>
	/// Each token is rolled on its own, so zero, one or several tokens can qualify. Unlocked tokens
	/// and tokens at their daily limit are left out.
	/// </summary>
	List<TokenDefinition> GetTokensThisRun()
	{
		List<TokenDefinition> tokens = new List<TokenDefinition>();

		for (int i = 0; i < configurationManager.Config.Tokens.Count; i++) {
			TokenDefinition token = configurationManager.Config.Tokens[i];
			if (IsTokenUnlocked(token)) {
				continue;
			}
			if (IsTokenDayLimitReached(token)) {
				continue;
			}

			float chance = token.GetChanceOfSpawningTokenNextRun(GetTokenLevel(token.ID));
			if (IsTokenGuaranteed(token)) {
				chance = 1;
			}

			if (chance <= 0) {
				continue;
			}

			// UnityEngine.Random.value can return 1, so a chance of 1 always passes.
			if (UnityEngine.Random.value <= chance) {
				tokens.Add(token);
			}
		}

		return tokens;
	}

	public void BeginRun(Game game)
	{
		tokenPickedUp = null;

		List<TokenDefinition> items = GetTokensThisRun();
		if (items.Count == 0) {
			tokenThisRun = null;
			tokenProbabilityTier = null;
		} else {
			if (items.Count > 1) {
				// Orders the list with a random comparison, so which token lands at index 0 varies
				// between runs.
				items.Sort(delegate(TokenDefinition a, TokenDefinition b) {
					return UnityEngine.Random.value.CompareTo(0.5f);
				});
			}

			tokenThisRun = items[0];
			tokenProbabilityTier = tokenThisRun.GetProbabilityTier(GetTokenLevel(tokenThisRun.ID));
			if (tokenProbabilityTier != null) {
				// The spawn distance falls at a random point between the tier's minimum and
				// maximum.
				tokenSpawnDistance = Mathf.Lerp(tokenProbabilityTier.MinDistance, tokenProbabilityTier.MaxDistance, UnityEngine.Random.value);
			} else {
				tokenSpawnDistance = 500; // This is default
			}
			canTokenSpawnThisRun = true;
		}
	}

	public void EndRun(Game game)
	{
	}

	public TokenDefinition TokenThisRun {
		get { return tokenThisRun; }
	}

	public TokenDefinition TokenPickedUp {
		get { return tokenPickedUp; }
	}

	/// <summary>
	/// Returns false when the run has no token or no probability tier, so a run without a tier
	/// never spawns its token here.
	/// </summary>
	public bool ShouldTokenSpawn(int skateDistance)
	{
		if (tokenThisRun == null) {
			return false;
		}
		if (tokenProbabilityTier == null) {
			return false;
		}
		return canTokenSpawnThisRun && skateDistance >= tokenSpawnDistance;
	}

	public void MarkTokenAsSpawned()
	{
		canTokenSpawnThisRun = false;
	}

	public void PickupToken()
	{
		if (tokenThisRun == null) {
			return;
		}
		IncrementToken(tokenThisRun.ID, 1);
		tokenPickedUp = tokenThisRun;
		// Clearing the token keeps ShouldTokenSpawn false for the rest of the run, and
		// TokenPickedUp keeps what was collected.
		tokenThisRun = null;
	}

	public bool CheckForPrizes(Game game)
	{
		// The || operator skips the board check once a character prize is granted, so boards wait
		// for a later call.
		bool gotPrize = CheckEntity<CharacterDefinition, Character>(characters, () => {
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);
			FiberCtrl.Pool.Run(AdProviderKiip.ShowCharacterBoughtView(game, game.Director.UserSettings.Characters.Current));
			game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(game.Director.UserSettings.Characters.Current);
		}) || CheckEntity<BoardDefinition, Board>(boards, () => {
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpBoard);
			game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
			FiberCtrl.Pool.Run(AdProviderKiip.ShowBoardBoughtView(game, game.Director.UserSettings.Boards.Current));
		});

		if (gotPrize) {
			// Saves user settings only when something new was created.
			game.SaveUserSettings();
		}

		return gotPrize;
	}

	/// <summary>
	/// Goes through definitions that have no entity yet and whose token is unlocked. For each one
	/// it creates the entity, makes it Current, and runs success, so several prizes can come from
	/// one call and the last one stays Current.
	/// </summary>
	bool CheckEntity<D, E>(EntityManager<D, E> entityManager, System.Action success)
		where D : EntityDefinition<D>, new()
		where E : Entity<E, D>, new()
	{
		bool gotPrize = false;

		for (int i = 0; i < entityManager.Database.entities.Count; i++) {
			D entityDefinition = entityManager.Database.entities [i];
			E entity = entityManager.GetEntityFromDefinition(entityDefinition);
			if (entity != null) {
				continue;
			}

			// Does the definition have a token? Check to see if it is unlocked.
			ITokenizable tokenizable = entityDefinition as ITokenizable;
			if (tokenizable == null) {
				continue;
			}

			TokenDefinition token = GetTokenDefinition(tokenizable.TokenID);
			if (token == null) {
				continue;
			}

			if (IsTokenUnlocked(token)) {
				entityManager.Current = entityManager.Create(entityDefinition);
				gotPrize = true;
				success();
			}
		}

		return gotPrize;
	}

	/// <summary>
	/// Works like GetTokensThisRun but uses the gearbox chance and applies no daily limit.
	/// </summary>
	List<TokenDefinition> GetTokensInGearbox()
	{
		List<TokenDefinition> tokens = new List<TokenDefinition>();

		for (int i = 0; i < configurationManager.Config.Tokens.Count; i++) {
			TokenDefinition token = configurationManager.Config.Tokens[i];
			if (IsTokenUnlocked(token)) {
				continue;
			}

			float chance = token.GetChanceOfTokenInGearbox(GetTokenLevel(token.ID));
			if (IsTokenGuaranteed(token)) {
				chance = 1;
			}
			if (chance <= 0) {
				continue;
			}

			if (UnityEngine.Random.value <= chance) {
				tokens.Add(token);
			}
		}

		return tokens;
	}

	public TokenDefinition FindRandomGearboxToken()
	{
		List<TokenDefinition> items = GetTokensInGearbox();
		if (items == null) {
			return null;
		}
		if (items.Count == 0) {
			return null;
		}

		if (items.Count > 1) {
			items.Sort(delegate(TokenDefinition a, TokenDefinition b) {
				return UnityEngine.Random.value.CompareTo(0.5f);
			});
		}

		return items [0];
	}

	private delegate string GetNameCallback<D>(D entityDefinition) where D : EntityDefinition<D>, new();

	bool IsTokenEntityUnlocked (TokenDefinition token)
	{
		if (IsEntityUnlockedWithTokenID<CharacterDefinition, Character>(characters, token)) {
			return true;
		}
		if (IsEntityUnlockedWithTokenID<BoardDefinition, Board>(boards, token)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Counts only definitions that already have an entity and whose TokenID matches the token.
	/// </summary>
	bool IsEntityUnlockedWithTokenID<D, E> (EntityManager<D, E> entityManager, TokenDefinition token) where D : EntityDefinition<D>, new() where E : Entity<E, D>, new()
	{
		for (int i = 0; i < entityManager.Database.entities.Count; i++) {
			D entityDefinition = entityManager.Database.entities [i];
			E entity = entityManager.GetEntityFromDefinition(entityDefinition);
			if (entity == null) {
				continue;
			}

			ITokenizable tokenizable = entityDefinition as ITokenizable;
			if (tokenizable == null) {
				continue;
			}

			if (tokenizable.TokenID != token.ID) {
				continue;
			}

			return true;
		}

		return false;
	}

	public string GetTokenEntityName(TokenDefinition token)
	{
		string rtn;
		if (TryGetEntityNameFromTokenID<CharacterDefinition, Character>(characters, token, out rtn, (CharacterDefinition character) => character.Name)) {
			return rtn;
		}
		if (TryGetEntityNameFromTokenID<BoardDefinition, Board>(boards, token, out rtn, (BoardDefinition board) => board.Name)) {
			return rtn;
		}
		return null;
	}

	/// <summary>
	/// Unlike the unlock check, an entity does not need to be owned here. The first definition
	/// whose TokenID matches provides the name.
	/// </summary>
	bool TryGetEntityNameFromTokenID<D, E>(EntityManager<D, E> entityManager, TokenDefinition token, out string name, GetNameCallback<D> callback)  where D : EntityDefinition<D>, new() where E : Entity<E, D>, new()
	{
		for (int i = 0; i < entityManager.Database.entities.Count; i++) {
			D entityDefinition = entityManager.Database.entities [i];

			ITokenizable tokenizable = entityDefinition as ITokenizable;
			if (tokenizable == null) {
				continue;
			}

			if (tokenizable.TokenID != token.ID) {
				continue;
			}

			name = callback(entityDefinition);
			return true;
		}

		name = null;
		return false;
	}

	/// <summary>
	/// Adds each token's full Amount, which also raises that day's counters, and then checks for
	/// prizes once.
	/// </summary>
	public void UnlockAllTokens(Game game)
	{
		for (int i = 0; i < configurationManager.Config.Tokens.Count; i++) {
			TokenDefinition token = configurationManager.Config.Tokens [i];
			IncrementToken(token.ID, token.Amount);
		}

		CheckForPrizes(game);
	}

	/// <summary>
	/// Stops at the first token with a matching ID; an unknown ID does nothing.
	/// </summary>
	public void UnlockToken(Game game, string tokenID)
	{
		for (int i = 0; i < configurationManager.Config.Tokens.Count; i++) {
			TokenDefinition token = configurationManager.Config.Tokens [i];
			if (token.ID == tokenID) {
				IncrementToken(token.ID, token.Amount);
				CheckForPrizes(game);
				break;
			}
		}
	}

	/// <summary>
	/// The short JSON keys store the DateHelper day and hour IDs of the last level-up.
	/// </summary>
	public class TokenData
	{
		public TokenData()
		{
		}

		[JsonSerializable("level")]
		public int Level{ get; set;}

		[JsonSerializable("dlu")]
		public int DayLeveledUp{ get; set;}

		[JsonSerializable("dayLevel")]
		public int DayLevelCounter{ get; set;}

		[JsonSerializable("hlu")]
		public int HourLeveledUp{ get; set;}
	}
}
