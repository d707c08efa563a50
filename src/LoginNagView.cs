/*
 * Prompts the player to log in. Show plays a sound, saves the settings and starts a short flow
 * that refreshes the controller input groups after 0.3 seconds, on a fiber that Update steps each
 * frame. Closing or logging in ends the view only once, by setting finished and terminating that
 * fiber; the login click then passes the event on to the main menu view's Facebook login handler.
 * A static property stores in player prefs whether the login prize was received, and it defaults
 * to false.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class LoginNagView : View, IGameView
{
    private static string PREFS_LOGIN_PRIZE_RECEIVED = "LoginPrizeReceived";

    private Game game;
    private Fiber flowFiber;
    private bool finished;

    public void Initialize(GameMenu gameMenu)
    {
        game = gameMenu.Game;
        flowFiber = new Fiber(FiberBucket.Manual);
    }

    private void Update()
    {
        if (flowFiber != null)
            flowFiber.Step();
    }

    public void Show()
    {
        finished = false;
        game.Director.Sounds.openGearLoop.Play();
        game.SaveUserSettings();
        flowFiber.Start(FlowLogic());
        ControllerInputManager.Instance.RefreshGroups();
    }

    public bool Finished
    {
        get
        {
            return finished;
        }
    }

    private void CloseClicked(UIEvent e)
    {
        EndView();
    }

    public static bool PersistedLoginPriceReceived
    {
        get
        {
            return TactilePlayerPrefs.GetBool(LoginNagView.PREFS_LOGIN_PRIZE_RECEIVED, false);
        }
        set
        {
            TactilePlayerPrefs.SetBool(LoginNagView.PREFS_LOGIN_PRIZE_RECEIVED, value);
        }
    }

    private void EndView()
    {
        if (finished)
            return;
        finished = true;
        flowFiber.Terminate();
    }

    private IEnumerator FlowLogic()
    {
        yield return FiberHelper.Wait(0.3f);
        ControllerInputManager.Instance.RefreshGroups();
    }

    private void LoginClicked(UIEvent e)
    {
        if (finished)
            return;
        EndView();
        game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);
    }
}
