// NGUI stand-in: the component on a camera that owns UI input for the layers it sees; it keeps the live UI cameras for lookups.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	private static readonly List<UICamera> list = new List<UICamera>();

	// The touch whose event is being sent; null outside of touch events.
	public static MouseOrTouch currentTouch;

	public bool useKeyboard = true;
	public bool useController = true;
	public int eventReceiverMask = -1;
	public bool isMainViewCamera = true;

	private void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	private void OnDisable()
	{
		list.Remove(this);
	}

	private static IEnumerable<UICamera> Live()
	{
		List<UICamera> live = new List<UICamera>();
		foreach (UICamera cam in list)
		{
			if (cam != null && cam.enabled && cam.camera != null && cam.camera.enabled)
			{
				live.Add(cam);
			}
		}
		// Only cameras that draw take input; NGUI keeps them ordered from the highest depth down.
		live.Sort((a, b) => b.camera.depth.CompareTo(a.camera.depth));
		return live;
	}

	public static UICamera FindCameraForLayer(int layer)
	{
		int layerMask = 1 << layer;
		foreach (UICamera cam in Live())
		{
			if ((cam.camera.cullingMask & layerMask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	public static UICamera TopMainViewCamera
	{
		get
		{
			foreach (UICamera cam in Live())
			{
				if (cam.isMainViewCamera)
				{
					return cam;
				}
			}
			return null;
		}
	}

	public static void DisableInput()
	{
	}

	public static void EnableInput()
	{
	}

	// Casts the ray past the given object: only the box colliders of its children are tested, and the nearest hit is reported.
	public bool RaycastPastObject(Ray ray, GameObject go, out RaycastHit hit)
	{
		hit = new RaycastHit();
		bool found = false;
		foreach (BoxCollider box in go.GetComponentsInChildren<BoxCollider>())
		{
			if (box.gameObject == go || !box.enabled)
			{
				continue;
			}
			float distance;
			if (!box.bounds.IntersectRay(ray, out distance))
			{
				continue;
			}
			distance = Mathf.Max(0f, distance);
			if (!found || distance < hit.distance)
			{
				found = true;
				hit.collider = box;
				hit.distance = distance;
			}
		}
		return found;
	}
}
