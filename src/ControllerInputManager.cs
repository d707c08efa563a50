/*
 * Turns controller stick and button input into focus moves across the AbstractGroup components
 * under the current view. Awake publishes the instance, and NewViewEvent stores the view and
 * rebuilds the group list. Each frame, Update edge-triggers a move per direction and a click on
 * Action1. A move goes through LoopThroughGroups, which first lets the selected group move inside
 * itself; only when that group reports it has left does it pick the nearest neighbour group and
 * enter it. A click broadcasts OnClick to the selected transform, which UIButtonSimple handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ControllerInputManager : MonoBehaviour
{
	public enum Direction { UP = 1, DOWN = 3, LEFT = 0, RIGHT = 2 }

	public Action<ControllerInputManager.Direction> movedEvent;

	private static ControllerInputManager instance;

	private int selectedButtonIndex;

	private AbstractGroup selectedGroup;

	private View currentView;

	private List<AbstractGroup> buttonGroups = new List<AbstractGroup>();

	/// <summary>
	/// One latch per direction, so holding the stick past the threshold produces a single move
	/// until it returns inside the threshold.
	/// </summary>
	private Dictionary<ControllerInputManager.Direction, bool> hasMoved = new Dictionary<ControllerInputManager.Direction, bool>();

	public static ControllerInputManager Instance
	{
		get
		{
			return ControllerInputManager.instance;
		}
	}

	public bool IsClicking { get; private set; }

	public bool IsJoystickPresent
	{
		get
		{
			return false;
		}
	}

	private void Awake()
	{
		ControllerInputManager.instance = this;
	}

	private void Start()
	{
		if (!this.IsJoystickPresent)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			InControl.InputManager.Setup();
		}
		// Fills every Direction key so Update can index hasMoved without a missing-key exception.
		foreach (object direction in Enum.GetValues(typeof(ControllerInputManager.Direction)))
		{
			this.hasMoved.Add((ControllerInputManager.Direction)direction, false);
		}
	}

	public void NewViewEvent(View view)
	{
		this.currentView = view;
		if (!this.IsJoystickPresent)
		{
			return;
		}
		// The old group is told of the view change before the group list is rebuilt for the new
		// view.
		if (this.selectedGroup != null)
		{
			this.selectedGroup.ViewChanged();
		}
		if (view == null)
		{
			return;
		}
		this.RefreshGroups();
		// Cleared so GoToFirstGroup starts its search from nothing rather than keeping a group
		// from the old view.
		this.selectedGroup = null;
		if (this.buttonGroups.Count > 0)
		{
			this.GoToFirstGroup();
		}
	}

	public void RefreshGroups()
	{
		if (!this.IsJoystickPresent)
		{
			return;
		}
		if (this.currentView == null)
		{
			return;
		}
		this.buttonGroups.Clear();
		// Inactive children are included so every group gets Refresh. Only groups active in the
		// hierarchy with at least one selectable are kept for navigation.
		AbstractGroup[] viewGroups = this.currentView.gameObject.GetComponentsInChildren<AbstractGroup>(true);
		if (viewGroups == null)
		{
			return;
		}
		foreach (AbstractGroup group in viewGroups)
		{
			group.Refresh();
			if (group.gameObject.activeInHierarchy && group.HasActiveSelectables)
			{
				this.buttonGroups.Add(group);
			}
		}
		// If the selected group dropped out of the list, selection restarts at the first eligible
		// group.
		if (!this.buttonGroups.Contains(this.selectedGroup))
		{
			this.selectedGroup = null;
			this.GoToFirstGroup();
		}
	}

	private void Update()
	{
		if (!this.IsJoystickPresent)
		{
			return;
		}
		InControl.InputManager.Update();
		InControl.InputDevice activeDevice = InControl.InputManager.ActiveDevice;
		if (activeDevice.Action1.IsPressed)
		{
			// IsClicking makes a held button fire once: OnClick is broadcast only on the frame the
			// press begins.
			if (!this.IsClicking && this.selectedGroup != null && this.selectedGroup.LastSelected != null)
			{
				this.selectedGroup.LastSelected.gameObject.BroadcastMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			this.IsClicking = true;
		}
		else
		{
			this.IsClicking = false;
		}
		// Each axis is tested against 0.5 separately, so a diagonal such as (0.7, 0.7) moves up
		// and right in the same frame.
		if (activeDevice.Direction.y > 0.5f)
		{
			if (!this.hasMoved[ControllerInputManager.Direction.UP])
			{
				this.LoopThroughGroups(ControllerInputManager.Direction.UP);
				this.hasMoved[ControllerInputManager.Direction.UP] = true;
				if (this.movedEvent != null)
				{
					this.movedEvent(ControllerInputManager.Direction.UP);
				}
			}
		}
		else
		{
			this.hasMoved[ControllerInputManager.Direction.UP] = false;
		}
		if (activeDevice.Direction.x > 0.5f)
		{
			if (!this.hasMoved[ControllerInputManager.Direction.RIGHT])
			{
				this.LoopThroughGroups(ControllerInputManager.Direction.RIGHT);
				this.hasMoved[ControllerInputManager.Direction.RIGHT] = true;
				if (this.movedEvent != null)
				{
					this.movedEvent(ControllerInputManager.Direction.RIGHT);
				}
			}
		}
		else
		{
			this.hasMoved[ControllerInputManager.Direction.RIGHT] = false;
		}
		if (activeDevice.Direction.y < -0.5f)
		{
			if (!this.hasMoved[ControllerInputManager.Direction.DOWN])
			{
				this.LoopThroughGroups(ControllerInputManager.Direction.DOWN);
				this.hasMoved[ControllerInputManager.Direction.DOWN] = true;
				if (this.movedEvent != null)
				{
					this.movedEvent(ControllerInputManager.Direction.DOWN);
				}
			}
		}
		else
		{
			this.hasMoved[ControllerInputManager.Direction.DOWN] = false;
		}
		if (activeDevice.Direction.x < -0.5f)
		{
			if (!this.hasMoved[ControllerInputManager.Direction.LEFT])
			{
				this.LoopThroughGroups(ControllerInputManager.Direction.LEFT);
				this.hasMoved[ControllerInputManager.Direction.LEFT] = true;
				if (this.movedEvent != null)
				{
					this.movedEvent(ControllerInputManager.Direction.LEFT);
				}
			}
		}
		else
		{
			this.hasMoved[ControllerInputManager.Direction.LEFT] = false;
		}
	}

	private void LoopThroughGroups(ControllerInputManager.Direction direction)
	{
		this.RefreshGroups();
		if (this.buttonGroups.Count == 0)
		{
			return;
		}
		// The returned point is passed on as the entry point when a group is entered at the end of
		// this method.
		Vector2 screenOrigin = this.selectedGroup.MoveSelected(direction);
		// A group that still reports IsInGroup handled the move itself; otherwise the move leaves
		// it in the given direction.
		if (this.selectedGroup.IsInGroup)
		{
			return;
		}
		AbstractGroup[] neighbourGroups = null;
		switch (direction)
		{
		case ControllerInputManager.Direction.LEFT:
			neighbourGroups = this.selectedGroup.leftGroups;
			break;
		case ControllerInputManager.Direction.UP:
			neighbourGroups = this.selectedGroup.upGroups;
			break;
		case ControllerInputManager.Direction.RIGHT:
			neighbourGroups = this.selectedGroup.rightGroups;
			break;
		case ControllerInputManager.Direction.DOWN:
			neighbourGroups = this.selectedGroup.downGroups;
			break;
		}
		AbstractGroup nearestGroup = null;
		float nearestSqrDistance = float.MaxValue;
		// The neighbour whose selectable centre projects nearest the current selection on screen
		// wins, with neighbours that have no selectables skipped. The Vector3 screen points
		// convert to Vector2 by dropping z.
		foreach (AbstractGroup neighbour in neighbourGroups)
		{
			if (neighbour.HasActiveSelectables)
			{
				Vector2 neighbourCenter = neighbour.CurrentCamera.WorldToScreenPoint(neighbour.CenterPosition);
				Vector2 selectedPosition = this.selectedGroup.CurrentCamera.WorldToScreenPoint(this.selectedGroup.LastSelected.transform.position);
				float sqrDistance = (neighbourCenter - selectedPosition).sqrMagnitude;
				if (sqrDistance < nearestSqrDistance)
				{
					nearestSqrDistance = sqrDistance;
					nearestGroup = neighbour;
				}
			}
		}
		// With no usable neighbour, the current group stays selected and is entered again from
		// screenOrigin.
		if (nearestGroup != null)
		{
			this.selectedGroup = nearestGroup;
		}
		this.selectedGroup.EnterGroup(screenOrigin);
	}

	/// <summary>
	/// Expects selectedGroup to be null, as both callers arrange. A group with a prioritySelectable
	/// wins and is entered from that transform's screen point, so GO_TO_CLOSEST lands on it.
	/// Otherwise the first eligible group is entered from (0,0).
	/// </summary>
	private void GoToFirstGroup()
	{
		for (int i = 0; i < this.buttonGroups.Count; i++)
		{
			if (this.buttonGroups[i].gameObject.activeInHierarchy && this.buttonGroups[i].HasActiveSelectables && this.buttonGroups[i].prioritySelectable != null)
			{
				this.selectedGroup = this.buttonGroups[i];
				break;
			}
		}
		if (this.selectedGroup != null)
		{
			Vector3 priorityScreenPoint = this.selectedGroup.CurrentCamera.WorldToScreenPoint(this.selectedGroup.prioritySelectable.position);
			this.selectedGroup.EnterGroup(priorityScreenPoint);
			return;
		}
		for (int j = 0; j < this.buttonGroups.Count; j++)
		{
			if (this.buttonGroups[j].gameObject.activeInHierarchy && this.buttonGroups[j].HasActiveSelectables)
			{
				this.selectedGroup = this.buttonGroups[j];
				break;
			}
		}
		if (this.selectedGroup != null)
		{
			this.selectedGroup.EnterGroup(Vector2.zero);
		}
	}
}
