/*
 * Tests the game's services and UI helpers outside a run: a component that keeps a prefab
 * instance, button navigation, virtual and dragged scroll panels, the developer menu, analytics
 * events, push registration, scheduled notifications, review prompts, music and sounds, day and
 * night textures, URL handling and a username result parser. Component tests start from Reset and
 * build game objects by hand. Service tests Boot a full game and check the events, notifications
 * and cloud data that the test environment records.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class ServicesTests
{
	[Fact]
	public void Instantiator2HoldsAnInstanceOfItsPrefabWhileEnabledWithItsStoredParameters()
	{
		Reset();
		Instantiator2 slot = new GameObject("mission0").AddComponent<Instantiator2>();
		slot.Prefab = Resources.Load<GameObject>("UI/MissionItem");
		MissionItem item = slot.GetInstanceAs<MissionItem>();
		Assert.Same(slot.transform, item.transform.parent);

		slot.gameObject.SetActive(false);
		Frames(1);
		// Uses == rather than Assert.Null because Unity's overloaded equality reports a destroyed
		// object as null while the reference still exists.
		Assert.True(item == null);
		slot.gameObject.SetActive(true);
		Assert.NotSame(item, slot.GetInstanceAs<MissionItem>());
		Assert.Same(slot.transform, slot.GetInstance().transform.parent);

		GameObject powerup = new GameObject("powerup", typeof(PowerupItem));
		slot.Prefab = powerup;
		slot.GetInstanceAs<PowerupItem>().PowerupGUID = "magnet";
		slot.StoreParameters();
		slot.Prefab = powerup;
		Assert.Equal("magnet", slot.GetInstanceAs<PowerupItem>().PowerupGUID);
	}

	[Fact]
	public void ButtonGroupMovesTheSelectionBetweenButtonsAndLeavesAtTheEnd()
	{
		Reset();
		GameObject cameraObject = new GameObject("camera", typeof(Camera), typeof(UICamera));
		cameraObject.GetComponent<Camera>().orthographic = true;
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		ButtonGroup group = new GameObject("group").AddComponent<ButtonGroup>();
		group.behaviorOnEnter = AbstractGroup.BehaviorOnEnter.GO_TO_FIRST;
		List<Transform> buttons = new List<Transform>();
		foreach (Vector3 position in new[] { new Vector3(-2f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(0f, 20f, 0f) })
		{
			Transform button = new GameObject("button", typeof(UIButtonSimple)).transform;
			button.parent = group.transform;
			button.position = position;
			buttons.Add(button);
		}

		// Buttons 0 to 2 lie on one row at x -2, 2 and 0. Moving RIGHT from -2 therefore reaches 0
		// (button 2) before 2 (button 1).
		group.EnterGroup(Vector2.zero);
		Assert.Same(buttons[0], group.LastSelected);
		group.MoveSelected(ControllerInputManager.Direction.RIGHT);
		Assert.Same(buttons[2], group.LastSelected);
		group.MoveSelected(ControllerInputManager.Direction.RIGHT);
		Assert.Same(buttons[1], group.LastSelected);
		Assert.True(group.IsInGroup);
		// UP does not pick the fourth button at y 20. It leaves the group, and the last selection
		// stays.
		group.MoveSelected(ControllerInputManager.Direction.UP);
		Assert.False(group.IsInGroup);
		Assert.Same(buttons[1], group.LastSelected);
	}

	// A UI camera over layer 0 that maps one screen pixel to one unit, centred on the origin.
	private static void UICameraOnOrigin()
	{
		GameObject cameraObject = new GameObject("camera", typeof(Camera), typeof(UICamera));
		cameraObject.GetComponent<Camera>().orthographic = true;
		// An orthographic size is half the view's height in units, so Screen.height * 0.5 gives
		// that scale.
		cameraObject.GetComponent<Camera>().orthographicSize = Screen.height * 0.5f;
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
	}

	private static UIScrollableHorizontalPanelBase Panel(Vector2 size)
	{
		GameObject panelObject = new GameObject("panel");
		// The object stays inactive while the component is added and sized, so its setup on
		// activation already sees the size.
		panelObject.SetActive(false);
		UIScrollableHorizontalPanelBase panel = panelObject.AddComponent<UIScrollableHorizontalPanelBase>();
		panel.size = size;
		panelObject.SetActive(true);
		return panel;
	}

	[Fact]
	public void VirtualScrollListMakesOnlyTheRowsNearTheViewAndRecyclesThem()
	{
		Reset();
		UIScrollableHorizontalPanelBase panel = Panel(new Vector2(300f, 400f));
		panel.scrollAxis = UIScrollableHorizontalPanelBase.ScrollAxis.Vertical;
		GameObject prefab = new GameObject("item", typeof(UIContainer));
		prefab.GetComponent<UIContainer>().size = new Vector2(100f, 100f);
		VirtualScrollList list = new VirtualScrollList();
		list.Initialize(panel, prefab, 3);
		Dictionary<int, GameObject> shown = new Dictionary<int, GameObject>();
		HashSet<GameObject> made = new HashSet<GameObject>();
		list.ElementCreated = (GameObject item, int index) => { shown[index] = item; made.Add(item); };
		list.ElementDeleted = (GameObject item, int index) => shown.Remove(index);
		list.SetItemsCount(90);

		Engine.Step();
		// 24 elements are created at first, 8 rows of 3, although the 400-high panel shows only 4
		// rows of 100.
		Assert.Equal(24, shown.Count);
		GameObject first = shown[0];
		panel.SetScroll(new Vector2(0f, -600f));
		Engine.Step();
		panel.SetScroll(new Vector2(0f, -1200f));
		Engine.Step();
		SortedSet<int> indices = new SortedSet<int>(shown.Keys);
		// After a scroll of 1200, which is 12 rows, indices 27 to 59 exist: rows 9 to 19, or 33
		// elements.
		Assert.Equal(new[] { 27, 59 }, new[] { indices.Min, indices.Max });
		Assert.Equal(33, shown.Count);
		// The first object is still in use under another index, and only 51 objects were made for
		// 90 items, so rows that leave the view are recycled.
		Assert.Contains(first, shown.Values);
		Assert.Equal(51, made.Count);
		// ScrollToIndex brings a row far above the current window back into the created range.
		list.ScrollToIndex(12);
		Engine.Step();
		Assert.Contains(12, shown.Keys);
	}

	[Fact]
	public void ScrollablePanelFollowsTheDragAndSettlesBackInsideItsContent()
	{
		Reset();
		UICameraOnOrigin();
		UIScrollableHorizontalPanelBase panel = Panel(new Vector2(400f, 200f));
		List<UIScrollablePanelCell> cells = new List<UIScrollablePanelCell>();
		for (int i = 0; i < 5; i++)
		{
			UIScrollablePanelCell cell = new GameObject("cell", typeof(UIScrollablePanelCell)).GetComponent<UIScrollablePanelCell>();
			cell.size = new Vector2(200f, 200f);
			cell.transform.parent = panel.transform;
			cell.transform.localPosition = new Vector3(200f * i, 0f, 0f);
			cells.Add(cell);
		}
		// Five 200-wide cells sit at 0 to 800 in a 400-wide panel, and at rest only the first two
		// are active.
		panel.MoveChildrenToScrollRoot();
		Assert.Equal(new[] { true, true, false, false, false }, cells.ConvertAll(c => c.gameObject.activeSelf));

		// The mouse moves left from 640 to 540 at the drag and on to 340. The root follows to
		// -400, and the second and third cells become active.
		Input.mousePosition = new Vector3(640f, 360f, 0f);
		panel.SendMessage("OnPress", true);
		Input.mousePosition = new Vector3(540f, 360f, 0f);
		panel.SendMessage("OnDrag", Vector2.zero);
		Input.mousePosition = new Vector3(340f, 360f, 0f);
		Engine.Step();
		Assert.Equal(-400f, panel.ScrollRoot.localPosition.x, 1);
		Assert.Equal(new[] { false, true, true, false, false }, cells.ConvertAll(c => c.gameObject.activeSelf));

		// After release the panel moves on by itself and rests at -800, the far end, where only
		// the last two cells are active.
		panel.SendMessage("OnReleaseAtPos", new Vector2(340f, 360f));
		for (int i = 0; i < 600; i++)
		{
			Engine.Step();
		}
		Assert.Equal(-800f, panel.ScrollRoot.localPosition.x, 1);
		Assert.Equal(new[] { false, false, false, true, true }, cells.ConvertAll(c => c.gameObject.activeSelf));
	}

	[Fact]
	public void DeveloperMenuTogglesTheHudAndTheFrameRateLockAndClosesOnDone()
	{
		Reset();
		DeveloperMenuView menu = new GameObject("menu").AddComponent<DeveloperMenuView>();
		// Labels in GUILayout.Clicks count as clicked in the next OnGUI. The first pass turns the
		// HUD and the 30 FPS lock on (vSyncCount 2, target 30), and the second turns both off (1
		// and 60).
		GUILayout.Clicks.UnionWith(new[] { "Show FPS", "30 FPS Lock" });
		menu.SendMessage("OnGUI");
		Assert.True(DeveloperMenuView.ShowDeveloperHUD);
		Assert.False(menu.Finished);
		Assert.Equal(new[] { 2, 30 }, new[] { QualitySettings.vSyncCount, Application.targetFrameRate });

		GUILayout.Clicks.UnionWith(new[] { "Show FPS", "30 FPS Lock" });
		menu.SendMessage("OnGUI");
		Assert.False(DeveloperMenuView.ShowDeveloperHUD);
		Assert.Equal(new[] { 1, 60 }, new[] { QualitySettings.vSyncCount, Application.targetFrameRate });
		GUILayout.Clicks.Add("Done");
		menu.SendMessage("OnGUI");
		Assert.True(menu.Finished);
	}

	private static DeltaDNA.SDK.RecordedEvent LastEvent(string name)
	{
		return DeltaDNA.SDK.Instance.RecordedEvents.FindLast(e => e.Name == name);
	}

	[Fact]
	public void AnalyticsEventsCarryTheRunCountAndCurrencyTotals()
	{
		Game game = Boot(true);
		UserSettingsManager settings = game.Director.UserSettings;
		settings.Currency.Coins = 5000;
		// Buys a powerup level-up with coins through the fiber pool and logs a purchase, so both
		// event kinds are recorded.
		FiberCtrl.Pool.Run(game.Director.ConfigurationManager.Config.ShopItems.Find(i => i.Type == ShopItemType.PowerupLevelup).Purchase(game));
		game.Director.Analytics.LogValidatedPurchase(new InAppProduct { Identifier = "bucks_pack", TactileInfo = new InAppProductTactileInfo { Price = 1.99f } }, 1, "order-1");

		foreach (string name in new[] { "powerupUpgraded", "transaction" })
		{
			DeltaDNA.SDK.RecordedEvent e = LastEvent(name);
			// runs is sent as a float, so the count is cast before comparing.
			Assert.Equal((float)settings.Stats.TotalRuns, e.Parameters["runs"]);
			Assert.Equal(settings.Currency.Coins, e.Parameters["coinsTotal"]);
			Assert.Equal(settings.Currency.Diamonds, e.Parameters["bucksTotal"]);
			Assert.True(e.Uploaded);
		}
		Assert.Equal("order-1", LastEvent("transaction").Parameters["transactionID"]);
	}

	[Fact]
	public void PushIdGoesToGameThriveTheCloudAndAnalyticsWhichGetSessionsAndPurchases()
	{
		Game game = Boot(true);
		Until(() => GameThrive.GameThriveId != "" && CloudServer.Data.Devices.Count > 0);
		string registrationId = GCMAndroid.getRegistrationId();
		JObject player = CloudServer.Data.PushPlayers[GameThrive.GameThriveId];
		// The push player record on the cloud holds the device's registration ID.
		Assert.Equal(registrationId, (string)player["identifier"]);
		Until(() => new List<CloudServer.Device>(CloudServer.Data.Devices.Values).Exists(d => d.RegistrationId == registrationId));
		DeltaDNA.SDK.RecordedEvent registered = LastEvent("registeredForPush");
		Assert.Equal(registrationId, registered.Parameters["androidRegistrationID"]);
		Assert.True(registered.Uploaded);

		game.Director.Analytics.LogValidatedPurchase(new InAppProduct { Identifier = "coins_pack", TactileInfo = new InAppProductTactileInfo { Price = 0.99f } }, 1, "order-2");
		ActivityManager.Resume();
		// The purchase and the resumed session are both reported to the same push player record.
		Until(() => player["on_purchase"] != null && player["on_session"] != null);
		Run(FiberHelper.Wait(1f));
		// After one more second there is still a single push player, so the later reports did not
		// register a second one.
		Assert.Single(CloudServer.Data.PushPlayers);
	}

	[Fact]
	public void RemindersAreScheduledForTheirTimesAndNoneWhileNotificationsAreOff()
	{
		Game game = Boot(true);
		Run(game.Director.FacebookClient.Login());
		game.Director.SyncCloud(true);
		Until(() => EtceteraAndroid.Notifications.Count >= 4);
		Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();
		foreach (EtceteraAndroid.ScheduledNotification n in EtceteraAndroid.Notifications.Values)
		{
			scheduled[n.ExtraData] = n.UtcFireTime;
		}
		foreach (string competition in new[] { "tournament", "league" })
		{
			DateTime end = competition == "league" ? CloudServer.Data.League.End : CloudServer.Data.Tournament.End;
			// Each competition gets reminders 12 hours and 1 hour before its end, within 2
			// seconds.
			Assert.InRange((end.AddHours(-12) - scheduled[competition + "EndsIn12Hours"]).TotalSeconds, -2, 2);
			Assert.InRange((end.AddHours(-1) - scheduled[competition + "EndsIn1Hour"]).TotalSeconds, -2, 2);
		}

		// Storing yesterday's day ID makes today's login a new one, so MarkLogin returns true.
		TactilePlayerPrefs.SetInt("DailyLoginManagerDayID", DateHelper.GetDayID() - 1);
		Assert.True(new DailyLoginManager().MarkLogin());
		// The reminder falls 33 hours after the start of today in local time, which is 09:00
		// tomorrow.
		DateTime reminder = DateHelper.GetLocalTimeFromDayID(DateHelper.GetDayID()).AddHours(33).ToUniversalTime();
		Assert.Contains(EtceteraAndroid.Notifications.Values, n => n.ExtraData == "dailyLoginBonusReady" && Math.Abs((n.UtcFireTime - reminder).TotalSeconds) < 2);

		// With notifications off, a new login schedules nothing and the earlier reminders are
		// gone.
		LocalNotificationManager.Enabled = false;
		TactilePlayerPrefs.SetInt("DailyLoginManagerDayID", DateHelper.GetDayID() - 1);
		Assert.True(new DailyLoginManager().MarkLogin());
		Assert.Empty(EtceteraAndroid.Notifications);
	}

	[Fact]
	public void ReviewIsAskedEveryNthRunALowRatingOffersTheFeedbackMailAndTheAnswerIsKept()
	{
		Game game = Boot(true);
		// Sets the review prompt to come every second run with no minimum interval, then reloads
		// the configuration.
		CloudServer.Data.Configuration["AskForReviewEveryNthRun"] = 2;
		CloudServer.Data.Configuration["AskForReviewMinInterval"] = 0;
		Run(game.Director.ConfigurationManager.LoadConfigurationCr());
		ReviewManager review = game.Director.ReviewManager;
		Assert.False(review.MarkRun());
		Assert.True(review.MarkRun());
		Until(() => game.GameMenu.OverlayViews.ActiveView is RatingView);
		// A 2-star rating leads to a message box whose first button opens a mail to the feedback
		// address.
		game.GameMenu.OverlayViews.ActiveView.SendMessage("StarClicked", new UIEvent { payload = 2 });
		Until(() => game.GameMenu.OverlayViews.ActiveView is MessageBoxView);
		game.GameMenu.OverlayViews.ActiveView.SendMessage("Button0Clicked", new UIEvent());
		Until(() => ("" + Application.LastOpenedURL).StartsWith("mailto:" + Constants.REVIEW_FEEDBACK_EMAIL));
		// Once the prompt has been answered, none of the next three runs asks again.
		Assert.False(review.MarkRun() || review.MarkRun() || review.MarkRun());
	}

	private static bool Playing(string name)
	{
		// Music objects are found by "Playing music : " followed by the track name.
		GameObject music = GameObject.Find("Playing music : " + name);
		return music != null && music.GetComponent<AudioSource>().isPlaying;
	}

	[Fact]
	public void MenuAndRunPlayTheCharactersTracksWhileMusicIsOnAndEventsPlaySounds()
	{
		Game game = Boot(true);
		// The menu plays the current character's menu track. After one step in Playing, the
		// in-game track replaces it.
		Assert.True(Playing("MenuMatt"));
		game.CurrentState = Game.State.Playing;
		Engine.Step();
		Assert.True(Playing("InGameMatt"));
		Assert.False(Playing("MenuMatt"));
		game.Director.UserSettings.Settings.MusicEnabled = false;
		Engine.Step();
		Assert.False(Playing("InGameMatt"));

		// A warning plays the missile warning clip on a source in the audio pool.
		game.EmitWarning(Vector3.zero);
		Assert.Contains(GameObject.Find("AudioPool").GetComponentsInChildren<AudioSource>(), a => a.isPlaying && a.clip == game.Director.Sounds.missileWarning.clip);
	}

	[Fact]
	public void DayOrNightAtlasSkyboxAndMaterialsFollowTheLocalHourAndAreRecheckedOnTheMenu()
	{
		Game game = Boot(true);
		// Day runs from 06:00 up to, but not including, 19:00 local time.
		bool day = DateTime.Now.Hour >= 6 && DateTime.Now.Hour < 19;
		DayNightMaterialDatabase.MaterialToModify lights = game.Settings.dayNightMaterials.materials[0];
		for (int check = 0; check < 2; check++)
		{
			Assert.Equal(day ? "Skybox" : "Skybox_night", game.Settings.gradientMaterial.mainTexture.name);
			Assert.Equal(day ? "Atlas" : "Atlas_night", GameElementDatabase.GetDatabase().atlasMaterial.mainTexture.name);
			Assert.Same(day ? lights.dayTexture : lights.nightTexture, lights.material.mainTexture);
			// The textures are cleared and 300 steps run on the menu; the second pass checks that
			// they were set again.
			game.Settings.gradientMaterial.mainTexture = null;
			lights.material.mainTexture = null;
			for (int i = 0; i < 300; i++)
			{
				Engine.Step();
			}
		}
	}

	[Fact]
	public void StoreLinkOpensTheCurrencyShop()
	{
		Game game = Boot(true);
		// Only the store host of the game's URL scheme opens the currency shop; another host opens
		// nothing.
		ActivityManager.OpenUrl(Constants.GAME_URL_SCHEME + "://elsewhere");
		Assert.Null(game.GameMenu.OverlayViews.ActiveView);
		ActivityManager.OpenUrl(Constants.GAME_URL_SCHEME + "://store");
		Assert.IsType<BuyCurrencyView>(game.GameMenu.OverlayViews.ActiveView);
	}

	[Fact]
	public void TwitterAnswerReportsWhetherAccessWasDenied()
	{
		Reset();
		List<bool> denied = new List<bool>();
		Action<bool, List<string>> listener = (bool d, List<string> names) => denied.Add(d);
		TwitterNativeManager.twitterUsernamesResultEvent += listener;
		TwitterNativeManager manager = new GameObject("twitter").AddComponent<TwitterNativeManager>();
		// A granted answer reports not denied and one without access reports denied, in that
		// order.
		manager.TwitterUsersnamesResult("{\"granted\": true, \"usernames\": [\"skater\"]}");
		manager.TwitterUsersnamesResult("{\"granted\": false}");
		// Removing the listener stops the static event from holding it into later tests.
		TwitterNativeManager.twitterUsernamesResultEvent -= listener;
		Assert.Equal(new[] { false, true }, denied);
	}
}
