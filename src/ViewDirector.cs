/*
 * Each ViewDirector is a layer of menu screens. It owns one orthographic camera that renders only
 * its own layer, a stack of views and a fiber that runs fade transitions. PushView, PopView,
 * ShowView and ClearViews change the stack and then set ActiveView. That setter switches modal
 * state, starts the fade, raises ActiveViewChanged and steps the fiber at once. Update keeps
 * stepping the fiber, realigns the camera when the container resizes and pops the active view once
 * it reports Finished. Initialize must run before any other call.
 */
using Fibers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIContainer))]
public class ViewDirector : MonoBehaviour
{
	/// <summary>
	/// Shared by all directors, so each Initialize claims the next layer, starting at 20.
	/// </summary>
	private static int LAYER_INDEX = 20;

	public GameMenu gameMenu;

	private GameObject cameraObject;

	private Camera camera;

	private UICamera uiCamera;

	private UIContainer container;

	private Vector2 lastContainerSize;

	private Fiber fiber;

	private int guiClippingLayer;

	private Stack<View> viewStack;

	private View activeView;

	private IGameView activeGameView;

	private View currentFadeInView;

	private View currentFadeOutView;

	public event Action<ViewDirector> ActiveViewChanged;

	public void SetSize(Vector2 size, float orthographicSize)
	{
		this.container.size = size;
		this.camera.orthographicSize = orthographicSize;
	}

	public UICamera UICamera
	{
		get
		{
			return this.uiCamera;
		}
	}

	public Camera MainCamera
	{
		get
		{
			return this.camera;
		}
	}

	public int LayerIndex
	{
		get;
        set;
	}

	public void Initialize(bool interactWithGUIClipping)
	{
		this.container = base.GetComponent<UIContainer>();
		this.cameraObject = new GameObject("Camera " + LAYER_INDEX);
		this.cameraObject.transform.parent = base.transform;
		this.camera = this.cameraObject.AddComponent<Camera>();
		this.camera.orthographic = true;
		this.camera.nearClipPlane = 1f;
		this.camera.farClipPlane = 100f;
		this.camera.transform.localPosition = new Vector3(0f, 0f, -50f);
		this.camera.clearFlags = CameraClearFlags.Depth;
		this.camera.orthographicSize = 1f;
		this.LayerIndex = LAYER_INDEX;
		LAYER_INDEX++;
        // Depth is read after the increment, so layer 20 gets depth 21. Directors initialized
        // later draw on top.
        this.camera.depth = LAYER_INDEX;
        // Renders only this director's layer, which PushView assigns to its views.
        this.camera.cullingMask = 1 << LayerIndex;
		this.uiCamera = this.cameraObject.AddComponent<UICamera>();
		this.uiCamera.useKeyboard = false;
		this.uiCamera.useController = false;
		if (interactWithGUIClipping)
		{
			// Lets clicks reach widgets on the GUIClipping layer, which SetLayer leaves untouched.
			this.uiCamera.eventReceiverMask = (this.camera.cullingMask | 1 << LayerMask.NameToLayer("GUIClipping"));
		}
		this.lastContainerSize = this.container.size;
		this.AlignCamera();
		this.fiber = new Fiber(FiberBucket.Manual);
		this.viewStack = new Stack<View>();
		// Stays off until a view is animated in, so an empty director draws nothing.
		this.camera.enabled = false;
		this.guiClippingLayer = LayerMask.NameToLayer("GUIClipping");
	}

	private void Update()
	{
		// A null fiber means Initialize has not run yet.
		if (this.fiber == null)
		{
			return;
		}
		if (null != this.container && this.lastContainerSize != this.container.size)
		{
			this.lastContainerSize = this.container.size;
			this.AlignCamera();
		}
		this.fiber.Step();
		if (this.activeGameView != null && this.activeGameView.Finished)
		{
			// Pops a finished view automatically, so views only need to set Finished to close.
			this.PopView();
		}
	}

	/// <summary>
	/// Projects the container's corners through the menu camera to a viewport rect, so this camera
	/// covers exactly the container's screen area.
	/// </summary>
	private void AlignCamera()
	{
		Vector3 halfSize = new Vector3(this.container.size.x * 0.5f, this.container.size.y * 0.5f, 0f);
		Vector3 bottomLeftWorld = base.transform.TransformPoint(-halfSize);
		Vector3 topRightWorld = base.transform.TransformPoint(halfSize);
		Vector2 bottomLeftViewport = this.gameMenu.menuCamera.WorldToViewportPoint(bottomLeftWorld);
		Vector2 topRightViewport = this.gameMenu.menuCamera.WorldToViewportPoint(topRightWorld);
		Vector2 viewportSize = topRightViewport - bottomLeftViewport;
		this.camera.rect = new Rect(bottomLeftViewport.x, bottomLeftViewport.y, viewportSize.x, viewportSize.y);
	}

	public T PushView<T>() where T : View
	{
		// A view slot of type T must exist, because a null result would fail on the next line.
		View view = gameMenu.FindAvailableView<T>();
		view.size = this.container.size;
		this.SetLayer(view.gameObject, this.LayerIndex);
		// The camera sits at local z -50, so this places the view 50 units in front of it, inside
		// the 1–100 clip range.
		view.transform.position = this.camera.transform.position + new Vector3(0f, 0f, 50f);
		this.viewStack.Push(view);
		this.ActiveView = this.viewStack.Peek();
		return (T)((object)this.activeView);
	}

	public void PopView()
	{
		// Popping an empty stack is a no-op.
		if (this.NoViewShown)
		{
			return;
		}
		this.viewStack.Pop();
		this.ActiveView = (this.NoViewShown ? null : this.viewStack.Peek());
	}

	public bool NoViewShown
	{
		get
		{
			return this.viewStack.Count == 0;
		}
	}

	public void ClearViews()
	{
		this.viewStack.Clear();
		this.ActiveView = null;
	}

	public T ShowView<T>() where T : View
	{
		// Earlier views are dropped without animating. Only the view currently shown fades out
		// when the new one becomes active.
		this.viewStack.Clear();
		return this.PushView<T>();
	}

	public View ActiveView
	{
		get
		{
			return this.activeView;
		}
		private set
		{
			// Setting the same view is ignored, so no event fires and no fade restarts.
			if (this.activeView == value)
			{
				return;
			}
			View fadeOut = this.activeView;
			if (null != this.activeView)
			{
				this.activeView.EndModal(null);
			}
			this.activeView = value;
            if (null != this.activeView)
            {
                this.activeView.BeginModal();
            }
			this.activeGameView = (this.activeView as IGameView);
            // The event fires after the fade is started, so listeners already see the views as in
            // use. The Step below begins the transition in the same frame.
            this.fiber.Start(this.AnimateViews(this.activeView, fadeOut));
			if (this.ActiveViewChanged != null)
			{
				this.ActiveViewChanged(this);
			}
            this.fiber.Step();
		}
	}

	private IEnumerator AnimateViews(View fadeIn, View fadeOut)
	{
        this.currentFadeInView = fadeIn;
        this.currentFadeOutView = fadeOut;
        // The yielded callback hides the outgoing view, keeps the camera on only if a view came in
        // and clears the fade markers used by IsViewShown.
        yield return new Fiber.OnExit(delegate
		{
		    if (fadeOut != null)
            {
                fadeOut.gameObject.SetActive(false);
            }

		    this.camera.enabled = fadeIn != null;

            this.currentFadeInView = null;
            this.currentFadeOutView = null;
        });

        // The camera must be on while either view is visible, including a fade out to nothing.
        this.camera.enabled = (null != fadeIn || null != fadeOut);
        if (null != fadeIn)
        {
            fadeIn.gameObject.SetActive(true);
        }

        // View Animations
        if (null != fadeIn && null != fadeOut)
        {
            // Both fades are run together through FiberHelper.Compound.
            yield return FiberHelper.Compound(new IEnumerator[]
            {
                fadeIn.Fade(IViewFadeDirection.In, delegate { }),
                fadeOut.Fade(IViewFadeDirection.Out, delegate { })
            });
        }
        else if (null != fadeIn)
        {
            yield return fadeIn.Fade(IViewFadeDirection.In, delegate { });
        }
        else if (null != fadeOut)
        {
            yield return fadeOut.Fade(IViewFadeDirection.Out, delegate { });
        }
    }

    public float GetDepthAbove()
    {
        // Cameras of successive directors differ by 1 in depth, so +0.5 lies between this layer
        // and the next.
        return this.camera.depth + 0.5f;
    }

	private void SetLayer(GameObject go, int layer)
	{
		// GUIClipping objects keep their layer, and so do their children, because the recursion
		// stops there.
		if (go.layer == this.guiClippingLayer)
		{
			return;
		}
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			this.SetLayer(child.gameObject, layer);
		}
	}

	public bool IsViewShown(View view)
	{
		// Fading views count as shown, so GameMenu will not hand out a view that is still
		// animating.
		return view == this.ActiveView || view == this.currentFadeInView || view == this.currentFadeOutView;
	}
}
