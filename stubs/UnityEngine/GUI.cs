// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// Immediate-mode GUI: holds its state and draws nothing.
	public static class GUI
	{
		private static GUISkin currentSkin;

		public static Color color { get; set; } = Color.white;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null)
				{
					currentSkin = ScriptableObject.CreateInstance<GUISkin>();
				}
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
		}
	}
}
