/// <summary>
/// Shows a message beside a spinner. ShowMessage clears the finished flag and Close sets it, so
/// callers poll Finished to learn when the view was closed.
/// </summary>
public class ProgressView : View, IGameView
{
    //
    // variables
    //
    public UILabel messageLabel;
    public UISprite spinner;

    private bool exit;
    
    //
    // methods
    //
    // IGameView
    public void Initialize(GameMenu gameMenu)
    {
    }

    public void ShowMessage(string message)
    {
        messageLabel.text = message;
        exit = false;
    }

    public void Close()
    {
        exit = true;
    }

    public bool Finished { get { return exit; } }
}
