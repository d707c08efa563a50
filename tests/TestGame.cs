using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the tests share: a fresh device, the game started and stepped as the host does, and its buttons clicked.
internal static class TestGame
{
	// A fresh world on a fresh device, with the local server answering for the game's hosts when asked.
	internal static void Reset(bool server = false)
	{
		Engine.Reset();
		PlayerPrefs.Folder = null;
		// Games of earlier tests still listen for the app coming back to the front, and a server left running would answer.
		typeof(ActivityManager).GetField("onResumeEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		CloudServer.Stop();
		DeltaDNA.SDK.Instance.RecordedEvents.Clear();
		EtceteraAndroid.Notifications.Clear();
		if (server)
		{
			HostScene.StartServer(null);
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		}
	}

	// The player data's part of Game.Load; after Engine.Reset it is the next start's.
	internal static GameDirector Director()
	{
		GameDirector director = Resources.Load<GameDirector>("Game/GameDirector");
		director.LoadUserSettings();
		director.InitializeUserSettings();
		return director;
	}

	// Who starts the game: a player past the tutorial (ended on an earlier start), a new player (whose first run is the
	// tutorial), or a new player who plays the tutorial's run in this start, back in the menu after it.
	internal enum Player { PastTutorial, New, EndsTutorial }

	// The game as the host starts it, by the player named, stepped until its menu (or the tutorial's run) is up; with a
	// server, until its configuration has synced. seed readies the device or the server first.
	internal static Game Boot(bool server = false, Player player = Player.PastTutorial, string name = "Player", Action seed = null)
	{
		Reset(server);
		if (player == Player.PastTutorial)
		{
			UserSettingsManager settings = Director().UserSettings;
			settings.TutorialActive = false;
			settings.Save();
			Engine.Reset();
		}
		FacebookSdk.PlayerName = name;
		if (seed != null)
		{
			seed();
		}
		Game game = Start();
		if (player == Player.EndsTutorial)
		{
			Until(() => game.GameMenu.MainViews.ActiveView is InGameView);
			PlayTutorial(game);
			EndRun(game);
		}
		if (server && player != Player.New)
		{
			Until(() => PlayerPrefs.HasKey("ConfigurationManagerConfiguration"));
		}
		Frames(60);
		return game;
	}

	// The host starting the game on what the device has kept, until it has loaded.
	internal static Game Start()
	{
		Game game = HostScene.Create();
		Until(() => game.GameMenu != null && !game.IsLoading, 2000);
		return game;
	}

	// Taps through the tutorial's run, as a player does, until the tutorial has ended.
	internal static void PlayTutorial(Game game)
	{
		for (int i = 0; i < 40 && game.Director.UserSettings.TutorialActive; i++)
		{
			Input.SetMouseButton(true);
			Frames(1);
			Input.SetMouseButton(false);
			Frames(30);
		}
		Assert.False(game.Director.UserSettings.TutorialActive);
	}

	// Lets the continue run out and closes the new best score, back to the menu.
	internal static void EndRun(Game game)
	{
		Until(() => game.GameMenu.OverlayViews.ActiveView is ContinueView);
		Click(game.GameMenu.OverlayViews.ActiveView, "CancelClicked", frames: 0);
		Until(() => game.CurrentState == Game.State.MainMenu || game.GameMenu.OverlayViews.ActiveView is NewHighScoreView);
		if (game.CurrentState != Game.State.MainMenu)
		{
			Click(game.GameMenu.OverlayViews.ActiveView, "CloseClicked", frames: 0);
			Until(() => game.CurrentState == Game.State.MainMenu);
		}
	}

	// Steps frames, each free of script errors.
	internal static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
			Assert.Empty(Engine.Errors);
		}
	}

	// Steps frames until the condition holds: at most the frames given, else 1200.
	internal static void Until(Func<bool> condition, int frames = 0)
	{
		for (int i = 0; i < (frames > 0 ? frames : 1200) && !condition(); i++)
		{
			Frames(1);
		}
		Assert.True(condition());
	}

	// Runs the coroutine on the game's fibers to its end; then frames pass.
	internal static void Run(IEnumerator routine, int frames = 0)
	{
		bool done = false;
		FiberCtrl.Pool.Run(Then(routine, () => done = true));
		Until(() => done);
		Frames(frames);
	}

	private static IEnumerator Then(IEnumerator routine, Action then)
	{
		yield return routine;
		then();
	}

	// What the host's click does: the view's parts that have the handler get it, from the button that names it; then frames pass.
	internal static void Click(Component view, string handler, object payload = null, int frames = 60)
	{
		GameObject sender = view.gameObject;
		foreach (UIButtonSimple button in view.GetComponentsInChildren<UIButtonSimple>(true))
		{
			if (button.methodName == handler)
			{
				sender = button.gameObject;
			}
		}
		view.BroadcastMessage(handler, new UIEvent { sender = sender, payload = payload }, SendMessageOptions.DontRequireReceiver);
		Frames(frames);
	}

	internal static View Overlay(Game game)
	{
		return game.GameMenu.OverlayViews.ActiveView;
	}
}
