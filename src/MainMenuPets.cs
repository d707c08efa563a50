using UnityEngine;

/// <summary>
/// Pet selection tab of the main menu: browse the pets, buy one with coins, which makes it the
/// current pet, and select or deselect an owned one as the pet that comes along in a run.
/// </summary>
public class MainMenuPets: MonoBehaviour
{
    public MainMenuPetsScrollList scrollList;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    public MainMenuPetsUpgradeButton upgradeButton;
    public Transform selectedPetTransform;

    private GameDirector director;
    private GameMenu gameMenu;
    private GameObject selectedPet;
    private GameObject selectedPetInWorld;

    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        director = gameMenu.Game.Director;

        scrollList.Initialize(gameMenu);
        scrollList.SelectedItemChanged += list => UpdatePet();

        upgradeButton.Initialize(gameMenu);
        upgradeButton.SelectClicked += button => SetCurrent(director.UserSettings.Pets.GetEntityFromDefinition(scrollList.SelectedItem.PetDefinition));
        upgradeButton.DeselectClicked += button => SetCurrent(null);
        upgradeButton.BuyClicked += HandleUpgradeButtonBuyClicked;
    }

    /// <summary>
    /// The tab opens on the current pet, or on the first one when there is none.
    /// </summary>
    void TabShown()
    {
        Pet current = director.UserSettings.Pets.Current;
        scrollList.FocusPet(current != null ? current.Definition : director.petDatabase.entities[0]);
    }

    /// <summary>
    /// Shows the selected pet's name, description and model, and the button that applies to it.
    /// </summary>
    void UpdatePet()
    {
        PetDefinition definition = scrollList.SelectedItem.PetDefinition;
        nameLabel.text = definition.ID.ToUpper();
        descriptionLabel.text = Language.Get("PET_" + definition.ID.ToUpper());
        upgradeButton.UpdatePet(director.UserSettings.Pets.GetEntityFromDefinition(definition), definition);

        Destroy(selectedPet);
        selectedPet = (GameObject)Instantiate(definition.Prefab);
        selectedPet.transform.parent = selectedPetTransform;
        selectedPet.transform.localPosition = Vector3.zero;
    }

    void SetCurrent(Pet pet)
    {
        director.UserSettings.Pets.Current = pet;
        gameMenu.Game.SaveUserSettings();
        UpdatePet();
    }

    void HandleUpgradeButtonBuyClicked(MainMenuPetsUpgradeButton button)
    {
        PetDefinition definition = scrollList.SelectedItem.PetDefinition;
        FiberCtrl.Pool.Run(director.InAppPurchaseManager.DoSoftCurrencyPurchase(definition.CoinPrice, error =>
        {
            if (error == null)
            {
                SetCurrent(director.UserSettings.Pets.Create(definition));
            }
        }), false);
    }
}
