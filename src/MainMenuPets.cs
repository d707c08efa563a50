using UnityEngine;

/// <summary>
/// Pet selection tab of the main menu; its fields are not set up by Initialize.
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

    }
}
