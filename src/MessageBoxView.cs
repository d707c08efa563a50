/*
 * Shows a message with one or two buttons and records the press, so callers can poll Finished and
 * ExitCode. ShowMessage resets the result to -1, and each click handler keeps only the first press
 * until the next ShowMessage.
 */
using UnityEngine;

/// <summary>
/// Generic message box view.
/// </summary>
public class MessageBoxView : View, IGameView
{
    // variables
    public UILabel messageLabel;
    public UILabel button0TextLabel;
    public UILabel button1TextLabel;
    public GameObject button0;
    public GameObject button1;

    private int  exit = -1;
    
    //
    // methods
    //
    public void Initialize(GameMenu gameMenu)
    {
    }

    public void ShowMessage
        (string message,
        string button0Text,
        string button1Text = null)
    {
        messageLabel.text = message;
        messageLabel.ForceUpdate();
        // Null or empty text hides the button and leaves its label text unchanged.
        button0.SetActive(!string.IsNullOrEmpty(button0Text));
        button1.SetActive(!string.IsNullOrEmpty(button1Text));

        if (!string.IsNullOrEmpty(button0Text))
        {
            button0TextLabel.text = button0Text;
        }
        
        if (!string.IsNullOrEmpty(button1Text))
        {
            button1TextLabel.text = button1Text;
        }

        Vector3 button0Position = button0.transform.localPosition;
        // With a second button, the first is mirrored to the opposite x of the second, so a second
        // button at x 120 puts the first at -120. Shown alone, the first button is centered at 0.
        button0Position.x = (!string.IsNullOrEmpty(button1Text)) ? -button1.transform.localPosition.x : 0f;
        button0.transform.localPosition = button0Position;

        exit = -1;

        ControllerInputManager.Instance.RefreshGroups();
    }

    private void Button0Clicked(UIEvent e)
    {
        if (exit != -1)
        {
            return;
        }
        exit = 0;
    }

    private void CloseClicked(UIEvent e)
    {
        if (exit != -1)
        {
            return;
        }
        exit = 1;
    }

    public bool Finished { get { return (exit != -1); } }

    public int ExitCode { get { return exit; } }
}
