/*
 * Button block for the selected pet that shows buy, select or deselect and raises the matching
 * event on click, leaving the action itself to the listener. Initialize hides all three buttons
 * and keeps the user's pet manager, which is later used to compare a pet with the current one.
 */
using System;
using UnityEngine;

public class MainMenuPetsUpgradeButton : MonoBehaviour
{
    public GameObject BuyPivot;
    public GameObject SelectPivot;
    public GameObject DeselectPivot;
    public UILabel buyPriceLabel;
    private PetManager petManager;

    public event Action<MainMenuPetsUpgradeButton> SelectClicked, DeselectClicked, BuyClicked;

    public void Initialize(GameMenu gameMenu)
    {
        BuyPivot.SetActive(false);
        SelectPivot.SetActive(false);
        DeselectPivot.SetActive(false);
        petManager = gameMenu.Game.Director.UserSettings.Pets;
    }

    public void UpdatePet(Pet pet, PetDefinition boardDefinition)
    {
        // An owned pet offers deselect when it is the current pet and select otherwise; a pet that
        // is not owned offers buy and shows its coin price.
        if (pet != null)
        {
            bool isCurrent = pet == petManager.Current;
            SelectPivot.SetActive(!isCurrent);
            DeselectPivot.SetActive(isCurrent);
            BuyPivot.SetActive(false);

        }
        else
        {
            SelectPivot.SetActive(false);
            DeselectPivot.SetActive(false);
            BuyPivot.SetActive(pet == null);
            buyPriceLabel.text = (boardDefinition.CoinPrice).ToString();
        }
    }

    private void Select(UIEvent e)
    {
        if (SelectClicked != null)
            SelectClicked(this);
    }

    private void Deselect(UIEvent e)
    {
        if (DeselectClicked != null)
            DeselectClicked(this);
    }

    private void Buy(UIEvent e)
    {
        if (BuyClicked != null)
            BuyClicked(this);
    }
}
