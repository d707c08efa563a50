using System.Collections;
using UnityEngine;

/// <summary>
/// The characters tab: the current character's missions, and its outfits, of which one unlocked
/// by rank may be bought, if it has a price, and put on. The outfits button's badge tells of
/// outfits newly unlocked.
/// </summary>
public class MainMenuCharactersTab : MonoBehaviour
{
	public MainMenuTabButton outfitsButton;

	public MissionPanel missionPanel;

	public UILabel outfitLabel;

	private Game game;

	public void Initialize(Game game)
	{
		this.game = game;
		game.Director.UserSettings.Characters.OnCurrentChanged += this.Refresh;
		this.missionPanel.RankedUp += this.UpdateOutfits;
		this.Refresh();
	}

	private void OnEnable()
	{
		if (this.game != null)
		{
			this.Refresh();
		}
	}

	private void Refresh()
	{
		this.missionPanel.Initialize(this.game, true);
		this.UpdateOutfits();
	}

	private void UpdateOutfits()
	{
		Character character = this.game.Director.UserSettings.Characters.Current;
		bool hasOutfits = character.Definition.Outfits.Count > 1;
		this.outfitsButton.gameObject.SetActive(hasOutfits);
		this.missionPanel.SetOutfitsButtonAvailable(hasOutfits);
		this.outfitsButton.SetBadge(character.IsNewOutfitsAvailable(this.game.Director.rankDatabase));
		this.outfitLabel.text = character.CurrentOutfit.Name;
	}

	/// <summary>
	/// The payload is the outfit's ID; an outfit still locked by rank stays off.
	/// </summary>
	private void OutfitClicked(UIEvent e)
	{
		Character character = this.game.Director.UserSettings.Characters.Current;
		CharacterDefinition.Outfit outfit = character.Definition.GetOutfitFromID((string)e.payload);
		if (outfit.IsUnlocked(character, this.game.Director.rankDatabase))
		{
			FiberCtrl.Pool.Run(this.PutOn(character, outfit));
		}
	}

	/// <summary>
	/// An outfit that is not free and not bought is first bought as a character is; one left
	/// unpaid stays off.
	/// </summary>
	private IEnumerator PutOn(Character character, CharacterDefinition.Outfit outfit)
	{
		bool paid = outfit.CanBeEquipped(character, this.game.Director.rankDatabase);
		if (!paid)
		{
			yield return MainMenuCharacters.Pay(this.game.Director, outfit.PartialIAPIdentifier, outfit.Price, success => paid = success);
			if (!paid)
			{
				yield break;
			}
			if (!character.BoughtOutfits.Contains(outfit.ID))
			{
				character.BoughtOutfits.Add(outfit.ID);
			}
		}
		character.CurrentOutfitID = outfit.ID;
		character.ClaimOutfit(outfit.ID);
		character.Definition.ApplyOutfit(outfit.ID);
		this.game.SaveUserSettings();
		this.UpdateOutfits();
	}
}
