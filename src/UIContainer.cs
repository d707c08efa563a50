using UnityEngine;

/// <summary>
/// A rectangle of the UI, centred on its transform. With layoutChildren set, DoLayout places the
/// child containers inside it by their VerticalAnchor.
/// </summary>
public class UIContainer : MonoBehaviour
{
	public Vector2 size;

	public bool layoutChildren;

	public VerticalAnchor VerticalAnchor;

	protected virtual void Awake()
	{
	}

	public void DoLayout()
	{
		if (!this.layoutChildren)
		{
			return;
		}
		foreach (Transform child in this.transform)
		{
			UIContainer container = child.GetComponent<UIContainer>();
			if (container == null)
			{
				continue;
			}
			Vector3 position = child.localPosition;
			switch (container.VerticalAnchor)
			{
			case VerticalAnchor.Top:
				position.y = (this.size.y - container.size.y) * 0.5f;
				break;
			case VerticalAnchor.Bottom:
				position.y = (container.size.y - this.size.y) * 0.5f;
				break;
			case VerticalAnchor.TopAndBottom:
				container.size.y = this.size.y;
				break;
			}
			child.localPosition = position;
			container.DoLayout();
		}
	}

	/// <summary>
	/// The screen point in this container's local coordinates, through the UI camera that draws
	/// the container's layer.
	/// </summary>
	public Vector2 ScreenToContainerCoords(Vector3 screenPosition)
	{
		Camera camera = UICamera.FindCameraForLayer(this.gameObject.layer).camera;
		return this.transform.InverseTransformPoint(camera.ScreenToWorldPoint(screenPosition));
	}
}
