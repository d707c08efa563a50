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
			this.depth = depth;
		}

		public static RenderTexture active { get; set; }

		public override int width
		{
			get { return this.m_Width; }
			set { this.m_Width = value; }
		}

		public override int height
		{
			get { return this.m_Height; }
			set { this.m_Height = value; }
		}

		public int depth { get; set; }
	}
}
