/*
 * Base for a group of selectable transforms that a controller moves through. Subclasses fill
 * activeSelectables in Refresh, set CurrentCamera and move the selection in MoveSelected.
 * ControllerInputManager reads the four neighbour arrays to leave a group, then calls EnterGroup
 * on the next one. EnterGroup records the screen point the group was entered from, refreshes,
 * picks a selection by behaviorOnEnter and returns that selection's screen position. LastSelected
 * keeps the selection between visits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGroup : MonoBehaviour
{
	public enum BehaviorOnEnter { GO_TO_FIRST, GO_TO_PREVIOUS, GO_TO_CLOSEST, GO_TO_CUSTOM }

	public Transform[] selectionRoots;

	public AbstractGroup[] leftGroups;

	public AbstractGroup[] rightGroups;

	public AbstractGroup[] upGroups;

	public AbstractGroup[] downGroups;

	public Transform prioritySelectable;

	public AbstractGroup.BehaviorOnEnter behaviorOnEnter = AbstractGroup.BehaviorOnEnter.GO_TO_CLOSEST;

	protected Vector2 entryPoint;

	protected int buttonIndex;

	protected List<Transform> activeSelectables = new List<Transform>();

	private Transform lastSelected;

	private bool isInGroup;

	public bool HasActiveSelectables
	{
		get
		{
			return this.activeSelectables.Count > 0;
		}
	}

	public Transform LastSelected
	{
		get
		{
			return this.lastSelected;
		}
		// A null assignment is ignored, so when a search finds nothing the previous selection
		// stays and OnSelectedChanged is not raised.
		protected set
		{
			if (value != null)
			{
				Transform previous = this.lastSelected;
				this.lastSelected = value;
				this.OnSelectedChanged(previous, this.lastSelected);
			}
		}
	}

	public Vector3 CenterPosition
	{
		get
		{
			Vector3 center = Vector3.zero;
			foreach (Transform transform in this.activeSelectables)
			{
				center += transform.position;
			}
			center /= this.activeSelectables.Count;
			return center;
		}
	}

	public Camera CurrentCamera { get; protected set; }

	public bool IsInGroup
	{
		get
		{
			return this.isInGroup;
		}
		// OnIsInGroupChanged fires only when leaving the group, not on entry.
		protected set
		{
			this.isInGroup = value;
			if (!this.isInGroup)
			{
				this.OnIsInGroupChanged();
			}
		}
	}

	public Vector2 LastSelectedCoords
	{
		get
		{
			if (this.LastSelected == null)
			{
				return Vector2.zero;
			}
			Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(this.LastSelected.transform.position);
			return new Vector2(screenPoint.x, screenPoint.y);
		}
	}

	public abstract Vector2 MoveSelected(ControllerInputManager.Direction direction);

	public abstract void ViewChanged();

	public abstract void Refresh();

	public virtual Vector2 EnterGroup(Vector2 screenOrigin)
	{
		this.entryPoint = screenOrigin;
		this.IsInGroup = true;
		// Refresh runs before the behaviour switch so the choice is made from the current
		// activeSelectables.
		this.Refresh();
		switch (this.behaviorOnEnter)
		{
		case AbstractGroup.BehaviorOnEnter.GO_TO_FIRST:
			this.GoToFirst();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_PREVIOUS:
			this.GoToPrevious();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_CLOSEST:
			this.GoToClosest();
			break;
		case AbstractGroup.BehaviorOnEnter.GO_TO_CUSTOM:
			this.GoToCustom();
			break;
		}
		// IndexOf gives -1 when LastSelected is not among the refreshed selectables.
		this.buttonIndex = this.activeSelectables.IndexOf(this.LastSelected);
		if (this.LastSelected != null)
		{
			Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(this.LastSelected.transform.position);
			return new Vector2(screenPoint.x, screenPoint.y);
		}
		return Vector2.zero;
	}

	protected virtual void OnSelectedChanged(Transform previous, Transform current)
	{
	}

	protected virtual void OnIsInGroupChanged()
	{
	}

	protected void GoToFirst()
	{
		if (this.activeSelectables.Count == 0)
		{
			return;
		}
		this.LastSelected = this.activeSelectables[0];
	}

	/// <summary>
	/// Picks the selectable whose screen position is nearest entryPoint by squared distance. For
	/// example, entry (100,100) with candidates at (110,100) and (100,130) gives 100 against 900,
	/// so the first wins. On a tie the earlier one stays because the test is strict.
	/// </summary>
	protected void GoToClosest()
	{
		Transform closest = null;
		float nearestSqrDistance = float.MaxValue;
		foreach (Transform transform in this.activeSelectables)
		{
			Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(transform.position);
			Vector2 screenPosition = new Vector2(screenPoint.x, screenPoint.y);
			float sqrDistance = (this.entryPoint - screenPosition).sqrMagnitude;
			if (sqrDistance < nearestSqrDistance)
			{
				closest = transform;
				nearestSqrDistance = sqrDistance;
			}
		}
		this.LastSelected = closest;
	}

	/// <summary>
	/// Keeps an existing selection as it is and falls back to the first selectable only when
	/// nothing was selected before.
	/// </summary>
	protected void GoToPrevious()
	{
		if (this.LastSelected == null)
		{
			this.GoToFirst();
		}
	}

	protected virtual void GoToCustom()
	{
	}

	/// <summary>
	/// Returns false without a camera; otherwise true when the projected point lies in the pixel
	/// rectangle from (0,0) up to, but excluding, Screen.width and Screen.height.
	/// </summary>
	protected bool IsOnScreen(Transform transform)
	{
		if (this.CurrentCamera == null)
		{
			return false;
		}
		Vector3 screenPoint = this.CurrentCamera.WorldToScreenPoint(transform.position);
		return screenPoint.x >= 0f && screenPoint.y >= 0f && screenPoint.x < Screen.width && screenPoint.y < Screen.height;
	}
}
