using System;
using System.Collections;

/// <summary>
/// The platform's alert with a title and two buttons, shown as a message box on the overlay
/// director; the callback gets the index of the button pressed.
/// </summary>
public static class PlatformAlertView
{
	public static IEnumerator Show(GameDirector director, string title, string message, string button0, string button1, Action<int> callback)
	{
		MessageBoxView view = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
		view.ShowMessage(title + "\n" + message, button0, button1);
		while (!view.Finished)
		{
			yield return null;
		}
		callback(view.ExitCode);
	}
}
