// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// Nothing is rendered into it.
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.m_Width = width;
			this.m_Height = height;
		}

		public static RenderTexture active { get; set; }
	}
}
