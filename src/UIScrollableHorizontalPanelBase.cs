/*
 * Scrolls content by moving a generated ScrollRoot child whose local position serves as the scroll
 * offset. Content is reparented under it, and CalculateContentSize shifts that content so its
 * lower-left corner sits at the ScrollRoot origin. OnPress records the press, and OnDrag enters
 * dragging once the pointer has moved more than 4% of the screen width. OnReleaseAtPos then either
 * ends the drag or forwards a click through a raycast. Each frame, UpdateScrolling follows the
 * pointer, coasts with damped speed, or pulls elastically back inside bounds derived from
 * totalContentSize. UpdateCellVisibility switches cells on or off by overlap with the panel. Awake
 * must create ScrollRoot before any other method touches it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class UIScrollableHorizontalPanelBase : UIContainer
{
	public Action<UIScrollablePanelCell> OnCellAppear;
	public Action<UIScrollablePanelCell> OnCellDisappear;
	public Action OnUpdated;
	
	public Material depthMaskMaterial;
	
	public enum ScrollAxis
	{
		Horizontal,
		Vertical,
		Both
	}
	
	/// <summary>
	/// Horizontal zeroes vertical drag movement and skips vertical edge checks, Vertical does the
	/// reverse, and Both keeps both axes.
	/// </summary>
	public ScrollAxis scrollAxis = ScrollAxis.Horizontal;

	/// <summary>
	/// edgeDamping multiplies speed every frame the offset is past an edge, and edgeSeekSpeed sets
	/// how fast the offset returns. damping multiplies speed every coasting frame, and
	/// edgeElasticity is the share of pointer travel applied while dragging past an edge.
	/// </summary>
	public float edgeDamping = 0.5f;
	public float edgeSeekSpeed = 5;
	public float damping = 0.98f;
	public float edgeElasticity = 0.5f;
	
	/// <summary>
	/// The last pointer position in container coordinates, used for per-frame drag deltas.
	/// </summary>
	private Vector2 mLastPosition;
	/// <summary>
	/// The pointer position and the scroll offset from the last dragging frame spent inside bounds,
	/// which anchor the elastic past-edge movement.
	/// </summary>
	private Vector2 mLastPositionGuarded;
	private Vector2 mLastOffsetGuarded;
	
	private Vector3 pressedTouch;
	
	public Transform ScrollRoot { get; private set; }
	
	private bool dragging;
	private Vector2 speed;
	
	/// <summary>
	/// Content extent used for the scroll bounds. It is set by CalculateContentSize or by the
	/// SetTotalContent methods.
	/// </summary>
	private Vector2 totalContentSize;
	
	/// <summary>
	/// Skipped outside play mode. ScrollRoot is placed at the panel's lower-left corner, because
	/// the panel's origin is its center.
	/// </summary>
	protected override void Awake()
	{
		if (!Application.isPlaying) return;
		
		ScrollRoot = new GameObject("ScrollRoot").transform;
		ScrollRoot.parent = transform;
		
		ScrollRoot.localPosition = new Vector3(-size.x * 0.5f, -size.y * 0.5f, 0);
		
		UIContainer rootContainer = ScrollRoot.gameObject.AddComponent<UIContainer>();
		
		rootContainer.size = new Vector2(0, size.y);
		rootContainer.VerticalAnchor = global::VerticalAnchor.TopAndBottom;
		rootContainer.layoutChildren = true;
	}
	
	/// <summary>
	/// Children are gathered first and reparented afterwards, because changing a parent while
	/// enumerating the transform would alter the enumeration. UIContainer children start inactive,
	/// and those carrying UIScrollablePanelCell are reactivated by the visibility pass inside
	/// CalculateContentSize if they overlap the panel.
	/// </summary>
	public void MoveChildrenToScrollRoot()
	{
		List<Transform> children = new List<Transform>();
		
		foreach (Transform child in transform)
		{
			if (child == ScrollRoot) continue;
			
			children.Add(child);
		}
		
		foreach (Transform child in children)
		{
			child.parent = ScrollRoot;
			
			if (child.GetComponent<UIContainer>() != null)
				child.gameObject.SetActiveRecursively(false);
		}
		
		CalculateContentSize();
	}
	
	/// <summary>
	/// Finds the bounds of UIContainer children not marked excludeInAutoBounds, shifts every child
	/// so the minimum corner lands at the ScrollRoot origin, and resets the offset to the start
	/// position. With fromTop, a panel height of 600 and content spanning y from -100 to 300, the
	/// offset is 100 plus 200, which moves the content to the range 200 to 600 so it sits against
	/// the top.
	/// </summary>
	public void CalculateContentSize(bool fromTop = false)
	{
		Vector2 min = Vector2.one * 9999;
		Vector2 max = Vector2.one * -9999;
		
		foreach (Transform child in ScrollRoot)
		{
			UIContainer container = child.GetComponent<UIContainer>();
			var cell = child.GetComponent<UIScrollablePanelCell>();
			var isExcluded = cell != null ? cell.excludeInAutoBounds : false;

			if (container != null && !isExcluded)
			{
				min.x = Mathf.Min(min.x, container.transform.localPosition.x - container.size.x * 0.5f);
				min.y = Mathf.Min(min.y, container.transform.localPosition.y - container.size.y * 0.5f);
				
				max.x = Mathf.Max(max.x, container.transform.localPosition.x + container.size.x * 0.5f);
				max.y = Mathf.Max(max.y, container.transform.localPosition.y + container.size.y * 0.5f);
			}
		}
		
		float xoffset = -min.x;
		float yoffset = -min.y;
		
		if (fromTop)
		{
			yoffset += Mathf.Max(size.y - (max.y - min.y), 0);
		}
		
		foreach (Transform child in ScrollRoot)
		{
			child.localPosition += new Vector3(xoffset, yoffset, 0);
		}
		
		totalContentSize = max - min;
		
		actualScrollOffset = size * -0.5f;
		
		UpdateCellVisibility();
	}
	
	/// <summary>
	/// Every cell is cleared before the visibility pass, so cells that should show fire fresh
	/// appear callbacks.
	/// </summary>
	void OnEnable()
	{
		if (!Application.isPlaying) return;
		
		DisableAllCells();
		UpdateCellVisibility();
	}
	
	void OnDisable()
	{
		if (!Application.isPlaying) return;
		
		DisableAllCells();
	}
	
	/// <summary>
	/// A release that never became a drag raycasts past this panel and sends OnClick to whatever it
	/// hits. dragging is reset in both cases, and after a drag the panel coasts on its remaining
	/// speed.
	/// </summary>
	void OnReleaseAtPos(Vector2 pos)
	{
		if (!dragging)
		{
			UICamera camera = UICamera.FindCameraForLayer(gameObject.layer);
			
			Ray ray = camera.camera.ScreenPointToRay(pos);
			
			RaycastHit hit;
			
			if (camera.RaycastPastObject(ray, gameObject, out hit))
				hit.collider.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
		
		dragging = false;
	}
	
	/// <summary>
	/// A new press stops any coasting unless a drag is already in progress.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			pressedTouch = Input.mousePosition;
			
			if (!dragging)
				speed = Vector2.zero;
		}
	}
	
	/// <summary>
	/// On a 1080-pixel-wide screen the threshold is 43.2 pixels. Starting a drag records the
	/// pointer and offset anchors that the elastic edge formula uses.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		float minDeltaToStartDragging = 0.04f * Screen.width;
		
		if (!dragging)
		{
			if ((Input.mousePosition - pressedTouch).magnitude > minDeltaToStartDragging)
			{
				dragging = true;
				speed = Vector2.zero;
				
				mLastPosition = ScreenToContainerCoords(Input.mousePosition);
				mLastPositionGuarded = mLastPosition;
				
				mLastOffsetGuarded = actualScrollOffset;
			}
		}
	}
	
	void Update()
	{
		if (!Application.isPlaying) return;
		
		UpdateScrolling();
	}

	public Vector2 Speed
	{
		get { return speed; }
		set { speed = value; }
	}

	/// <summary>
	/// Horizontal bounds run from left, which is -size.x/2, to right, which is -max(0, content -
	/// size.x) - size.x/2. With size.x 400 and content 1000 the offset may range from -800 to -200.
	/// Past a bound the offset moves a share of deltaTime * edgeSeekSpeed toward it: 30 units past,
	/// with deltaTime 0.02 and speed 5, it closes 3 units.
	/// </summary>
	void UpdateScrolling()
	{
		Vector2 scrollOffset = actualScrollOffset;
		
		float? verticalElasticPosition = null;

		if (scrollAxis != ScrollAxis.Horizontal)
		{
			float bottom = -size.y * 0.5f;
			float top = -Mathf.Max (0, totalContentSize.y - size.y) - size.y * 0.5f;
		
			if (actualScrollOffset.y < top)
			{
				verticalElasticPosition = top;
			}
			else if (actualScrollOffset.y > bottom)
			{
				verticalElasticPosition = bottom;
			}

			if (verticalElasticPosition != null)
			{
				scrollOffset.y += ((float)verticalElasticPosition - scrollOffset.y) * Time.deltaTime * edgeSeekSpeed;
				speed.y *= edgeDamping;
			}
		}

		float? horizontalElasticPosition = null;

		if (scrollAxis != ScrollAxis.Vertical)
		{
			float left = -size.x * 0.5f;
			float right = -Mathf.Max (0, totalContentSize.x - size.x) - size.x * 0.5f;
			
			if (actualScrollOffset.x < right)
			{
				horizontalElasticPosition = right;
			}
			else if (actualScrollOffset.x > left)
			{
				horizontalElasticPosition = left;
			}
			
			if (horizontalElasticPosition != null)
			{
				scrollOffset.x += ((float)horizontalElasticPosition - scrollOffset.x) * Time.deltaTime * edgeSeekSpeed;
				speed.x *= edgeDamping;
			}
		}
		
		// Speed eases halfway toward each frame's pointer delta, so a release keeps the recent
		// momentum. Past an edge, that axis is recomputed from the guarded anchors: with
		// edgeElasticity 0.5, moving the pointer 100 units shifts the offset only 50.
		if (dragging)
		{
			Vector2 screenPos = ScreenToContainerCoords(Input.mousePosition);

			Vector2 deltaMove = screenPos - mLastPosition;
			mLastPosition = screenPos;
			
			if (scrollAxis == ScrollAxis.Horizontal)
				deltaMove.y = 0;
			
			if (scrollAxis == ScrollAxis.Vertical)
				deltaMove.x = 0;
			
			speed = Vector2.Lerp(speed, deltaMove, 0.5f);
			
			scrollOffset += deltaMove;
			
			if (verticalElasticPosition != null)
			{
				scrollOffset.y = mLastOffsetGuarded.y + (screenPos.y - mLastPositionGuarded.y) * edgeElasticity;
			}
			
			if (horizontalElasticPosition != null)
			{
				scrollOffset.x = mLastOffsetGuarded.x + (screenPos.x - mLastPositionGuarded.x) * edgeElasticity;
			}
			
			if (verticalElasticPosition == null && horizontalElasticPosition == null)
			{
				mLastOffsetGuarded = scrollOffset;
				mLastPositionGuarded = screenPos;
			}
		}
		else
		{
			// Coasting adds speed once per frame, and damping of 0.98 shrinks it by 2% each frame.
			scrollOffset += speed;
			
			speed *= damping;
		}

		// Subscribers can rewrite the offset through the ref parameter before it is applied.
		if (CustomScrollLogic != null)
			CustomScrollLogic(ref scrollOffset, dragging);

		// Offset, cell visibility and Scrolling are applied only while speed is nonzero or the
		// offset is past an edge. Once damping brings speed to exactly zero inside the bounds the
		// panel holds still; past an edge it keeps seeking back.
		if (speed.sqrMagnitude > 0 || verticalElasticPosition != null || horizontalElasticPosition != null)
		{
			actualScrollOffset = scrollOffset;
			UpdateCellVisibility();
			
			Scrolling();
		}

		if (OnUpdated != null)
			OnUpdated();
	}
	
	/// <summary>
	/// Subclass hook, called only on frames when the offset is applied.
	/// </summary>
	protected virtual void Scrolling ()
	{
	}
	
	public delegate void CustomScrollLogicHandler(ref Vector2 scrollOffset, bool isDragging);
	public CustomScrollLogicHandler CustomScrollLogic;
	
	/// <summary>
	/// Cell positions are taken relative to the panel's center and compared against half its size.
	/// A cell counts as visible only when it overlaps with strict inequalities, so a cell that just
	/// touches an edge is hidden. The cell hook runs before the active flag changes, and the panel
	/// event runs after it.
	/// </summary>
	public void UpdateCellVisibility()
	{
		foreach (Transform child in ScrollRoot)
		{
			UIScrollablePanelCell container = child.GetComponent<UIScrollablePanelCell>();
			
			if (container == null)
				continue;
			
			Vector3 childPosition = container.transform.position - transform.position;
			
			float left = childPosition.x - container.size.x * 0.5f;
			float right = childPosition.x + container.size.x * 0.5f;
			float top = childPosition.y + container.size.y * 0.5f;
			float bottom = childPosition.y - container.size.y * 0.5f;
			
			
			bool shouldBeActive =
					(left < size.x * 0.5f) &&
                    (right > -size.x * 0.5f) &&
                    (top > -size.y * 0.5f) &&
                    (bottom < size.y * 0.5f);

			if (!shouldBeActive && container.gameObject.active)
			{
				var cell = container.GetComponent<UIScrollablePanelCell>();
				
				if (cell != null)
					cell.DisappearFromPanel();
				
				container.gameObject.active = false;

				if (OnCellDisappear != null)
					OnCellDisappear(container);
			}
			else if (shouldBeActive && !container.gameObject.active)
			{
				var cell = container.GetComponent<UIScrollablePanelCell>();
				
				if (cell != null)
					cell.AppearInPanel();
				
				container.gameObject.active = true;

				if (OnCellAppear != null)
					OnCellAppear(container);
			}
		}
	}
	
	/// <summary>
	/// The offset is s - size/2, clamped between the same bounds UpdateScrolling uses. With size.x
	/// 400 and content 1000, an s.x of -300 gives -500, which is within bounds, while an s.x of 100
	/// clamps to -200.
	/// </summary>
	public void SetScroll(Vector2 s)
	{
		speed = Vector2.zero;

		Vector2 scrollOffset = s - size * 0.5f;
		
		Vector2 maxTop = new Vector2(-size.x * 0.5f, -size.y * 0.5f);
		Vector2 top = new Vector2(-Mathf.Max (0, totalContentSize.x - size.x) - size.x * 0.5f,
		                          -Mathf.Max (0, totalContentSize.y - size.y) - size.y * 0.5f);
		
		actualScrollOffset = Vector2.Max(Vector2.Min(scrollOffset, maxTop), top);
		
		UpdateCellVisibility();
	}
	
	/// <summary>
	/// The setter does nothing while ScrollRoot has not been created.
	/// </summary>
	protected Vector2 actualScrollOffset
	{
		get { return ScrollRoot.localPosition;  }
		set
		{
			if (ScrollRoot == null)
				return;
			
			ScrollRoot.localPosition = value;
		}
	}

	/// <summary>
	/// Setting the height to the panel height leaves no vertical scroll range.
	/// </summary>
	public void SetTotalContentWidth(float width)
	{
		totalContentSize.x = width;
		totalContentSize.y = size.y;

		UpdateCellVisibility ();
	}

	public void SetTotalContentSize(float width, float height)
	{
		totalContentSize.x = width;
		totalContentSize.y = height;
		
		UpdateCellVisibility ();
	}
	
	/// <summary>
	/// Unlike UpdateCellVisibility, this deactivates cells and fires OnCellDisappear without
	/// calling DisappearFromPanel.
	/// </summary>
	void DisableAllCells()
	{
		if (ScrollRoot == null)
			return; // No cells
		
		foreach (Transform child in ScrollRoot)
		{
			UIScrollablePanelCell container = child.GetComponent<UIScrollablePanelCell>();
			
			if (container == null)
				continue;
			
			if (container.gameObject.active)
			{
				container.gameObject.active = false;
				if (OnCellDisappear != null)
					OnCellDisappear(container);
			}
			
		}
	}
}
