/*
 * Asks the player to equip the board that a game mode needs. Show turns on the skateboard art for
 * a tournament or the scooter art for a league and resets the exit code. The first equip or close
 * click then sets the code and calls the callback.
 */
using System;
using UnityEngine;

public class EquipView : View, IGameView
{
    public GameObject skateboardPivot;
    public GameObject scooterPivot;

    private Action callback;
    /// <summary>
    /// -1 means the view is still open, 0 means equip was chosen and 1 means it was closed;
    /// Finished becomes true once the code leaves -1.
    /// </summary>
    private int exit = -1;

    public void Initialize(GameMenu gameMenu)
    {
    }

    public void Show(GameMode gameMode, Action callback)
    {
        this.callback = callback;
        skateboardPivot.SetActive(gameMode == GameMode.Tournament);
        scooterPivot.SetActive(gameMode == GameMode.League);
        exit = -1;
        ControllerInputManager.Instance.RefreshGroups();
    }

    private void EquipClicked(UIEvent e)
    {
        if (exit != -1)
            return;
        exit = 0;
        if (callback != null)
            callback();
    }

    private void CloseClicked(UIEvent e)
    {
        if (exit != -1)
            return;
        exit = 1;
        if (callback != null)
            callback();
    }

    public bool Finished
    {
        get
        {
            return exit != -1;
        }
    }

    public int ExitCode
    {
        get
        {
            return exit;
        }
    }

    public enum GameMode
    {
        Tournament,
        League
    }
}
