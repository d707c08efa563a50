/*
 * Records the choice made on this prompt as Close, Login or Buy, with None meaning no choice yet.
 * Show resets the choice to None and refreshes the controller input groups. Each click handler
 * ignores clicks once Finished, so the first choice stands until Show is called again.
 */
using UnityEngine;

public class OutOfBucksView : View, IGameView
{
    public enum ExitCodeType
    {
        None,
        Close,
        Login,
        Buy
    }

    //
    // ivars
    //
    private ExitCodeType exitCode;

    //
    // methods
    //
    public void Initialize(GameMenu gameMenu)
    {
    }

    public void Show()
    {
        exitCode = ExitCodeType.None;

        ControllerInputManager.Instance.RefreshGroups();
    }

    private void LoginClicked(UIEvent e)
    {
        if (Finished)
        {
            return;
        }
        exitCode = ExitCodeType.Login;
    }

    private void BuyClicked(UIEvent e)
    {
        if (Finished)
        {
            return;
        }
        exitCode = ExitCodeType.Buy;
    }
    
    private void CloseClicked(UIEvent e)
    {
        if (Finished)
        {
            return;
        }
        exitCode = ExitCodeType.Close;
    }

    public bool Finished { get { return (exitCode != ExitCodeType.None); } }

    public ExitCodeType ExitCode { get { return exitCode; } }
}
