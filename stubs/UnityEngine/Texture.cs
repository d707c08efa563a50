// Part of the Unity engine stand-in.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		protected Texture()
		{
		}

		public virtual int width
		{
			get { return this.m_Width; }
			set { throw new NotImplementedException(); }
		}

		public virtual int height
		{
			get { return this.m_Height; }
			set { throw new NotImplementedException(); }
		}
	}
}
