using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	private class Sign : MonoBehaviour
	{
		[ShowInPrefab]
		public int Speed { get; set; }
	}

	[Fact]
	public void Instantiator2MakesItsPrefabsInstanceAndAppliesStoredParameters()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
		GameObject prefab = new GameObject("sign", typeof(Sign));
		Instantiator2 slot = new GameObject("slot").AddComponent<Instantiator2>();
		slot.Prefab = prefab;
		slot.GetInstanceAs<Sign>().Speed = 7;
		slot.StoreParameters();

		slot.Prefab = prefab;
		Assert.Equal(0, slot.GetInstanceAs<Sign>().Speed);
		slot.ApplyParameters(true);
		Assert.Equal(7, slot.GetInstanceAs<Sign>().Speed);
		Assert.Same(slot.transform, slot.GetInstance().transform.parent);
	}

	[Fact]
	public void ButtonGroupMovesTheSelectionBetweenButtonsAndLeavesAtTheEnd()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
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

		group.EnterGroup(Vector2.zero);
		Assert.Same(buttons[0], group.LastSelected);
		group.MoveSelected(ControllerInputManager.Direction.RIGHT);
		Assert.Same(buttons[2], group.LastSelected);
		group.MoveSelected(ControllerInputManager.Direction.RIGHT);
		Assert.Same(buttons[1], group.LastSelected);
		Assert.True(group.IsInGroup);
		group.MoveSelected(ControllerInputManager.Direction.UP);
		Assert.False(group.IsInGroup);
		Assert.Same(buttons[1], group.LastSelected);
	}

	// A UI camera over layer 0 that maps one screen pixel to one unit, centred on the origin.
	private static void UICameraOnOrigin()
	{
		GameObject cameraObject = new GameObject("camera", typeof(Camera), typeof(UICamera));
		cameraObject.GetComponent<Camera>().orthographic = true;
		cameraObject.GetComponent<Camera>().orthographicSize = Screen.height * 0.5f;
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
	}

	private static UIScrollableHorizontalPanelBase Panel(Vector2 size)
	{
		GameObject panelObject = new GameObject("panel");
		panelObject.SetActive(false);
		UIScrollableHorizontalPanelBase panel = panelObject.AddComponent<UIScrollableHorizontalPanelBase>();
		panel.size = size;
		panelObject.SetActive(true);
		return panel;
	}

	[Fact]
	public void VirtualScrollListMakesOnlyTheRowsNearTheViewAndRecyclesThem()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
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
		Assert.Equal(24, shown.Count);
		GameObject first = shown[0];
		panel.SetScroll(new Vector2(0f, -600f));
		Engine.Step();
		panel.SetScroll(new Vector2(0f, -1200f));
		Engine.Step();
		SortedSet<int> indices = new SortedSet<int>(shown.Keys);
		Assert.Equal(new[] { 27, 59 }, new[] { indices.Min, indices.Max });
		Assert.Equal(33, shown.Count);
		Assert.Contains(first, shown.Values);
		Assert.Equal(51, made.Count);
	}

	[Fact]
	public void ScrollablePanelFollowsTheDragAndSettlesBackInsideItsContent()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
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
		panel.MoveChildrenToScrollRoot();
		Assert.Equal(new[] { true, true, false, false, false }, cells.ConvertAll(c => c.gameObject.activeSelf));

		Input.mousePosition = new Vector3(640f, 360f, 0f);
		panel.SendMessage("OnPress", true);
		Input.mousePosition = new Vector3(540f, 360f, 0f);
		panel.SendMessage("OnDrag", Vector2.zero);
		Input.mousePosition = new Vector3(340f, 360f, 0f);
		Engine.Step();
		Assert.Equal(-400f, panel.ScrollRoot.localPosition.x, 1);
		Assert.Equal(new[] { false, true, true, false, false }, cells.ConvertAll(c => c.gameObject.activeSelf));

		panel.SendMessage("OnReleaseAtPos", new Vector2(340f, 360f));
		for (int i = 0; i < 600; i++)
		{
			Engine.Step();
		}
		Assert.InRange(panel.ScrollRoot.localPosition.x, -810f, -790f);
		Assert.Equal(new[] { false, false, false, true, true }, cells.ConvertAll(c => c.gameObject.activeSelf));
	}

	[Fact]
	public void DeveloperMenuTogglesTheHudAndTheFrameRateLock()
	{
		Engine.Reset(); PlayerPrefs.Folder = null;
		DeveloperMenuView menu = new GameObject("menu").AddComponent<DeveloperMenuView>();
		GUILayout.Clicks.UnionWith(new[] { "Show FPS", "30 FPS Lock" });
		menu.SendMessage("OnGUI");
		Assert.True(DeveloperMenuView.ShowDeveloperHUD);
		Assert.Equal(new[] { 2, 30 }, new[] { QualitySettings.vSyncCount, Application.targetFrameRate });

		GUILayout.Clicks.UnionWith(new[] { "Show FPS", "30 FPS Lock" });
		menu.SendMessage("OnGUI");
		Assert.False(DeveloperMenuView.ShowDeveloperHUD);
		Assert.Equal(new[] { 1, 60 }, new[] { QualitySettings.vSyncCount, Application.targetFrameRate });
	}
}
