// Part of the Unity engine stand-in.

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture()
		{
		}

		public int width
		{
			get { return this.m_Width; }
		}

		public int height
		{
			get { return this.m_Height; }
		}
	}
}
