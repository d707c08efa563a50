// Part of the Unity engine stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
	// Immediate-mode layout: nothing is shown, and controls hand back the values they were given
	// unless the host clicked them.
	public static class GUILayout
	{
		// The host's part: the texts of the buttons and toggles clicked in the next GUI pass.
		public static readonly HashSet<string> Clicks = new HashSet<string>();

		public static GUILayoutOption Width(float width)
		{
			return new GUILayoutOption();
		}

		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Space(float pixels)
		{
		}

		public static void FlexibleSpace()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return Clicks.Remove(text);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return Clicks.Remove(text) ? !value : value;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}
	}
}
