// Unity engine stand-in: keys and mouse button 0, set by the host for the frames that follow.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
		private static bool mouseHeld;
		private static bool mouseHeldLastFrame;

		public static Vector3 mousePosition;

		// The host's part: hold or release a key or the mouse button from the next frame on.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
			{
				held.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		public static void SetMouseButton(bool down)
		{
			mouseHeld = down;
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key) && !heldLastFrame.Contains(key);
		}

		// A key named as Unity's input manager names it, such as "joystick button 1"; no joystick is attached.
		public static bool GetKeyDown(string name)
		{
			KeyCode key;
			return System.Enum.TryParse(name, true, out key) && GetKeyDown(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !held.Contains(key) && heldLastFrame.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseHeld && !mouseHeldLastFrame;
		}

		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
			mouseHeldLastFrame = mouseHeld;
		}

		internal static void Reset()
		{
			held.Clear();
			heldLastFrame.Clear();
			mouseHeld = false;
			mouseHeldLastFrame = false;
		}
	}
}
