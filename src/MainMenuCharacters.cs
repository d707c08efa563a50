using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Picks the character: an owned one becomes the current character at once, one not owned shows
/// its price and can be bought.
/// </summary>
public class MainMenuCharacters : MonoBehaviour
{
	public event Action<CharacterDefinition> CharacterUpdated;

	public UILabel nameLabel;

	public UILabel mottoLabel;

	public UILabel priceLabel;

	public GameObject buyButton;

	private Game game;

	private CharacterDefinition shown;

	private bool buying;

	public void Initialize(Game game)
	{
		this.game = game;
	}

	public void Refresh()
	{
		this.Show(this.game.Director.UserSettings.Characters.Current.Definition);
	}

	private void Show(CharacterDefinition definition)
	{
		this.shown = definition;
		bool owned = this.game.Director.UserSettings.Characters.GetEntityFromDefinition(definition) != null;
		this.nameLabel.text = definition.Name;
		this.mottoLabel.text = definition.MottoLocalized;
		// A character whose time has run out can no longer be bought.
		this.buyButton.SetActive(!owned && !definition.HasExpired(this.game.Director.ConfigurationManager.Config));
		// A character sold in the store shows the store's price, as boards do.
		InAppProductTactileInfo product = this.game.Director.ConfigurationManager.Config.FindInAppProductInfoFromPartialId(definition.PartialIAPIdentifier);
		this.priceLabel.text = owned ? string.Empty : product != null ? product.FormattedPrice : definition.Price.CoinPrice > 0 ? string.Format("{0} {1}", Language.FormatNumber(definition.Price.CoinPrice), Language.Get("COINS")) : string.Format("{0} {1}", Language.FormatNumber(definition.Price.BucksPrice), Language.Get("BUCK_PLURAL"));
	}

	/// <summary>
	/// Shows the character named by the payload, or else the next one.
	/// </summary>
	private void CharacterClicked(UIEvent e)
	{
		CharacterManager characters = this.game.Director.UserSettings.Characters;
		var entities = this.game.Director.characterDatabase.entities;
		CharacterDefinition definition = e.payload is string ? entities.Find(d => d.Name == (string)e.payload) : entities[(entities.IndexOf(this.shown) + 1) % entities.Count];
		Character character = characters.GetEntityFromDefinition(definition);
		if (character != null && character != characters.Current)
		{
			characters.Current = character;
			this.game.SaveUserSettings();
			this.Select(character);
		}
		this.Show(definition);
	}

	private void Select(Character character)
	{
		this.game.GetGameState<GameStateMainMenu>(Game.State.MainMenu).FocusCharacter(character);
		if (this.CharacterUpdated != null)
		{
			this.CharacterUpdated(character.Definition);
		}
	}

	private void BuyCharacterClicked(UIEvent e)
	{
		if (this.buying || !this.buyButton.activeSelf)
		{
			return;
		}
		this.buying = true;
		FiberCtrl.Pool.Run(this.Buy(this.shown));
	}

	/// <summary>
	/// A character with a store product is bought in the store, which grants it; otherwise for
	/// its coin price, else its bucks price.
	/// </summary>
	private IEnumerator Buy(CharacterDefinition definition)
	{
		GameDirector director = this.game.Director;
		bool success = false;
		yield return Pay(director, definition.PartialIAPIdentifier, definition.Price, paid => success = paid);
		this.buying = false;
		if (!success)
		{
			yield break;
		}
		Character character = director.UserSettings.Characters.GetEntityFromDefinition(definition) ?? director.UserSettings.Characters.Create(definition);
		director.UserSettings.Characters.Current = character;
		this.game.SaveUserSettings();
		this.Select(character);
		this.Show(definition);
		yield return AdProviderKiip.ShowCharacterBoughtView(this.game, character);
	}

	/// <summary>
	/// A character's or outfit's store product is bought in the store; otherwise its coin price,
	/// else its bucks price, is paid.
	/// </summary>
	public static IEnumerator Pay(GameDirector director, string partialIAPIdentifier, PriceDefinition price, Action<bool> callback)
	{
		InAppProduct product = string.IsNullOrEmpty(partialIAPIdentifier) ? null : director.InAppPurchaseManager.GetProductForIdentifier(InAppProductTactileInfo.IdentifierPrefix + partialIAPIdentifier);
		if (product != null)
		{
			yield return director.InAppPurchaseManager.DoInAppPurchase(product, status => callback(status == InAppPurchaseStatus.Succeeded));
		}
		else if (price.CoinPrice > 0)
		{
			yield return director.InAppPurchaseManager.DoSoftCurrencyPurchase(price.CoinPrice, error => callback(error == null));
		}
		else
		{
			yield return director.InAppPurchaseManager.DoHardCurrencyPurchase(price.BucksPrice, error => callback(error == null));
		}
	}
}
