using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal scroll list of the database's pets, one item each, of which one is selected.
/// </summary>
public class MainMenuPetsScrollList : MonoBehaviour
{
    public UIScrollableHorizontalPanelBase scrollPanel;
    public GameObject itemPrefab;
    public Camera listCamera;

    public event Action<MainMenuPetsScrollList> SelectedItemChanged;

    private PetDatabase database;
    private List<MainMenuPetsScrollItem> availablePets;
    private List<MainMenuPetsScrollItem> items;
    private Vector2 itemSize;
    private GameMenu gameMenu;

    public MainMenuPetsScrollItem SelectedItem { get; private set; }

    /// <summary>
    /// Lays an item for each pet side by side in the scroll panel.
    /// </summary>
    public void Initialize(GameMenu gameMenu)
    {
        this.gameMenu = gameMenu;
        database = gameMenu.Game.Director.petDatabase;
        itemSize = itemPrefab.GetComponent<UIContainer>().size;
        items = new List<MainMenuPetsScrollItem>();
        foreach (PetDefinition pet in database.entities)
        {
            var item = ((GameObject)Instantiate(itemPrefab)).GetComponent<MainMenuPetsScrollItem>();
            item.transform.parent = scrollPanel.ScrollRoot;
            item.transform.localPosition = new Vector3((items.Count + 0.5f) * itemSize.x, itemSize.y * 0.5f, 0f);
            item.Initialize(pet);
            items.Add(item);
        }
        scrollPanel.SetTotalContentWidth(items.Count * itemSize.x);
    }

    public void FocusPet(PetDefinition pet)
    {
        SelectedItem = items.Find(item => item.PetDefinition == pet);
        scrollPanel.SetScroll(new Vector2(-items.IndexOf(SelectedItem) * itemSize.x, 0f));
        if (SelectedItemChanged != null)
            SelectedItemChanged(this);
    }

    /// <summary>
    /// The payload names the pet to show; without one the next pet is shown.
    /// </summary>
    private void PetClicked(UIEvent e)
    {
        if (e.payload is string)
            FocusPet(database.GetDefinition((string)e.payload));
        else
            FocusPet(items[(items.IndexOf(SelectedItem) + 1) % items.Count].PetDefinition);
    }
}
