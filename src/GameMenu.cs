/*
 * Owns the menu's views and its three view directors: main, overlay and notification. Each
 * GameView slot instantiates its prefab once at startup and keeps it inactive. Directors pull
 * views from these slots through FindAvailableView, and only message boxes are cloned when their
 * instance is busy. Director change events route pointer input, by enabling UICameras, and
 * controller input to whichever layer is topmost. Initialize must run first, because the directors
 * must exist before the views are built and laid out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMenu : MonoBehaviour
{
	[Serializable]
	public class GameView
	{
		public GameObject prefab;

		private View view;

		private List<View> additionalViews;

		private GameMenu gameMenu;

		private bool multipleInstancesAllowed;

		public View View
		{
			get
			{
				return this.view;
			}
		}

        public void Initialize(GameMenu gameMenu)
		{
			this.gameMenu = gameMenu;
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.prefab);
			gameObject.transform.position = gameMenu.transform.position;
			this.view = gameObject.GetComponent<View>();
			// Sizes the instance to the reference size stretched to the screen aspect, the same
			// size the directors receive.
			this.view.SetSizeAndDoLayout(GameMenu.AdjustSizeForScreenAspect(this.View.size));
			IGameView gameView = this.view as IGameView;
			if (gameView != null)
			{
				gameView.Initialize(this.gameMenu);
			}
			gameObject.SetActive(false);
			// The prefab reference is dropped after use, so each slot can be initialized only
			// once. GameMenu.Initialize reads prefab.name before calling this.
			this.prefab = null;
			this.additionalViews = new List<View>();
			this.multipleInstancesAllowed = (this.view is MessageBoxView);
			// Passing true includes inactive children, so every widget gets Awake even though the
			// object was just deactivated.
			UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < widgets.Length; i++)
			{
				UIWidget widget = widgets[i];
				widget.Awake();
			}
		}

		public void Destroy()
		{
			if (this.View != null)
			{
				UnityEngine.Object.Destroy(this.View.gameObject);
			}
			for (int i = 0; i < this.additionalViews.Count; i++)
			{
				if (this.additionalViews[i] != null)
				{
					UnityEngine.Object.Destroy(this.additionalViews[i].gameObject);
				}
			}
		}

		/// <summary>
		/// A single-instance view is always returned, even if it is on screen. Otherwise the first
		/// instance that is not shown or fading anywhere is returned. If all are busy, the primary
		/// view is cloned, initialized, stored and returned inactive.
		/// </summary>
		private View FindView()
		{
			if (!this.multipleInstancesAllowed)
			{
				return this.view;
			}
			if (!this.gameMenu.IsViewInUse(this.view))
			{
				return this.view;
			}
			for (int i = 0; i < this.additionalViews.Count; i++)
			{
				if (!this.gameMenu.IsViewInUse(this.additionalViews[i]))
				{
					return this.additionalViews[i];
				}
			}
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.view.gameObject);
			View clone = gameObject.GetComponent<View>();
			IGameView gameView = clone as IGameView;
			if (gameView != null)
			{
				gameView.Initialize(this.gameMenu);
			}
			this.additionalViews.Add(clone);
			gameObject.SetActive(false);
			return clone;

		}

		public T FindAvailableView<T>() where T : View
		{
			// Checks the type against the primary instance first, so slots of other types return
			// null without creating a clone.
			T t = this.view as T;
			if (null == t)
			{
				return (T)((object)null);
			}
			return this.FindView() as T;
		}
	}

	/// <summary>
	/// A 3:2 design size that the menu widens or heightens to fit the screen.
	/// </summary>
	public static Vector2 REFERENCE_SIZE = new Vector2(4.8f, 3.2f);

	public GameMenu.GameView[] views;

	public ViewDirector MainViews;

	public ViewDirector OverlayViews;

	public ViewDirector Notification;

	public GameObject attentionArrow;

	private Game game;

	private UICamera uiCamera;

	private UISounds uiSounds;

	public Camera menuCamera
	{
		get
		{
			return this.MainViews.MainCamera;
		}
	}

	/// <summary>
	/// A view counts as in use while it is active or fading in or out in any of the three
	/// directors.
	/// </summary>
	private bool IsViewInUse(View view)
	{
		if (this.MainViews.IsViewShown(view))
		{
			return true;
		}
		if (this.OverlayViews.IsViewShown(view))
		{
			return true;
		}
		if (this.Notification.IsViewShown(view))
		{
			return true;
		}
		return false;
	}

	public Game Game
	{
		get
		{
			return this.game;
		}
		set
		{
			this.game = value;
		}
	}

	public void Initialize(Game game)
	{
		this.game = game;

        // Only MainViews also receives input on the GUIClipping layer. Directors are initialized
        // in this order, so their layers and camera depths rise main, overlay, notification.
        this.MainViews.Initialize(true);
		this.OverlayViews.Initialize(false);
		this.Notification.Initialize(false);
        this.Notification.UICamera.isMainViewCamera = false;
		Vector2 size = GameMenu.AdjustSizeForScreenAspect(GameMenu.REFERENCE_SIZE);
		// An orthographic size is half the visible height.
		float orthographicSize = size.y * 0.5f;
		this.MainViews.SetSize(size, orthographicSize);
		this.OverlayViews.SetSize(size, orthographicSize);

		// MainViews changes do not trigger AnyViewChanged, so main-layer pushes leave the pointer
		// cameras as they are.
		this.OverlayViews.ActiveViewChanged += new Action<ViewDirector>(this.AnyViewChanged);
        this.OverlayViews.ActiveViewChanged += new Action<ViewDirector>(this.SetControlManagerForDirector);
        this.MainViews.ActiveViewChanged += new Action<ViewDirector>(this.SetControlManagerForDirector);
        this.Notification.ActiveViewChanged += new Action<ViewDirector>(this.SetControlManagerForDirector);
		this.Notification.ActiveViewChanged += new Action<ViewDirector>(this.AnyViewChanged);
        this.Notification.SetSize(size, orthographicSize);

		for (int l = 0; l < this.views.Length; l++)
		{
            using (new BasicProfilerTimer(string.Format("GameMenu.ViewInitialize {0}", this.views[l].prefab.name)))
            {
                this.views[l].Initialize(this);

                UIContainer[] containers = views[l].View.GetComponentsInChildren<UIContainer>();
                for (int i = 0; i < containers.Length; i++)
                {
                    UIContainer container = containers[i];
                    container.DoLayout();
                }
            }
		}

		this.uiSounds = new UISounds();
		this.uiSounds.Initialize(game);
        if (ControllerInputManager.Instance != null)
        {
            ControllerInputManager.Instance.NewViewEvent(this.MainViews.ActiveView);
        }
	}

	/// <summary>
	/// Input goes only to the topmost layer. A notification other than NotificationView blocks both
	/// lower layers, and any overlay view blocks the main layer.
	/// </summary>
	private void AnyViewChanged(ViewDirector dummy)
	{
		NotificationView view = this.GetView<NotificationView>();
		bool notificationAllowsInput = this.Notification.ActiveView == null || this.Notification.ActiveView == view;
		this.OverlayViews.UICamera.enabled = (notificationAllowsInput && this.OverlayViews.ActiveView != null);
		this.MainViews.UICamera.enabled = (this.OverlayViews.ActiveView == null && notificationAllowsInput);
	}

    /// <summary>
    /// Controller focus goes to the notification view only if it contains an AbstractGroup.
    /// Otherwise it goes to the overlay view when one is shown, and to the main view as the last
    /// choice.
    /// </summary>
    private void SetControlManagerForDirector(ViewDirector viewDirector)
    {
        if (ControllerInputManager.Instance != null)
        {
            if ((this.Notification.ActiveView != null) && (this.Notification.ActiveView.gameObject.GetComponentsInChildren<AbstractGroup>(true).Length > 0))
            {
                ControllerInputManager.Instance.NewViewEvent(this.Notification.ActiveView);
            }
            else if (this.OverlayViews.ActiveView != null)
            {
                ControllerInputManager.Instance.NewViewEvent(this.OverlayViews.ActiveView);
            }
            else
            {
                ControllerInputManager.Instance.NewViewEvent(this.MainViews.ActiveView);
            }
        }
    }


	/// <summary>
	/// Keeps one dimension and grows the other to match the screen, never shrinking. At 1920x1080,
	/// 0.5625 &lt; 3.2/4.8 ≈ 0.667, so x becomes 3.2/0.5625 ≈ 5.69. At 1024x768, 0.75 &gt; 0.667,
	/// so y becomes 4.8 × 0.75 = 3.6. A non-positive width is returned unchanged to avoid dividing
	/// by it.
	/// </summary>
	public static Vector2 AdjustSizeForScreenAspect(Vector2 size)
	{
		if (size.x <= 0f)
		{
			return size;
		}
		float screenAspect = (float)Screen.height / Screen.width;
		float sizeAspect = size.y / size.x;
		if (screenAspect > sizeAspect)
		{
			size.y = size.x * screenAspect;
		}
		else
		{
			if (screenAspect < sizeAspect)
			{
				size.x = size.y / screenAspect;
			}
		}
		return size;
	}

	public Vector3 ConvertWorldPositionToHudCameraViewPort(Vector3 worldPosition)
	{
		return this.game.gameCamera.camera.WorldToViewportPoint(worldPosition);
	}

	/// <summary>
	/// Returns only the primary instance of the first matching slot, never a clone.
	/// </summary>
	public T GetView<T>() where T : View
	{
		for (int i = 0; i < this.views.Length; i++)
		{
			GameMenu.GameView gameView = this.views[i];
			T result = gameView.View as T;
			if (null != result)
			{
				return result;
			}
		}
		return (T)((object)null);
	}

	/// <summary>
	/// Unlike GetView, this may return or create a free clone. It returns null if no slot holds a
	/// view of type T.
	/// </summary>
	public T FindAvailableView<T>() where T : View
	{
		for (int i = 0; i < this.views.Length; i++)
		{
			GameMenu.GameView gameView = this.views[i];
			T t = gameView.FindAvailableView<T>();
			if (null != t)
			{
				return t;
			}
		}
		return (T)((object)null);
	}

	/// <summary>
	/// The hand takes the layer of the object it points into, so the same camera renders both.
	/// </summary>
	public AttentionHand CreateHand(GameObject pointInThisGameObject, Vector3 source, Vector3 target, bool loopMovement)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.attentionArrow);
		gameObject.transform.parent = pointInThisGameObject.transform;
		NGUITools.SetLayer(gameObject, pointInThisGameObject.layer);
		AttentionHand hand = gameObject.GetComponent<AttentionHand>();
		hand.Begin(source, target, loopMovement);
		return hand;
	}
}
