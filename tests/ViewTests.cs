/*
 * Checks the game menu's view stacks and texts: a pushed view fades out the one below, a finished
 * view is popped, message boxes stack as separate copies, coin and buck gains queue timed notices,
 * and strings and numbers are localized. Tests drive the views by sending their handler messages
 * and stepping frames.
 */
using UnityEngine;
using Xunit;
using static TestGame;

public class ViewTests
{
	[Fact]
	public void PushFadesOverTheViewBelowAndAFinishedViewIsPopped()
	{
		GameMenu menu = Boot().GameMenu;
		ProgressView progress = menu.MainViews.ShowView<ProgressView>();
		progress.ShowMessage("Wait");
		OutOfBucksView bucks = menu.MainViews.PushView<OutOfBucksView>();
		bucks.Show();
		// Right after the push both views are active; the one below is deactivated only once the
		// 30 frames of fade have passed.
		Assert.True(progress.gameObject.activeSelf && bucks.gameObject.activeSelf);
		Frames(30);
		Assert.False(progress.gameObject.activeSelf);

		bucks.SendMessage("BuyClicked", new UIEvent());
		bucks.SendMessage("CloseClicked", new UIEvent());
		Frames(1);
		// Close after Buy leaves the exit code at Buy, and a frame later the finished view is
		// popped, though it stays active until its fade ends.
		Assert.Equal(OutOfBucksView.ExitCodeType.Buy, bucks.ExitCode);
		Assert.Same(progress, menu.MainViews.ActiveView);
		Frames(30);
		Assert.False(bucks.gameObject.activeSelf);
		Assert.True(progress.gameObject.activeSelf);

		progress.Close();
		Frames(30);
		Assert.True(menu.MainViews.NoViewShown);
		// Closing the last main view leaves the stack empty and turns off its camera.
		Assert.False(progress.gameObject.activeSelf || menu.MainViews.MainCamera.enabled);
	}

	[Fact]
	public void MessageBoxesStackAsCopiesAndEndWithTheButtonPressed()
	{
		GameMenu menu = Boot().GameMenu;
		MessageBoxView quit = menu.OverlayViews.PushView<MessageBoxView>();
		quit.ShowMessage("Quit?", "Quit", "Cancel");
		MessageBoxView info = menu.OverlayViews.PushView<MessageBoxView>();
		info.ShowMessage("Saved", "OK");
		Assert.NotSame(quit, info);
		Assert.Equal("Quit?", quit.messageLabel.text);
		Assert.False(info.button1.activeSelf);

		info.SendMessage("Button0Clicked", new UIEvent());
		Frames(1);
		Assert.Equal(0, info.ExitCode);
		Assert.Same(quit, menu.OverlayViews.ActiveView);
		quit.SendMessage("CloseClicked", new UIEvent());
		Frames(1);
		Assert.Equal(1, quit.ExitCode);
		Assert.True(menu.OverlayViews.NoViewShown);
	}

	[Fact]
	public void CoinAndBuckGainsQueueNoticesThatLeaveWhenTheirTimeIsUp()
	{
		Game game = Boot();
		game.Director.UserSettings.Currency.Coins += 1500;
		game.Director.UserSettings.Currency.Diamonds += 2;
		game.Director.UserSettings.Currency.Coins -= 100;
		// The coin gain is shown first and the bucks gain is queued behind it; the loss of 100
		// adds no notice, as the stack is empty after two 125-frame waits.
		NotificationView view = Assert.IsType<NotificationView>(game.GameMenu.Notification.ActiveView);
		Assert.Equal("+1,500", view.titleLabel.text);
		Assert.Equal("Coins", view.icon.spriteName);
		Frames(125);
		Assert.Equal("+2", view.titleLabel.text);
		Assert.Equal("Bucks", view.icon.spriteName);
		Frames(125);
		Assert.True(game.GameMenu.Notification.NoViewShown);
	}

	[Fact]
	public void TextsComeFromTheStringsAndNumbersTakeTheLanguagesSeparator()
	{
		Reset();
		Assert.Equal("Do you really want to quit?", Language.Get("QUIT_QUESTION"));
		Assert.Equal("{0} unlocked!", NGUILocalization.Get("ITEM_UNLOCKED"));
		// A key with no string comes back as the key itself.
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
		Assert.Equal("1,234,567", Language.FormatNumber(1234567));
		Assert.Equal("25K", 25000.FormatNumber(true));
		Assert.False(Language.SwitchLanguage("XX"));
	}
}
