using UnityEngine;

/// <summary>
/// The buttons on screen under the group's selection roots, or under the group when it has none.
/// A move selects the nearest button within 45 degrees of the direction; with none there, the
/// selection leaves the group.
/// </summary>
public class ButtonGroup : AbstractGroup
{
	public override void Refresh()
	{
		UICamera uiCamera = UICamera.FindCameraForLayer(this.gameObject.layer);
		this.CurrentCamera = uiCamera != null ? uiCamera.camera : null;
		this.activeSelectables.Clear();
		Transform[] roots = this.selectionRoots != null && this.selectionRoots.Length > 0 ? this.selectionRoots : new Transform[] { this.transform };
		foreach (Transform root in roots)
		{
			foreach (UIButtonSimple button in root.gameObject.GetComponentsInChildren<UIButtonSimple>())
			{
				if (this.IsOnScreen(button.transform))
				{
					this.activeSelectables.Add(button.transform);
				}
			}
		}
	}

	public override Vector2 MoveSelected(ControllerInputManager.Direction direction)
	{
		this.Refresh();
		Vector2 from = this.LastSelectedCoords;
		Vector2 axis = direction == ControllerInputManager.Direction.LEFT ? Vector2.left : direction == ControllerInputManager.Direction.RIGHT ? Vector2.right : direction == ControllerInputManager.Direction.UP ? Vector2.up : Vector2.down;
		Transform next = null;
		float nearest = float.MaxValue;
		foreach (Transform selectable in this.activeSelectables)
		{
			Vector2 offset = (Vector2)this.CurrentCamera.WorldToScreenPoint(selectable.position) - from;
			if (Vector2.Dot(offset, axis) > Mathf.Abs(offset.x * axis.y - offset.y * axis.x) && offset.sqrMagnitude < nearest)
			{
				nearest = offset.sqrMagnitude;
				next = selectable;
			}
		}
		if (next == null)
		{
			this.IsInGroup = false;
			return from;
		}
		this.LastSelected = next;
		return this.LastSelectedCoords;
	}

	public override void ViewChanged()
	{
		this.IsInGroup = false;
	}
}
