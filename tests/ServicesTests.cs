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
}
