/*
 * Shows the reward screen for the daily login bonus. Show adds the given diamonds to the user
 * settings, saves them at once, restarts the confetti and starts a flow coroutine on a manual
 * fiber that Update steps each frame. Initialize must run before Show, because Show uses the game
 * and the fiber that Initialize sets. A close click marks the view finished, stops the effects and
 * fires the login-bonus game event.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class DailyLoginBonusView : View, IGameView
{
    public UILabel levelUpTitle;
    public ParticleSystem confetti;
    public UILabel amount;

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

    public void Show(int reward)
    {
        finished = false;
        game.Director.Sounds.levelUp.Play();
        confetti.Stop();
        confetti.time = 0;
        confetti.Simulate(0.001f);
        confetti.Play();
        amount.text = reward.ToString();
        game.Director.UserSettings.Currency.Diamonds += reward;
        game.Director.UserSettings.Save();
        flowFiber.Start(FlowLogic(reward));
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
        // The guard means repeated close clicks save, terminate and fire the event only once.
        if (finished)
            return;
        finished = true;
        confetti.Stop();
        game.SaveUserSettings();
        flowFiber.Terminate();
        game.Director.GameEventManager.FireEvent(GameEventType.GetLoginBonus);
    }

    private IEnumerator FlowLogic(int reward)
    {
        yield return null;
    }
}
