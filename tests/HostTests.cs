using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class HostTests
{
	[Fact]
	public void TheGameStartsPlaysTheFirstRunToItsEndAndComesBackToTheMenuWithItsProgress()
	{
		Reset(true);
		StringWriter output = new StringWriter();
		Commands commands = new Commands(HostScene.Create(), output);
		foreach (string line in new[] { "wait 11", "tap", "wait 5", "click ContinueView CancelClicked", "wait 2", "click NewHighScoreView CloseClicked", "wait 3", "screen" })
		{
			commands.Run(line);
		}

		Assert.StartsWith("state: MainMenu\nmain: MainMenuView", output.ToString().Replace("\r", ""));
		Assert.Empty(Engine.Errors);
		Assert.False(GameDirector.StaticUserSettings.TutorialActive);
		Assert.Equal(1, GameDirector.StaticUserSettings.Stats.TotalRuns);
	}
}
