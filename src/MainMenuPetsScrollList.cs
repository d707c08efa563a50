using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Horizontal scroll list of pets; its fields are not set up by Initialize.
/// </summary>
public class MainMenuPetsScrollList : MonoBehaviour
{
    public UIScrollableHorizontalPanelBase scrollPanel;
    public GameObject itemPrefab;
    public Camera listCamera;

    private PetDatabase database;
    private List<MainMenuPetsScrollItem> availablePets;
    private List<MainMenuPetsScrollItem> items;
    private Vector2 itemSize;
    private GameMenu gameMenu;

    public void Initialize(GameMenu gameMenu)
    {
    }
}
